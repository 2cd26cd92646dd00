/*
 * Each update, shows the selected resolution in the sibling text renderer. A width of 0 is shown
 * as windowed; any other value is shown as width x height, for example 1920x1080.
 */
using Duality;
using Duality.Components.Renderers;

namespace BrokenGalaxy.Components
{
    [RequiredComponent(typeof(TextRenderer))]
    public class ResolutionRenderer : Component, ICmpUpdatable
    {
        [DontSerialize]
        private TextRenderer _text;

        void ICmpUpdatable.OnUpdate()
        {
            if (_text == null)
                _text = GameObj.GetComponent<TextRenderer>();

            GameData data = GameData.Instance;
            if (data.GameOptions.SelectedResolution.Width == 0)
                _text.Text.SourceText = string.Format("Resolution/nWindowed");
            else
                _text.Text.SourceText = string.Format("Resolution/n{0}x{1}", data.GameOptions.SelectedResolution.Width, data.GameOptions.SelectedResolution.Height);
        }
    }
}
