/*
 * Removes its object a fixed time after it is added to the scene, measured on the game timer.
 */
using System;
using Duality;
using Duality.Components;
using Duality.Components.Physics;

namespace Space_Station_Escape
{
    [Serializable]
    public class BombBlock : Component, ICmpUpdatable, ICmpInitializable
    {
        /// <summary>
        /// Seconds to live: a block added at 5.0 s is disposed on the first update at or after 15.0
        /// s.
        /// </summary>
        private float lifetime = 10f;
        private float timeCreated;

        public void OnUpdate()
        {
            if (Time.GameTimer.TotalSeconds - timeCreated >= lifetime)
            {
                this.GameObj.DisposeLater();
            }
        }

        public void OnInit(Component.InitContext context)
        {
            if (context == InitContext.AddToScene)
            {
                // Only being added to a scene starts the clock.
                timeCreated = (float) Time.GameTimer.TotalSeconds;
            }
        }

        public void OnShutdown(Component.ShutdownContext context)
        {
            timeCreated = 0;
        }
    }
}
