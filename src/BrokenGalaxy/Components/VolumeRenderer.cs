/*
 * Each update, shows the master sound-effect volume times ten, rounded to a whole number, in the
 * sibling text renderer. For example, a volume of 0.7 shows as 7.
 */
using SnowyPeak.Duality.Plugin.Frozen.Core;
using Duality;
using Duality.Components.Renderers;

namespace BrokenGalaxy.Components
{
    [RequiredComponent(typeof(TextRenderer))]
    public class VolumeRenderer : Component, ICmpUpdatable
    {
        [DontSerialize]
        private TextRenderer _text;

        void ICmpUpdatable.OnUpdate()
        {
            if (_text == null)
                _text = GameObj.GetComponent<TextRenderer>();

            _text.Text.SourceText = string.Format("Volume/n{0:0}", DualityApp.UserData.SfxMasterVol * 10.0f);
        }
    }
}
