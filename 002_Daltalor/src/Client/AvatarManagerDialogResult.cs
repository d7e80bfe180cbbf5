/*
 * Bundles the result of an avatar-choosing dialog with the chosen image. The image is kept only
 * when the result is OK and is dropped to null otherwise.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Daltalor.Client
{
    public class AvatarManagerDialogResult
    {
        public DialogResult Result;
        public Image SelectedImage;


        public AvatarManagerDialogResult(DialogResult result, Image avatarImage)
        {
            Result = result;
            if (result == DialogResult.OK)
            {
                SelectedImage = avatarImage;
            }
            else
            {
                SelectedImage = null;
            }
        }

        public bool IsImage
        {
            get
            {
                // IsImage is true only for an OK result that also came with a non-null image. IsOK
                // checks the result alone.
                return (Result == DialogResult.OK && SelectedImage != null);
            }
        }

        public bool IsOK
        {
            get
            {
                return (Result == DialogResult.OK);
            }
        }
    }
}
