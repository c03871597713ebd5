public partial class ScrollUV {
    /// <summary>
    /// Scroll speeds for the X and Y axes, kept as two separate public floats.
    /// </summary>
    public float scrollSpeed_X;
    public float scrollSpeed_Y;
}
