/*
 * Base for drawn elements that spin. It keeps the starting position, rotation speed and current
 * angle, while subclasses fill the vertex array and produce positioned vertices through
 * GetVertices.
 */
using Duality;
using Duality.Drawing;

namespace BrokenGalaxy.Components.Drawing
{
    internal abstract class DrawingElement
    {
        internal static readonly Vector2 FIRST_SLOT = new Vector2(0.15f, 0);
        internal static readonly Vector2 SLOT = new Vector2(0.075f, 0);
        protected static readonly Vector2 CENTER = new Vector2(0.5f, 0.5f);
        protected float _angle;
        protected Vector2 _originalPosition;
        protected float _rotationSpeed;
        protected VertexC1P3T2[] _vertices;

        internal DrawingElement(Vector2 inOriginalPosition, float inRotationSpeed)
        {
            _originalPosition = inOriginalPosition;
            _rotationSpeed = inRotationSpeed;
        }

        internal int GetVerticesCount()
        {
            return _vertices.Length;
        }

        internal abstract VertexC1P3T2[] GetVertices(Vector3 inOrigin, Vector3 inExtent, Rect uvRect, ColorRgba inColor);

        /// <summary>
        /// The angle advances by speed times elapsed seconds and wraps once it passes 2π; an angle
        /// of 7 becomes about 0.717.
        /// </summary>
        internal void UpdateAngle(float inSecondsPast)
        {
            _angle += _rotationSpeed * inSecondsPast;
            if (_angle > MathF.TwoPi) _angle %= MathF.TwoPi;
        }
    }
}
