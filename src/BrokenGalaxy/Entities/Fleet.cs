/*
 * Adds nothing to ShipsContainer and keeps its empty owner-change hook.
 */
using Duality;
using Duality.Editor;
using Duality.Drawing;

namespace BrokenGalaxy.Entities
{
    class Fleet : ShipsContainer
    {
    }
}
