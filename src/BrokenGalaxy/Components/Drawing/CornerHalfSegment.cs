namespace BrokenGalaxy.Components.Drawing
{
    /// <summary>
    /// Vertex order of one half of a trail segment: the edge corner and the middle of the segment's
    /// end, then the middle and the edge corner of its start.
    /// </summary>
    internal enum CornerHalfSegment
    {
        TopLeft,
        TopMiddle,
        BottomMiddle,
        BottomLeft
    }
}
