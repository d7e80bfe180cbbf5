/*
 * Looks up the application's images and strings by name in the embedded resource set. The
 * ResourceManager is created on first use from the base name and this assembly, then kept in
 * resourceMan. Every property after it asks that one manager for its entry on each get. Image
 * entries are cast to Icon or Bitmap, and text entries are read with GetString.
 */
namespace Daltalor.Properties
{
    /// <summary>
    /// The application's images and strings, read from Resources.resx (Daltalor.Properties.Resources).
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Stays null until ResourceManager is first read; after that it holds the one manager
        /// every property uses.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// The manager is built on the first get only, so looking up a resource never happens
        /// before this getter has run at least once.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("Daltalor.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// The object is cast to Icon, so an entry of another type throws InvalidCastException; a
        /// missing entry comes back as null.
        /// </summary>
        internal static global::System.Drawing.Icon Daltalor3
        {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("Daltalor3"); }
        }

        /// <summary>
        /// Read with GetString, so it yields text rather than an image object.
        /// </summary>
        internal static string DaltalorWebSite
        {
            get { return ResourceManager.GetString("DaltalorWebSite"); }
        }

        /// <summary>
        /// Like the properties that follow, it fetches the object under its own name on each get
        /// and casts it to Bitmap. A missing entry gives null, and an entry that is not a bitmap
        /// throws.
        /// </summary>
        internal static global::System.Drawing.Bitmap DropDownButton
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("DropDownButton"); }
        }

        internal static global::System.Drawing.Bitmap Online
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Online"); }
        }

        internal static global::System.Drawing.Bitmap adauga
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("adauga"); }
        }

        internal static global::System.Drawing.Bitmap aol_avatar_mare
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("aol_avatar_mare"); }
        }

        internal static global::System.Drawing.Bitmap aplicatii_tree_up
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("aplicatii_tree_up"); }
        }

        internal static global::System.Drawing.Bitmap close
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("close"); }
        }

        internal static global::System.Drawing.Bitmap close_menu
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("close_menu"); }
        }

        internal static global::System.Drawing.Bitmap gtalk_avatar_mare
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("gtalk_avatar_mare"); }
        }

        internal static global::System.Drawing.Bitmap ia_un_nr_tel
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("ia_un_nr_tel"); }
        }

        internal static global::System.Drawing.Bitmap image04
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("image04"); }
        }

        internal static global::System.Drawing.Bitmap msn_avatar_mare
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("msn_avatar_mare"); }
        }

        internal static global::System.Drawing.Bitmap no_avatar_mare
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("no_avatar_mare"); }
        }

        internal static global::System.Drawing.Bitmap telefon_panel_st_sus
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("telefon_panel_st_sus"); }
        }

        internal static global::System.Drawing.Bitmap telefon_stanga_sus
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("telefon_stanga_sus"); }
        }

        internal static global::System.Drawing.Bitmap tools
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("tools"); }
        }

        internal static global::System.Drawing.Bitmap users21
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("users21"); }
        }

        internal static global::System.Drawing.Bitmap yahoo_avatar_mare
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("yahoo_avatar_mare"); }
        }
    }
}
