/*
 * Builds the quad of a planet as a small square orbiting CENTER, at the radius given by the X of
 * its original position and at the inherited rotation angle. The quad takes the caller's tint when
 * the referenced planet is colonized and white otherwise. The same vertex array is refilled and
 * returned on every call.
 */
namespace BrokenGalaxy.Components.Drawing
{
    using Duality;
    using Duality.Drawing;
    using Colors = SnowyPeak.Duality.Plugin.Frozen.Core.Colors;

    /// <summary>
    /// Drawing element for planets.
    /// </summary>
    internal class Planet : DrawingElement
    {
        //  Private fields  ------------------------------------------------------------------------

        private Entities.Planet _planetRef;
        /// <summary>
        /// Square of side 0.06 centered on the origin; its corners become the quad's offsets from
        /// the orbit point.
        /// </summary>
        private static readonly Rect SIZE = Rect.Align(Alignment.Center, 0.0f, 0.0f, 0.06f, 0.06f);

        //  Constructor  ---------------------------------------------------------------------------

        internal Planet(Entities.Planet inPlanet, Vector2 inOriginalPosition, float inRotationSpeed) : base(inOriginalPosition, inRotationSpeed) {
            // Held only to read IsColonized when choosing the vertex color.
            _planetRef = inPlanet;

            _vertices = new VertexC1P3T2[4] { default(VertexC1P3T2), default(VertexC1P3T2), default(VertexC1P3T2), default(VertexC1P3T2) };
        }

        //  Overriden methods  ---------------------------------------------------------------------

        internal override VertexC1P3T2[] GetVertices(Vector3 inOrigin, Vector3 inExtent, Duality.Rect uvRect, ColorRgba inColor) {
            float cosp = MathF.Cos(_angle);
            float sinp = MathF.Sin(_angle);
            // The Y of the original position is unused. Example: radius 0.4 at _angle π gives
            // (-0.4, 0) up to float rounding, on the opposite side of CENTER.
            Vector2 newPlanetPos = new Vector2(_originalPosition.X * cosp, _originalPosition.X * sinp);

            // The extent scales the whole sum: with extent 100 the 0.06 square spans 6 units on
            // screen and an orbit radius of 0.4 spans 40.
            _vertices[(int)Corners.TopLeft].Pos.Xy = inOrigin.Xy + (CENTER + newPlanetPos + SIZE.TopLeft) * inExtent.Xy;
            _vertices[(int)Corners.TopLeft].Pos.Z = inOrigin.Z;
            _vertices[(int)Corners.TopLeft].TexCoord = uvRect.TopLeft;
            _vertices[(int)Corners.TopLeft].Color = _planetRef.IsColonized ? inColor : Colors.White;

            _vertices[(int)Corners.TopRight].Pos.Xy = inOrigin.Xy + (CENTER + newPlanetPos + SIZE.TopRight) * inExtent.Xy;
            _vertices[(int)Corners.TopRight].Pos.Z = inOrigin.Z;
            _vertices[(int)Corners.TopRight].TexCoord = uvRect.TopRight;
            _vertices[(int)Corners.TopRight].Color = _planetRef.IsColonized ? inColor : Colors.White;

            _vertices[(int)Corners.BottomRight].Pos.Xy = inOrigin.Xy + (CENTER + newPlanetPos + SIZE.BottomRight) * inExtent.Xy;
            _vertices[(int)Corners.BottomRight].Pos.Z = inOrigin.Z;
            _vertices[(int)Corners.BottomRight].TexCoord = uvRect.BottomRight;
            _vertices[(int)Corners.BottomRight].Color = _planetRef.IsColonized ? inColor : Colors.White;

            _vertices[(int)Corners.BottomLeft].Pos.Xy = inOrigin.Xy + (CENTER + newPlanetPos + SIZE.BottomLeft) * inExtent.Xy;
            _vertices[(int)Corners.BottomLeft].Pos.Z = inOrigin.Z;
            _vertices[(int)Corners.BottomLeft].TexCoord = uvRect.BottomLeft;
            _vertices[(int)Corners.BottomLeft].Color = _planetRef.IsColonized ? inColor : Colors.White;

            return _vertices;
        }
    }
}
