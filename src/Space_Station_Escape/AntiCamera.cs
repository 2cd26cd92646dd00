/*
 * Moves its object every frame to the largest X and the largest Y found among RougeAI objects, at
 * depth -700.
 */
using System;
using Duality;
using Duality.Components;
using Duality.Resources;

namespace Space_Station_Escape
{
    [Serializable]
    public class AntiCamera : Component, ICmpUpdatable
    {
        public void OnUpdate()
        {
            float x = float.MinValue;
            float y = float.MinValue;
            
            // X and Y are maximized separately, so the point may mix two objects; with none found,
            // both stay float.MinValue.
            foreach (GameObject p in Scene.Current.FindGameObjects<RougeAI>())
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
