/*
 * Declares the shell32.dll folder-browser structure and the P/Invoke entry points for showing the
 * folder picker and resolving shell item ID lists to paths or special folders.
 */
using System;
using System.Runtime.InteropServices;

namespace Daltalor.Client.WinControls
{
    /// <summary>
    /// Sequential layout keeps the fields in declaration order, so the class marshals like the
    /// native BROWSEINFO structure passed to SHBrowseForFolder.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto), ComVisible(true)]
    public class BROWSEINFO
    {
        public IntPtr hwndOwner = new IntPtr();
        public IntPtr pidlRoot = new IntPtr();
        public IntPtr pszDisplayName = new IntPtr();
        public string lpszTitle = null;
        
        public int ulFlags = 0;
        public IntPtr lpfn = new IntPtr();
        public IntPtr lParam = new IntPtr();
        public int iImage = 0;
    }
    public class Win32SDK
    {
        public Win32SDK()
        {

        }
        /// <summary>
        /// Returns a pointer to the chosen folder's item ID list, which SHGetPathFromIDList
        /// converts into a path buffer.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SHBrowseForFolder(BROWSEINFO bi);
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern bool SHGetPathFromIDList(IntPtr pidl, IntPtr pszPath);
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern int SHGetSpecialFolderLocation(IntPtr hwnd, int csidl, ref IntPtr ppidl);

    }
}
