/*
 * Sets a random starting velocity when the component activates.
 */
using System;
using Duality;
using Duality.Components.Physics;

namespace Duality_
{
	[Serializable][RequiredComponent(typeof(RigidBody))]
	public class RandomVelocity : Component, ICmpInitializable
	{
		void ICmpInitializable.OnInit(InitContext context)
		{
			// Only the Activate context sets velocity, using NextVector2(5f).
			if (context == InitContext.Activate)
				GameObj.GetComponent<RigidBody>().LinearVelocity = MathF.Rnd.NextVector2(5f);
		}
		void ICmpInitializable.OnShutdown(ShutdownContext context){}
	}
}
