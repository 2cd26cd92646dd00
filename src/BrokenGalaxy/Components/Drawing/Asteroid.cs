/*
 * Builds the four-vertex quad of one asteroid circling CENTER, refilling and returning the same
 * vertex array on every call. The orbit radius is the X of the original position. The angle is the
 * inherited _angle plus a fixed per-asteroid offset, and the corner offsets come from a point
 * array supplied at construction. The quad takes the caller's tint once the referenced planet is
 * colonized and the asteroid's own color otherwise.
 */
namespace BrokenGalaxy.Components.Drawing
{
    using global::BrokenGalaxy.Entities;
    using Duality;
    using Duality.Drawing;

    /// <summary>
    /// Drawing element for asteroids.
    /// </summary>
    internal class Asteroid : DrawingElement
    {
        //  Private fields  ------------------------------------------------------------------------

        private Vector2[] _points;
        private Entities.Planet _planetRef;
        /// <summary>
        /// Fixed angular offset added to the shared rotation, so asteroids with the same radius and
        /// angle spread around the orbit instead of stacking.
        /// </summary>
        private float _originalAngle;
        private ColorRgba _color;
        internal static readonly Vector2 ORIGIN = new Vector2(0.02f, 0.02f);

        //  Constructor  ---------------------------------------------------------------------------

        internal Asteroid(
            Entities.Planet inPlanet,
            Vector2 inOriginalPosition,
            float inOriginalAngle,
            Vector2[] inPoints,
            float inRotationSpeed,
            ColorRgba inColor) : base(inOriginalPosition, inRotationSpeed) {
            _planetRef = inPlanet;
            _color = inColor;
            _originalAngle = inOriginalAngle;
            // Kept by reference and indexed with Corners values, so it needs an entry for each of
            // the four corners.
            _points = inPoints;

            _vertices = new VertexC1P3T2[4] { default(VertexC1P3T2), default(VertexC1P3T2), default(VertexC1P3T2), default(VertexC1P3T2) };
        }

        //  Overriden methods  ---------------------------------------------------------------------

        internal override VertexC1P3T2[] GetVertices(Vector3 inOrigin, Vector3 inExtent, Duality.Rect uvRect, ColorRgba inColor) {
            float anga = _angle + _originalAngle;
            float cosp = MathF.Cos(anga);
            float sinp = MathF.Sin(anga);
            // Only X is used as the radius; the Y of the original position is ignored. Example: X
            // 0.3, _angle 0 and _originalAngle π/2 give (0, 0.3).
            Vector2 newPlanetPos = new Vector2(_originalPosition.X * cosp, _originalPosition.X * sinp);

            // Offsets are in units of the extent: with extent 200, an offset of 0.3 puts the
            // corner 60 units from the point CENTER maps to.
            _vertices[(int)Corners.TopLeft].Pos.Xy = inOrigin.Xy + (CENTER + newPlanetPos + _points[(int)Corners.TopLeft]) * inExtent.Xy;
            _vertices[(int)Corners.TopLeft].Pos.Z = inOrigin.Z;
            _vertices[(int)Corners.TopLeft].TexCoord = uvRect.TopLeft;
            _vertices[(int)Corners.TopLeft].Color = _planetRef.IsColonized ? inColor : _color;

            _vertices[(int)Corners.TopRight].Pos.Xy = inOrigin.Xy + (CENTER + newPlanetPos + _points[(int)Corners.TopRight]) * inExtent.Xy;
            _vertices[(int)Corners.TopRight].Pos.Z = inOrigin.Z;
            _vertices[(int)Corners.TopRight].TexCoord = uvRect.TopRight;
            _vertices[(int)Corners.TopRight].Color = _planetRef.IsColonized ? inColor : _color;

            _vertices[(int)Corners.BottomRight].Pos.Xy = inOrigin.Xy + (CENTER + newPlanetPos + _points[(int)Corners.BottomRight]) * inExtent.Xy;
            _vertices[(int)Corners.BottomRight].Pos.Z = inOrigin.Z;
            _vertices[(int)Corners.BottomRight].TexCoord = uvRect.BottomRight;
            _vertices[(int)Corners.BottomRight].Color = _planetRef.IsColonized ? inColor : _color;

            _vertices[(int)Corners.BottomLeft].Pos.Xy = inOrigin.Xy + (CENTER + newPlanetPos + _points[(int)Corners.BottomLeft]) * inExtent.Xy;
            _vertices[(int)Corners.BottomLeft].Pos.Z = inOrigin.Z;
            _vertices[(int)Corners.BottomLeft].TexCoord = uvRect.BottomLeft;
            _vertices[(int)Corners.BottomLeft].Color = _planetRef.IsColonized ? inColor : _color;

            // The returned array is the same instance on every call, so the caller must use it
            // before the next call overwrites it.
            return _vertices;
        }
    }
}
