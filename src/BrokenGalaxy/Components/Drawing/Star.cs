/*
 * Builds a fixed quad for a system's central star: a square centered on CENTER. It does not move,
 * since the base gets a zero position and zero rotation speed and GetVertices never reads the
 * angle.
 */
namespace BrokenGalaxy.Components.Drawing
{
    using Duality;
    using Duality.Drawing;

    /// <summary>
    /// Drawing element to draw the central star of a star system.
    /// </summary>
    internal class Star : DrawingElement {
        //  Private fields  ------------------------------------------------------------------------
        private static readonly Rect SIZE = Rect.Align(Alignment.Center, 0.0f, 0.0f, 0.16f, 0.16f);

        //  Constructor  ---------------------------------------------------------------------------
        internal Star() : base(Vector2.Zero, 0.0f) {
            // Four default vertices are allocated once and overwritten in place on each
            // GetVertices call.
            _vertices = new VertexC1P3T2[4] { default(VertexC1P3T2), default(VertexC1P3T2), default(VertexC1P3T2), default(VertexC1P3T2) };
        }

        //  Override methods  ----------------------------------------------------------------------
        internal override VertexC1P3T2[] GetVertices(Vector3 inOrigin, Vector3 inExtent, Duality.Rect uvRect, ColorRgba inColor) {
            // No orbit term is added, so the corners sit at CENTER plus the square's corner
            // offsets, scaled by the extent: with extent 100 the star spans 16 units.
            _vertices[(int)Corners.TopLeft].Pos.Xy = inOrigin.Xy + (CENTER + SIZE.TopLeft) * inExtent.Xy;
            _vertices[(int)Corners.TopLeft].Pos.Z = inOrigin.Z;
            _vertices[(int)Corners.TopLeft].TexCoord = uvRect.TopLeft;
            // The color comes straight from the caller, with no colonization check.
            _vertices[(int)Corners.TopLeft].Color = inColor;

            _vertices[(int)Corners.TopRight].Pos.Xy = inOrigin.Xy + (CENTER + SIZE.TopRight) * inExtent.Xy;
            _vertices[(int)Corners.TopRight].Pos.Z = inOrigin.Z;
            _vertices[(int)Corners.TopRight].TexCoord = uvRect.TopRight;
            _vertices[(int)Corners.TopRight].Color = inColor;

            _vertices[(int)Corners.BottomRight].Pos.Xy = inOrigin.Xy + (CENTER + SIZE.BottomRight) * inExtent.Xy;
            _vertices[(int)Corners.BottomRight].Pos.Z = inOrigin.Z;
            _vertices[(int)Corners.BottomRight].TexCoord = uvRect.BottomRight;
            _vertices[(int)Corners.BottomRight].Color = inColor;

            _vertices[(int)Corners.BottomLeft].Pos.Xy = inOrigin.Xy + (CENTER + SIZE.BottomLeft) * inExtent.Xy;
            _vertices[(int)Corners.BottomLeft].Pos.Z = inOrigin.Z;
            _vertices[(int)Corners.BottomLeft].TexCoord = uvRect.BottomLeft;
            _vertices[(int)Corners.BottomLeft].Color = inColor;

            // This is the same array instance on every call, so callers should use it before the
            // next call.
            return _vertices;
        }
    }
}
