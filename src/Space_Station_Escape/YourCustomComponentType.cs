/*
 * Serializable component with no fields or behavior of its own.
 */
using System;
using Duality;

namespace Space_Station_Escape
{
	[Serializable]
	public class YourCustomComponentType : Component
	{
	}
}
