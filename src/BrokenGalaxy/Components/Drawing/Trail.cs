/*
 * Builds a fading arc that trails behind an orbiting body as a strip of quads. The arc runs
 * backward from the inherited current angle by the given speed, taken as radians, and is split
 * into equal segments. It lies in a band 0.025 units either side of the orbit radius. Each segment
 * is drawn as two quads, an inner half and an outer half. Their middle line carries the caller's
 * color while the inner and outer edges are transparent, and the color factor falls linearly from
 * 1 at the head to 0 at the tail.
 */
namespace BrokenGalaxy.Components.Drawing
{
    using global::BrokenGalaxy.Entities;
    using Duality;
    using Duality.Drawing;
    using Colors = SnowyPeak.Duality.Plugin.Frozen.Core.Colors;

    /// <summary>
    /// Drawing element for trails.
    /// </summary>
    internal class Trail : DrawingElement
    {
        /// <summary>
        /// Amount the color factor drops per segment, 1 / segments.
        /// </summary>
        private float _colorDelta;
        /// <summary>
        /// The s and e vector fields are scratch space for the start and end edges of the segment
        /// being built; after each segment the end edge is copied into the start edge.
        /// </summary>
        private Vector2 _eInner;
        private Vector2 _eMiddle;
        private Vector2 _eOuter;
        private Vector2 _innerPosition;
        private Vector2 _outerPosition;
        /// <summary>
        /// Angle spanned by one segment.
        /// </summary>
        private float _segmentDelta;
        private int _segments;
        private Vector2 _sInner;
        private Vector2 _sMiddle;
        private Vector2 _sOuter;
        private float _speed;

        /// <summary>
        /// Half the band width. It is applied along X only, because only the X of each position is
        /// used as a radius.
        /// </summary>
        private static readonly Vector2 WIDTH = new Vector2(0.025f, 0.0f);

        internal Trail(Vector2 inOriginalPosition, float inRotationSpeed, int inSegments, float inSpeed) : base(inOriginalPosition, inRotationSpeed) {
            _innerPosition = inOriginalPosition - WIDTH;
            _outerPosition = inOriginalPosition + WIDTH;
            _segments = inSegments;
            _speed = inSpeed;
            // With zero segments both divisions give infinity or NaN and the vertex array is
            // empty, so GetVertices builds nothing.
            _segmentDelta = inSpeed / (inSegments);
            _colorDelta = 1.0f / (inSegments);

            // Eight vertices per segment: four for the inner quad and four for the outer quad.
            _vertices = new VertexC1P3T2[inSegments * 4 * 2];
            for (int i = 0; i < _vertices.Length; i++) {
                _vertices[i] = default(VertexC1P3T2);
            }
        }

        internal override VertexC1P3T2[] GetVertices(Vector3 inOrigin, Vector3 inExtent, Duality.Rect uvRect, ColorRgba inColor) {
            float anga = _angle;
            float cosp = MathF.Cos(anga);
            float sinp = MathF.Sin(anga);
            _sInner.X = _innerPosition.X * cosp;
            _sInner.Y = _innerPosition.X * sinp;
            _sOuter.X = _outerPosition.X * cosp;
            _sOuter.Y = _outerPosition.X * sinp;
            // The head edge lies at the current angle, with its middle point halfway between the
            // inner and outer radii.
            _sMiddle = (_sInner + _sOuter) / 2.0f;

            int startIndex = 0;

            float firstColorDeltaToApply = 1.0f;

            for (int i = 0; i < _segments; i++) {
                // Each end edge lies one segment further back than its start edge, so the trail
                // extends toward smaller angles.
                float ang = anga - _segmentDelta;
                float cosp2 = MathF.Cos(ang);
                float sinp2 = MathF.Sin(ang);
                // Example with 4 segments: the factors at successive edges are 1, 0.75, 0.5, 0.25
                // and 0, so the tail edge is fully faded.
                float colorDeltaToApply = firstColorDeltaToApply - _colorDelta;
                _eInner.X = _innerPosition.X * cosp2;
                _eInner.Y = _innerPosition.X * sinp2;
                _eOuter.X = _outerPosition.X * cosp2;
                _eOuter.Y = _outerPosition.X * sinp2;
                _eMiddle = (_eInner + _eOuter) / 2.0f;

                // Segment i owns vertices 8i to 8i+7; the outer quad uses the same
                // CornerHalfSegment offsets plus 4.
                startIndex = i * 4 * 2;
                // Inner quad: its inner-edge corners are transparent and its middle corners are
                // colored, so the color fades toward the inner radius.
                _vertices[startIndex + (int)CornerHalfSegment.TopLeft].Pos.Xy = inOrigin.Xy + (CENTER + _eInner) * inExtent.Xy;
                _vertices[startIndex + (int)CornerHalfSegment.TopLeft].Pos.Z = inOrigin.Z;
                _vertices[startIndex + (int)CornerHalfSegment.TopLeft].TexCoord = uvRect.TopLeft;
                _vertices[startIndex + (int)CornerHalfSegment.TopLeft].Color = Colors.Transparent;

                _vertices[startIndex + (int)CornerHalfSegment.TopMiddle].Pos.Xy = inOrigin.Xy + (CENTER + _eMiddle) * inExtent.Xy;
                _vertices[startIndex + (int)CornerHalfSegment.TopMiddle].Pos.Z = inOrigin.Z;
                _vertices[startIndex + (int)CornerHalfSegment.TopMiddle].TexCoord = uvRect.TopRight;
                _vertices[startIndex + (int)CornerHalfSegment.TopMiddle].Color = inColor * colorDeltaToApply;

                _vertices[startIndex + (int)CornerHalfSegment.BottomMiddle].Pos.Xy = inOrigin.Xy + (CENTER + _sMiddle) * inExtent.Xy;
                _vertices[startIndex + (int)CornerHalfSegment.BottomMiddle].Pos.Z = inOrigin.Z;
                _vertices[startIndex + (int)CornerHalfSegment.BottomMiddle].TexCoord = uvRect.BottomRight;
                _vertices[startIndex + (int)CornerHalfSegment.BottomMiddle].Color = inColor * firstColorDeltaToApply;

                _vertices[startIndex + (int)CornerHalfSegment.BottomLeft].Pos.Xy = inOrigin.Xy + (CENTER + _sInner) * inExtent.Xy;
                _vertices[startIndex + (int)CornerHalfSegment.BottomLeft].Pos.Z = inOrigin.Z;
                _vertices[startIndex + (int)CornerHalfSegment.BottomLeft].TexCoord = uvRect.BottomLeft;
                _vertices[startIndex + (int)CornerHalfSegment.BottomLeft].Color = Colors.Transparent;

                // The outer quad mirrors the inner one, fading from the middle line out to the
                // outer radius.
                _vertices[startIndex + (int)CornerHalfSegment.TopLeft + 4].Pos.Xy = inOrigin.Xy + (CENTER + _eMiddle) * inExtent.Xy;
                _vertices[startIndex + (int)CornerHalfSegment.TopLeft + 4].Pos.Z = inOrigin.Z;
                _vertices[startIndex + (int)CornerHalfSegment.TopLeft + 4].TexCoord = uvRect.TopLeft;
                _vertices[startIndex + (int)CornerHalfSegment.TopLeft + 4].Color = inColor * colorDeltaToApply;

                _vertices[startIndex + (int)CornerHalfSegment.TopMiddle + 4].Pos.Xy = inOrigin.Xy + (CENTER + _eOuter) * inExtent.Xy;
                _vertices[startIndex + (int)CornerHalfSegment.TopMiddle + 4].Pos.Z = inOrigin.Z;
                _vertices[startIndex + (int)CornerHalfSegment.TopMiddle + 4].TexCoord = uvRect.TopRight;
                _vertices[startIndex + (int)CornerHalfSegment.TopMiddle + 4].Color = Colors.Transparent;

                _vertices[startIndex + (int)CornerHalfSegment.BottomMiddle + 4].Pos.Xy = inOrigin.Xy + (CENTER + _sOuter) * inExtent.Xy;
                _vertices[startIndex + (int)CornerHalfSegment.BottomMiddle + 4].Pos.Z = inOrigin.Z;
                _vertices[startIndex + (int)CornerHalfSegment.BottomMiddle + 4].TexCoord = uvRect.BottomRight;
                _vertices[startIndex + (int)CornerHalfSegment.BottomMiddle + 4].Color = Colors.Transparent;

                _vertices[startIndex + (int)CornerHalfSegment.BottomLeft + 4].Pos.Xy = inOrigin.Xy + (CENTER + _sMiddle) * inExtent.Xy;
                _vertices[startIndex + (int)CornerHalfSegment.BottomLeft + 4].Pos.Z = inOrigin.Z;
                _vertices[startIndex + (int)CornerHalfSegment.BottomLeft + 4].TexCoord = uvRect.BottomLeft;
                _vertices[startIndex + (int)CornerHalfSegment.BottomLeft + 4].Color = inColor * firstColorDeltaToApply;

                anga = ang;
                cosp = cosp2;
                sinp = sinp2;
                // Carrying the end factor and end edge forward gives adjacent segments matching
                // colors and positions where they meet, so the strip has no seams.
                firstColorDeltaToApply = colorDeltaToApply;

                _sInner = _eInner;
                _sOuter = _eOuter;
                _sMiddle = _eMiddle;
            }

            return _vertices;
        }
    }
}
