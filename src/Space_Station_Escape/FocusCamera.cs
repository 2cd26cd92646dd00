/*
 * Moves its object every frame to the largest X and the largest Y among objects holding a Player,
 * at depth -700.
 */
using System;
using Duality;
using Duality.Components;
using Duality.Resources;

namespace Space_Station_Escape
{
    [Serializable]
    public class FocusCamera : Component, ICmpUpdatable
    {
        public void OnUpdate()
        {
            float x = float.MinValue;
            float y = float.MinValue;
            
            // Each axis is maximized on its own; with no Player object found, both coordinates
            // remain float.MinValue.
            foreach (GameObject p in Scene.Current.FindGameObjects<Player>())
            {
                if (p.Transform.Pos.X > x)
                {
                    x = p.Transform.Pos.X;
                }
                if (p.Transform.Pos.Y > y)
                {
                    y = p.Transform.Pos.Y;
                }
            }

            this.GameObj.Transform.Pos = new Vector3(x, y, -700);
        }
    }
}
