/*
 * Empty CorePlugin subclass, which marks this assembly as a Duality core plugin.
 */
using Duality;

namespace Space_Station_Escape
{
	public class Space_Station_EscapeCorePlugin : CorePlugin
	{
	}
}
