using System.Drawing;
using System.Windows.Forms;

namespace Daltalor.Client
{
    public delegate void EmoticonSelectedHandler(string shortcut, Image image);
}
