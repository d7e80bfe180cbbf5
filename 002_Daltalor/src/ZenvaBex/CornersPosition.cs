namespace ZenvaBex
{
    /// <summary>
    /// The designer's name for the corners of Daltalor.Client.CornersPosition.
    /// </summary>
    public static class CornersPosition
    {
        public const Daltalor.Client.CornersPosition RightTop = Daltalor.Client.CornersPosition.RightTop;
        public const Daltalor.Client.CornersPosition RightBottom = Daltalor.Client.CornersPosition.RightBottom;
    }
}
