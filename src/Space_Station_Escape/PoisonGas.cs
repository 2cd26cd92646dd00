/*
 * A gas cloud that turns its shapes into sensors, tracks one Player overlapping it and drains
 * health from that player about once per second through heal(-10). The collision callbacks set and
 * clear the tracked player, OnUpdate applies the damage, and the cloud disposes itself 100 seconds
 * after joining the scene.
 */
using System;
using Duality;
using Duality.Components.Physics;

namespace Space_Station_Escape
{
    [Serializable]
    public class PoisonGas : Component, ICmpInitializable, ICmpCollisionListener, ICmpUpdatable
    {
        /// <summary>
        /// One player at a time; a second player entering while one is tracked is ignored.
        /// </summary>
        private Player currentlyDamagingPlayer = null;
        private float castedAt;
        /// <summary>
        /// Starts at 0, so the first tick lands on the first update once game time reaches 1 s.
        /// </summary>
        private float lastDamagedAt;

        public void OnInit(Component.InitContext context)
        {
            if (context == InitContext.AddToScene)
            {
                castedAt = (float) Time.GameTimer.TotalSeconds;
                foreach (ShapeInfo shape in this.GameObj.RigidBody.Shapes)
                {
                    // Sensors report overlaps without pushing bodies apart, so players move
                    // through the gas.
                    shape.IsSensor = true;
                }
            }
        }

        public void OnShutdown(Component.ShutdownContext context)
        {
        }

        public void OnCollisionBegin(Component sender, CollisionEventArgs args)
        {
            if (currentlyDamagingPlayer == null)
            {
                // Stores null when the touching object has no Player, which leaves the slot free.
                currentlyDamagingPlayer = args.CollideWith.GetComponent<Player>();
            }
        }

        public void OnCollisionEnd(Component sender, CollisionEventArgs args)
        {
            // Only the tracked player leaving stops the damage.
            if (args.CollideWith.GetComponent<Player>() == currentlyDamagingPlayer)
            {
                currentlyDamagingPlayer = null;
            }
        }

        public void OnCollisionSolve(Component sender, CollisionEventArgs args)
        {
        }

        public void OnUpdate()
        {
            if (currentlyDamagingPlayer != null)
            {
                if (Time.GameTimer.TotalSeconds - lastDamagedAt >= 1)
                {
                    currentlyDamagingPlayer.heal(-10);
                    lastDamagedAt = (float) Time.GameTimer.TotalSeconds;
                }
            }

            if (Time.GameTimer.TotalSeconds - castedAt >= 100f)
            {
                this.GameObj.DisposeLater();
            }
        }
    }
}
