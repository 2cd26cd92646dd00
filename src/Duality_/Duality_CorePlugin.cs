/*
 * Empty subclass of CorePlugin that adds nothing to the base class.
 */
using Duality;

namespace Duality_
{
	public class Duality_CorePlugin : CorePlugin
	{
	}
}
