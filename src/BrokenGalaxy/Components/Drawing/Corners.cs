namespace BrokenGalaxy.Components.Drawing
{
    /// <summary>
    /// Vertex order of a quad, clockwise from the top-left; it matches the vertex order of a
    /// polygon built from a rect.
    /// </summary>
    internal enum Corners
    {
        TopLeft,
        TopRight,
        BottomRight,
        BottomLeft
    }
}
