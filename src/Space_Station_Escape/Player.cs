using System;
using Duality;
using Duality.Components.Physics;
using Duality.Input;

namespace Space_Station_Escape
{
    /// <summary>
    /// First player's avatar: moves with the arrow keys the way RougeAI moves with WASD, carries the
    /// door key once it has touched it, and loses or regains health through heal.
    /// </summary>
    [Serializable]
    [RequiredComponent(typeof(RigidBody))]
    public class Player : Component, ICmpUpdatable
    {
        public bool hasKey;
        public float health = 100;

        /// <summary>
        /// A negative amount is damage.
        /// </summary>
        public void heal(float amount)
        {
            health += amount;
        }

        public void OnUpdate()
        {
            // One direction a frame, checked as left, right, down, up; with no arrow held the body
            // stops.
            RigidBody playerPhysics = this.GameObj.RigidBody;
            Vector2 velocity = playerPhysics.LinearVelocity;
            if (DualityApp.Keyboard[Key.Left])
                velocity.X = -7;
            else if (DualityApp.Keyboard[Key.Right])
                velocity.X = 7;
            else if (DualityApp.Keyboard[Key.Down])
                velocity.Y = 7;
            else if (DualityApp.Keyboard[Key.Up])
                velocity.Y = -7;
            else
                velocity = Vector2.Zero;
            playerPhysics.LinearVelocity = velocity;
        }
    }
}
