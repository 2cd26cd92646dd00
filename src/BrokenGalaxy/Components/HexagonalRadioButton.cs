namespace BrokenGalaxy.Components
{
    using Duality;
    using Duality.Components;
    using Duality.Components.Renderers;
    using SnowyPeak.Duality.Plugin.Frozen.Core.Geometry;
    using SnowyPeak.Duality.Plugin.Frozen.UI;
    using SnowyPeak.Duality.Plugin.Frozen.UI.Widgets;

    /// <summary>
    /// A hexagonal-shaped radio button that can be part from a <see cref="RadioButtonsGroup"/>.
    /// </summary>
    public class HexagonalRadioButton : RadioButton {
        /// <summary>
        /// A unit-radius hexagon at the origin, used as a template scaled to the button size each
        /// call.
        /// </summary>
        private static readonly Polygon HEXAGON = new Polygon(Vector2.Zero, 1.0f, 0.0f, 6);

        /// <summary>
        /// Initializes a new instance of the <see cref="HexagonalRadioButton"/> class.
        /// </summary>
        public HexagonalRadioButton() {
            this.ActiveArea = ActiveArea.Custom;
            // The on-screen polygon is reused between calls and overwritten each time.
            _activeAreaOnScreen = new Polygon(6);
        }

        /// <summary>
        /// The Polygon representing this custom ActiveArea.
        /// </summary>
        /// <param name="inCamera"> The 2D <see cref="Camera"/>. </param>
        /// <returns> The polygon that represents the active area. </returns>
        public override Polygon GetCustomAreaOnScreen(Duality.Components.Camera inCamera) {
            int i;
            if (_isInOverlay) {
                for (i = 0; i < _activeAreaOnScreen.Vertices.Length; i++) {
                    // In an overlay, coordinates are already in screen space, so only the size
                    // scaling and position are applied.
                    _activeAreaOnScreen.Vertices[i] = HEXAGON.Vertices[i] * Rect.Size / 2.0f;
                    _activeAreaOnScreen.Vertices[i] += this.GameObj.Transform.Pos.Xy;
                }
            } else {
                // Otherwise the size is scaled by the camera's scale at the button depth and the
                // center is projected to screen coordinates.
                float scale = inCamera.GetScaleAtZ(this.GameObj.Transform.Pos.Z);
                for (i = 0; i < _activeAreaOnScreen.Vertices.Length; i++) {
                    _activeAreaOnScreen.Vertices[i] = HEXAGON.Vertices[i] * Rect.Size * scale / 2.0f;
                    _activeAreaOnScreen.Vertices[i] += inCamera.GetScreenCoord(this.GameObj.Transform.Pos).Xy;
                }
            }

            return _activeAreaOnScreen;
        }
    }
}
