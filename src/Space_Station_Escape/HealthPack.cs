/*
 * Heals any Player that starts touching it by healAmount; the pack is not removed, so each new
 * contact heals again.
 */
using Duality;
using Duality.Components;

namespace Space_Station_Escape
{
    public class HealthPack : Component, ICmpCollisionListener
    {
        /// <summary>
        /// Passed to Player.heal; PoisonGas passes a negative value to the same method.
        /// </summary>
        float healAmount = 30;

        public void OnCollisionBegin(Component sender, CollisionEventArgs args)
        {
            Player p = args.CollideWith.GetComponent<Player>();
            if (p != null)
            {
                p.heal(healAmount);
            }
        }

        public void OnCollisionEnd(Component sender, CollisionEventArgs args)
        {
        }

        public void OnCollisionSolve(Component sender, CollisionEventArgs args)
        {
        }
    }
}
