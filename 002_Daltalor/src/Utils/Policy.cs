/*
 * Fixed grid header styling shared as static properties: a height of 25, black text and a light
 * gray background.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZenvaBex.Policy
{
    internal static class Policy
    {
        // grids
        public static int GridHeaderHeight { get { return 25; } }
        public static Color GridHeaderForeColor { get { return Color.Black; } }
        public static Color GridHeaderBackColor { get { return Color.LightGray; } }
    }
}
