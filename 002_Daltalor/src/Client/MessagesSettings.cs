/*
 * A static holder of chat message UI settings: the emoticon folder and file extensions, button
 * colours, the default font, the chat background and panel heights. Most values are exposed
 * through internal read-only properties over static fields. The panel heights are internal mutable
 * fields instead.
 */
using System.Data;

namespace Daltalor.Client
{
    public static class MessagesSettings
    {
        static DataTable tblEmoticons = new DataTable();

        static string emoticonsFolder;
        internal static string EmoticonsFolder
        {
            // The path is rebuilt from Paths.PathResources on every read, so it follows any change
            // to that value. Plain concatenation adds no separator, so PathResources must already
            // end with one.
            get
            {
                emoticonsFolder = Paths.PathResources + "Emoticons\\";
                return emoticonsFolder;
            }
        }

        /// <summary>
        /// Emoticons use two extensions: .gif here and .png for the simple variant below.
        /// </summary>
        static string emoticonsExtension = ".gif";
        internal static string EmoticonsExtension
        {
            get { return emoticonsExtension; }
        }
        static string emoticonsSimpleExtension = ".png";
        internal static string EmoticonsSimpleExtension
        {
            get { return emoticonsSimpleExtension; }
        }
        static System.Drawing.Color btnInactiveBackgroundColor = System.Drawing.Color.Gainsboro;
        internal static System.Drawing.Color BtnInactiveBackgroundColor { get { return btnInactiveBackgroundColor; } }

        /// <summary>
        /// The active and inactive backgrounds are both Gainsboro, so only the fore colour tells an
        /// active button from an inactive one.
        /// </summary>
        static System.Drawing.Color btnActiveBackgroundColor = System.Drawing.Color.Gainsboro;
        internal static System.Drawing.Color BtnActiveBackgroundColor { get { return btnActiveBackgroundColor; } }

        static System.Drawing.Color btnInactiveForeColor = System.Drawing.Color.Black;
        internal static System.Drawing.Color BtnInactiveForeColor { get { return btnInactiveForeColor; } }

        static System.Drawing.Color btnActiveForeColor = System.Drawing.Color.MediumSlateBlue;
        internal static System.Drawing.Color BtnActiveForeColor { get { return btnActiveForeColor; } }
        static string defaultFontFamily = "Arial";
        internal static string DefaultFontFamily { get { return defaultFontFamily; } }

        static int defaultFontSize = 10;
        internal static int DefaultFontSize { get { return defaultFontSize; } }

        static System.Drawing.Color chatBackground = System.Drawing.Color.White;
        internal static System.Drawing.Color ChatBackground { get { return chatBackground; } }

        /// <summary>
        /// These are fields rather than properties, so any code in the assembly can change them at
        /// runtime. PnlTopHeight starts at 0.
        /// </summary>
        internal static int PnlEmoticonsHeight = 70;
        internal static int PnlInformationsHeight = 55;
        internal static int PnlTopHeight = 0;
        internal static int PnlNotInList = 30;
        internal static int PnlCustomEmoticonsHeight = 90;
        static System.Drawing.Color buttonsBackground = System.Drawing.SystemColors.GradientInactiveCaption;
        internal static System.Drawing.Color ButtonsBackground { get { return buttonsBackground; } }
    }
}
