/*
 * Holds the default font size, 10, as a const, so callers compile the value in and must be rebuilt
 * if it changes.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO.Pipes;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Serialization;
using System.Web;
using System.Security.Cryptography;
using System.Xml.Schema;

namespace Daltalor.Client
{
    public static class DefaultSettings
    {
        public const float FontSize = 10F;
    }
}
