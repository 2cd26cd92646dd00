/*
 * Button that tints its animated sprite when its status changes: gray when disabled, dark gray
 * while pressed, and white on gaining or losing focus. Any other status keeps the current tint.
 */
using SnowyPeak.Duality.Plugin.Frozen.Core;
using Duality;
using Duality.Components.Renderers;
using SnowyPeak.Duality.Plugin.Frozen.UI.Widgets;

namespace BrokenGalaxy.Components
{
    [RequiredComponent(typeof(AnimSpriteRenderer))] 
    public class GlyphButton : Button
    {
        [DontSerialize]
        private AnimSpriteRenderer _sprite;

        protected override void OnStatusChange()
        {
            // Base handling runs first. The sprite is fetched on first use because the field is
            // not serialized.
            base.OnStatusChange();

            if (_sprite == null)
                _sprite = GameObj.GetComponent<AnimSpriteRenderer>();

            switch (Status)
            {
                case WidgetStatus.Disabled:
                    _sprite.ColorTint = Colors.Gray;
                    break;

                case WidgetStatus.GotFocus:
                    _sprite.ColorTint = Colors.White;
                    break;

                case WidgetStatus.LostFocus:
                    _sprite.ColorTint = Colors.White;
                    break;

                case WidgetStatus.Pressed:
                    _sprite.ColorTint = Colors.DarkGray;
                        break;
            }
        }
    }
}
