/*
 * Button whose clickable area is a triangle instead of its rectangle. A unit triangle rotated by
 * +90° is scaled per axis by half the widget's size and by the camera's scale at the widget's
 * depth. It is then moved to the widget's screen position. The same three-vertex polygon is
 * overwritten and returned on each call.
 */
using SnowyPeak.Duality.Plugin.Frozen.Core.Geometry;
using Duality;
using Duality.Components;
using SnowyPeak.Duality.Plugin.Frozen.UI;
using SnowyPeak.Duality.Plugin.Frozen.UI.Widgets;

namespace BrokenGalaxy.Components
{
    public class TriangularDownButton : Button
    {
        private static readonly Polygon TRIANGLE = new Polygon(Vector2.Zero, 1.0f, MathF.RadAngle90, 3);

        public TriangularDownButton() : base()
        {
            ActiveArea = ActiveArea.Custom;
            _activeAreaOnScreen = new Polygon(3);
        }

        public override Polygon GetCustomAreaOnScreen(Camera inCamera)
        {
            float screenScale = inCamera.GetScaleAtZ(GameObj.Transform.Pos.Z);
            for (int i = 0; i < _activeAreaOnScreen.Vertices.Length; i++)
            {
                // Scales width and height separately. For example, a 40x20 rect at screen scale 1
                // stretches the triangle to 20 by 10 around the center.
                _activeAreaOnScreen.Vertices[i] = TRIANGLE.Vertices[i] * Rect.Size * screenScale / 2.0f;
                _activeAreaOnScreen.Vertices[i] += inCamera.GetScreenCoord(GameObj.Transform.Pos).Xy;
            }

            return _activeAreaOnScreen;
        }
    }
}
