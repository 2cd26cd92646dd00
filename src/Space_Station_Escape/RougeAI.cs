/*
 * A keyboard-driven character: each update sets its rigid body velocity from four movement keys
 * and may trigger one of three abilities, each with its own cooldown. Drop block and gas spawn
 * BombBlock and PoisonGas prefabs at its position; lights off switches every scene camera to
 * Group2 visibility for 3 seconds. OnInit sets the default keys and the cooldown table, and must
 * run with the Loaded context before OnUpdate reads that table.
 */
using Duality;
using Duality.Components;
using Duality.Components.Physics;
using Duality.Resources;
using Duality.Input;
using System.Collections.Generic;
using System;

namespace Space_Station_Escape
{
	[Serializable]
    public class RougeAI : Component, ICmpUpdatable, ICmpInitializable
	{
        public Key MoveLeftKey { get; set; }
        public Key MoveRightKey { get; set; }
        public Key MoveUpKey { get; set; }
        public Key MoveDownKey { get; set; }
        //Special Powers
        public Key DropBlockKey { get; set; }
        public Key MakeGasKey { get; set; }
        public Key LightsOffKey { get; set; }

        public float speed { get; set; }
        /// <summary>
        /// Per ability key: Item1 is the game time of the last cast, Item2 the cooldown in seconds.
        /// </summary>
        public Dictionary<Key, Tuple<float, float>> keyLastcastCooldownPair;
        /// <summary>
        /// Set only in OnInit, so the one-second gate in OnUpdate holds abilities back only during
        /// the first second after loading.
        /// </summary>
        private float globalLastCast;
        
        private bool lightsOff;
        private float lightsOffLastCast;

        public void OnUpdate()
        {
            RigidBody playerPhysics = this.GameObj.RigidBody;

            //MOVEMENT
            if (DualityApp.Keyboard[MoveLeftKey])
            {
                // Keys are checked in the order left, right, down, up; the first held one wins, so
                // only one axis changes per update and diagonal input is not combined.
                playerPhysics.LinearVelocity = new Vector2(-7, playerPhysics.LinearVelocity.Y);
            }
            else if (DualityApp.Keyboard[MoveRightKey])
            {
                playerPhysics.LinearVelocity = new Vector2(7, playerPhysics.LinearVelocity.Y);
            }
            else if (DualityApp.Keyboard[MoveDownKey])
            {
                playerPhysics.LinearVelocity = new Vector2(playerPhysics.LinearVelocity.X, 7);
            }
            else if (DualityApp.Keyboard[MoveUpKey])
            {
                playerPhysics.LinearVelocity = new Vector2(playerPhysics.LinearVelocity.X, -7);
            }
            else
            {
                // With no movement key held the body stops at once, including any vertical speed.
                playerPhysics.LinearVelocity = new Vector2(0, 0);
            }

            if (Time.GameTimer.TotalSeconds - globalLastCast >= 1)
            {
                // At most one ability fires per update, in the order drop block, gas, lights off.
                // Example: a drop block cast at 12.0 s with its 3 s cooldown may fire again from
                // 15.0 s.
                if (DualityApp.Keyboard[DropBlockKey] && Time.GameTimer.TotalSeconds - keyLastcastCooldownPair[DropBlockKey].Item1 >= keyLastcastCooldownPair[DropBlockKey].Item2)
                {
                    // Tuples are immutable, so the entry is replaced, keeping the cooldown and
                    // updating the cast time.
                    keyLastcastCooldownPair[DropBlockKey] = new Tuple<float, float>((float)Time.GameTimer.TotalSeconds, keyLastcastCooldownPair[DropBlockKey].Item2);
                    GameObject newBombBlock = GameRes.Data.BombBlock_Prefab.Res.Instantiate();
                    newBombBlock.Transform.Pos = new Vector3(this.GameObj.Transform.Pos.X, this.GameObj.Transform.Pos.Y, this.GameObj.Transform.Pos.Z);
                    Scene.Current.AddObject(newBombBlock);
                }
                else if (DualityApp.Keyboard[MakeGasKey] && Time.GameTimer.TotalSeconds - keyLastcastCooldownPair[MakeGasKey].Item1 >= keyLastcastCooldownPair[MakeGasKey].Item2)
                {
                    keyLastcastCooldownPair[MakeGasKey] = new Tuple<float, float>((float)Time.GameTimer.TotalSeconds, keyLastcastCooldownPair[MakeGasKey].Item2);
                    GameObject poisonGas = GameRes.Data.PoisonGas_Prefab.Res.Instantiate();
                    poisonGas.Transform.Pos = new Vector3(this.GameObj.Transform.Pos.X, this.GameObj.Transform.Pos.Y, this.GameObj.Transform.Pos.Z);
                    Scene.Current.AddObject(poisonGas);
                }
                else if (DualityApp.Keyboard[LightsOffKey] && Time.GameTimer.TotalSeconds - keyLastcastCooldownPair[LightsOffKey].Item1 >= keyLastcastCooldownPair[LightsOffKey].Item2)
                {
                    keyLastcastCooldownPair[LightsOffKey] = new Tuple<float, float>((float)Time.GameTimer.TotalSeconds, keyLastcastCooldownPair[LightsOffKey].Item2);
                    foreach (Camera c in Scene.Current.Cameras)
                    {
                        // Cameras then render only objects in Group2 until the restore below.
                        c.VisibilityMask = VisibilityFlag.Group2;
                    }
                    lightsOffLastCast = (float) Time.GameTimer.TotalSeconds;
                    lightsOff = true;
                }
            }

            if (lightsOff)
            {
                // Checked every update, so the 3-second window ends independently of the ability
                // cooldown; cast at 20.0 s, the full view returns at 23.0 s.
                if (Time.GameTimer.TotalSeconds - lightsOffLastCast >= 3)
                {
                    lightsOff = false;
                       foreach (Camera c in Scene.Current.Cameras)
                       {
                           c.VisibilityMask = VisibilityFlag.All;
                       }
                }
            }
            }

            public void OnInit(Component.InitContext context)
            {
               // Only the Loaded context sets up keys and cooldowns; each ability starts on
               // cooldown from this moment, so gas is first usable 5 s after load.
               if (context == InitContext.Loaded)
               {
                   MoveUpKey = Key.W;
                   MoveDownKey = Key.S;
                   MoveRightKey = Key.D;
                   MoveLeftKey = Key.A;
                   DropBlockKey = Key.E;
                   MakeGasKey = Key.Q;
                   LightsOffKey = Key.R;
                   keyLastcastCooldownPair = new Dictionary<Key, Tuple<float, float>>();
                   globalLastCast = (float) Time.GameTimer.TotalSeconds;
                   keyLastcastCooldownPair[DropBlockKey] = new Tuple<float, float>((float)Time.GameTimer.TotalSeconds, 3f);
                   keyLastcastCooldownPair[MakeGasKey] = new Tuple<float, float>((float)Time.GameTimer.TotalSeconds, 5f);
                   keyLastcastCooldownPair[LightsOffKey] = new Tuple<float, float>((float)Time.GameTimer.TotalSeconds, 10f);
               }
            }

            public void OnShutdown(Component.ShutdownContext context)
            {
            }

            private float Clamp(float cd)
            {
                if (cd <= 0)
                    return 0;
                return cd;
            }
        }
}
