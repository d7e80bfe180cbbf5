namespace Daltalor.Client
{
    /// <summary>
    /// Width is Right - Left; for example, Left 10 and Right 50 give 40.
    /// </summary>
    public struct RECT
    {
        public int Left;        // x position of upper-left corner
        public int Top;         // y position of upper-left corner
        public int Right;       // x position of lower-right corner
        public int Bottom;      // y position of lower-right corner
    }
}
