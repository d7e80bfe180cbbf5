/*
 * Shows avatars scaled to the control's size: each setter passes its image through ResizeImage
 * before assigning it, falling back to bundled resource pictures or InitialImage. Scaling uses the
 * size at the moment of the call, so a later size change does not rescale an image already shown.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Daltalor.Client.Controls
{
    public class AvatarPictureBox : PictureBox
    {
        private System.ComponentModel.IContainer components;

        public AvatarPictureBox()
            : base()
        {
            InitializeComponent();  
        }
        
        public new Image Image
        {
            get { return base.Image; }
            set
            {
                base.Image = value;
            }
        }

        public void SetDefaultPicture()
        {
            Image = ResizeImage(global::Daltalor.Properties.Resources.no_avatar_mare);
        }


        /// <summary>
        /// Account types without a case here leave the current image unchanged.
        /// </summary>
        public void SetDefaultIMPicture(ZenvaBex.AccountType type)
        {
            switch (type)
            {
                case ZenvaBex.AccountType.YahooIM :

                    Image = ResizeImage(global::Daltalor.Properties.Resources.yahoo_avatar_mare);
                    break;
                
                case ZenvaBex.AccountType.Msn :
                    Image = ResizeImage(global::Daltalor.Properties.Resources.msn_avatar_mare);
                    break;

                case ZenvaBex.AccountType.GTalk :
                    Image = ResizeImage(global::Daltalor.Properties.Resources.gtalk_avatar_mare);
                    break;

                case ZenvaBex.AccountType.AIM :
                    Image = ResizeImage(global::Daltalor.Properties.Resources.aol_avatar_mare);
                    break;
            }
        }

        /// <summary>
        /// A null argument shows InitialImage as it is, without resizing.
        /// </summary>
        public void SetPicture(Image imag)
        {
            
            if (imag == null)
            {
                Image = InitialImage;
                return;
            }

            Image img = ResizeImage(imag);
            if (img == null)
                Image = InitialImage;
            else
                Image = img;
        }

        /// <summary>
        /// Returns the image unchanged when it is null, when Size is empty (both dimensions zero),
        /// or when both dimensions already match. For example, a 96x96 image in a 48x48 box is
        /// passed to Utils.ResizeBitmap with 48 and 48, and that result is returned.
        /// </summary>
        protected Image ResizeImage(Image image)
        {
            if (image != null && ! this.Size.IsEmpty)
            {
                if ((image.Height != this.Size.Height) || (image.Width != this.Size.Width))
                {
                    image = Utils.ResizeBitmap((Bitmap)image, this.Size.Width, this.Size.Height);
                }
            }
            return image;
        }

        /// <summary>
        /// The component container made in InitializeComponent is disposed only on an explicit
        /// Dispose, not from a finalizer, and before base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
