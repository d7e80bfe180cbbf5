/*
 * Combinable corner flags, one bit per corner; All is 0xF, the four bits together.
 */
using System;
using System.Drawing.Drawing2D;

namespace Daltalor.Client
{
    [Flags()]
    public enum CornersPosition
    {
        None = 0x0,
        LeftTop = 0x1,
        RightTop = 0x2,
        RightBottom = 0x4,
        LeftBottom = 0x8,
        All = (LeftTop | RightTop | RightBottom | LeftBottom)
    };
}
