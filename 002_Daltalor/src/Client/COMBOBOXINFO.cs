/*
 * Plain data struct whose fields follow the order of the Win32 COMBOBOXINFO structure, with RECT
 * values for the item and button areas.
 */
using System;
using System.Security.Permissions;

namespace Daltalor.Client
{
    public struct COMBOBOXINFO
    {
        public Int32 cbSize;
        public RECT rcItem;
        public RECT rcButton;
        public Int32 stateButton;
        public IntPtr hwndCombo;
        public IntPtr hwndItem;
        public IntPtr hwndList;
    }
}
