/*
 * Each update, writes the human player's tech points, formatted with no decimals, into the sibling
 * text renderer, which is fetched on the first update.
 */
using Duality;
using Duality.Components.Renderers;

namespace BrokenGalaxy.Components
{
    [RequiredComponent(typeof(TextRenderer))]
    public class TechInfoPanel : Component, ICmpUpdatable
    {
        [DontSerialize]
        private TextRenderer _text;

        void ICmpUpdatable.OnUpdate()
        {
            if (_text == null)
                _text = GameObj.GetComponent<TextRenderer>();

            _text.Text.SourceText = string.Format("{0:0}", GameData.Instance.HumanPlayer.TechPoints);
        }
    }
}
