/*
 * A pickup: when an object carrying a Player component begins touching it, that player gets hasKey
 * set and the key object is disposed.
 */
using Duality;
using Duality.Components;

namespace Space_Station_Escape
{
    public class DoorKey : Component, ICmpCollisionListener
    {
        public void OnCollisionBegin(Component sender, CollisionEventArgs args)
        {
            Player p = args.CollideWith.GetComponent<Player>();
            // Contacts with objects lacking a Player component leave the key in place.
            if (p == null)
            {
                return;
            }
            p.hasKey = true;
            destroyKey();
        }

        void destroyKey()
        {
            this.GameObj.DisposeLater();
        }

        public void OnCollisionEnd(Component sender, CollisionEventArgs args)
        {
        }

        public void OnCollisionSolve(Component sender, CollisionEventArgs args)
        {
        }
    }
}
