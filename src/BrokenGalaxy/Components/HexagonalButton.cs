/*
 * Gives a button a hexagonal hit area. Each time the UI asks for the custom area, a template
 * hexagon is scaled to the button's rect and moved to the button's position, either in overlay
 * space or through the camera.
 */
using Duality;
using Duality.Components;
using Duality.Drawing;

using SnowyPeak.Duality.Plugin.Frozen.Core.Geometry;
using SnowyPeak.Duality.Plugin.Frozen.UI.Widgets;
using SnowyPeak.Duality.Plugin.Frozen.Core;
using SnowyPeak.Duality.Plugin.Frozen.UI;

namespace BrokenGalaxy.Components
{
    public class HexagonalButton : Button
    {
        /// <summary>
        /// This is the template shape. Its vertices are multiplied by half of Rect.Size, so a
        /// vertex (vx, vy) on a 100x80 button becomes (50·vx, 40·vy) before the position offset is
        /// added.
        /// </summary>
        private static readonly Polygon HEXAGON = new Polygon(Vector2.Zero, 1, 0, 6);

        public HexagonalButton()
        {
            ActiveArea = ActiveArea.Custom;
            // This buffer is reused and overwritten on every GetCustomAreaOnScreen call, so a
            // caller holding the returned polygon sees it change on the next call.
            _activeAreaOnScreen = new Polygon(6);
        }

        public override Polygon GetCustomAreaOnScreen(Camera inCamera)
        {
            if (_isInOverlay)
            {
                for (int i = 0; i < _activeAreaOnScreen.Vertices.Length; ++i)
                {
                    _activeAreaOnScreen.Vertices[i] = HEXAGON.Vertices[i] * Rect.Size / 2;
                    _activeAreaOnScreen.Vertices[i] += GameObj.Transform.Pos.Xy;
                }
            }
            else
            {
                // Outside the overlay, the half-size is also multiplied by the camera's scale at
                // the button's depth, and the shape is centred on the button's projected screen
                // point.
                float scale = inCamera.GetScaleAtZ(GameObj.Transform.Pos.Z);
                for (int i = 0; i < _activeAreaOnScreen.Vertices.Length; ++i)
                {
                    _activeAreaOnScreen.Vertices[i] = HEXAGON.Vertices[i] * Rect.Size * scale / 2;
                    _activeAreaOnScreen.Vertices[i] += inCamera.GetScreenCoord(GameObj.Transform.Pos).Xy;
                }
            }

            return _activeAreaOnScreen;
        }
    }
}
