/*
 * Builds a quad for a directional marker: a square of side 0.2, rotated to face TargetDirection
 * and pushed 0.5 units out from CENTER along that direction. While no direction is set, the quad
 * stays in the array but is made transparent instead of being moved.
 */
namespace BrokenGalaxy.Components.Drawing
{
    using Duality;
    using Duality.Drawing;
    using SnowyPeak.Duality.Plugin.Frozen.Core.Geometry;
    using Colors = SnowyPeak.Duality.Plugin.Frozen.Core.Colors;

    /// <summary>
    /// Drawing element for link.
    /// </summary>
    internal class Link : DrawingElement
    {
        //  Private fields  ------------------------------------------------------------------------

        private Vector2 _targetDirection;
        /// <summary>
        /// Square of side 0.2 centered on the origin, used as the unrotated shape of the marker.
        /// </summary>
        private static readonly Duality.Rect SIZE = Duality.Rect.Align(Alignment.Center, 0.0f, 0.0f, 0.2f, 0.2f);

        //  Internal fields  -----------------------------------------------------------------------

        internal Vector2 TargetDirection { private get => _targetDirection; set => _targetDirection = value; }

        //  Constructor  ---------------------------------------------------------------------------

        internal Link() : base(Vector2.Zero, 0.0f) {
            _vertices = new VertexC1P3T2[4] { default(VertexC1P3T2), default(VertexC1P3T2), default(VertexC1P3T2), default(VertexC1P3T2) };
        }

        //  Overriden methods  ---------------------------------------------------------------------
        internal override VertexC1P3T2[] GetVertices(Vector3 inOrigin, Vector3 inExtent, Duality.Rect uvRect, ColorRgba inColor) {

            // A zero vector has no usable angle, so it takes the else branch and the marker is
            // hidden.
            if (TargetDirection != Vector2.Zero) {
                float cos = MathF.Cos(TargetDirection.Angle - MathF.PI / 2);
                float sin = MathF.Sin(TargetDirection.Angle - MathF.PI / 2);
                // Unit vector at the direction's angle minus a quarter turn, halved. Example: an
                // Angle of π/2 gives cos 1 and sin 0, so the marker shifts by (0.5, 0).
                Vector2 translatePos = new Vector2(cos, sin) * 0.5f;
                // A new polygon is built on every call, so rotations never build up across frames.
                Polygon polygon = new Polygon(SIZE);
                polygon.Rotate(TargetDirection.Angle, false);
                // Polygon vertices are read with the same Corners indices as the vertex array, so
                // each output corner takes the rotated polygon vertex at the matching index.
                _vertices[(int)Corners.TopLeft].Pos.Xy = inOrigin.Xy + (CENTER + translatePos + polygon.Vertices[(int)Corners.TopLeft]) * inExtent.Xy;
                _vertices[(int)Corners.TopLeft].Pos.Z = inOrigin.Z;
                _vertices[(int)Corners.TopLeft].TexCoord = uvRect.TopLeft;
                _vertices[(int)Corners.TopLeft].Color = inColor;

                _vertices[(int)Corners.TopRight].Pos.Xy = inOrigin.Xy + (CENTER + translatePos + polygon.Vertices[(int)Corners.TopRight]) * inExtent.Xy;
                _vertices[(int)Corners.TopRight].Pos.Z = inOrigin.Z;
                _vertices[(int)Corners.TopRight].TexCoord = uvRect.TopRight;
                _vertices[(int)Corners.TopRight].Color = inColor;

                _vertices[(int)Corners.BottomRight].Pos.Xy = inOrigin.Xy + (CENTER + translatePos + polygon.Vertices[(int)Corners.BottomRight]) * inExtent.Xy;
                _vertices[(int)Corners.BottomRight].Pos.Z = inOrigin.Z;
                _vertices[(int)Corners.BottomRight].TexCoord = uvRect.BottomRight;
                _vertices[(int)Corners.BottomRight].Color = inColor;

                _vertices[(int)Corners.BottomLeft].Pos.Xy = inOrigin.Xy + (CENTER + translatePos + polygon.Vertices[(int)Corners.BottomLeft]) * inExtent.Xy;
                _vertices[(int)Corners.BottomLeft].Pos.Z = inOrigin.Z;
                _vertices[(int)Corners.BottomLeft].TexCoord = uvRect.BottomLeft;
                _vertices[(int)Corners.BottomLeft].Color = inColor;
            } else {
                // Only the colors change. Positions stay as last computed, or at their defaults if
                // no direction was ever set, and the transparent color hides the quad.
                _vertices[0].Color = Colors.Transparent;
                _vertices[1].Color = Colors.Transparent;
                _vertices[2].Color = Colors.Transparent;
                _vertices[3].Color = Colors.Transparent;
            }

            return _vertices;
        }
    }
}
