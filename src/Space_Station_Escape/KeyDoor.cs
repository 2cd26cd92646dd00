/*
 * Removes the door object when a Player whose hasKey is true starts touching it; hasKey is not
 * cleared here, so one key opens any number of doors.
 */
using Duality;
using Duality.Components;

namespace Space_Station_Escape
{
    public class KeyDoor : Component, ICmpCollisionListener
    {
        public void OnCollisionBegin(Component sender, CollisionEventArgs args)
        {
            Player p = args.CollideWith.GetComponent<Player>();
            if (p != null && p.hasKey)
            {
                unlock();
            }
        }

        public void OnCollisionEnd(Component sender, CollisionEventArgs args)
        {
        }

        public void OnCollisionSolve(Component sender, CollisionEventArgs args)
        {
        }

        /// <summary>
        /// Public, so it can be called without a key check.
        /// </summary>
        public void unlock()
        {
            this.GameObj.DisposeLater();
        }
    }
}
