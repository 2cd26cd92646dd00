/*
 * Drives one fleet object. After SetMission it places the object at the source system, aims it at
 * the target and moves it in a straight line on every update. Collisions are not resolved here;
 * they are recorded into GameData.Instance.Collisions as fleet-fleet or fleet-system records for
 * other code to process. SetMission may run only once per component, and until it runs OnUpdate
 * does nothing.
 */
namespace BrokenGalaxy.Components
{
    using System;
    using global::BrokenGalaxy.Entities;
    using global::BrokenGalaxy.Gameplay;
    using Duality;
    using Duality.Components;
    using Duality.Components.Renderers;
    using Duality.Editor;

    /// <summary>
    /// Component that defines the behaviour of fleets.
    /// </summary>
    [RequiredComponent(typeof(Transform))]
    [RequiredComponent(typeof(AnimSpriteRenderer))]
    public class FleetComponent : Component, ICmpCollisionListener, ICmpUpdatable {
        /// <summary>
        /// Mission state is marked DontSerialize, so it is not saved with the object and must be
        /// set through SetMission at run time.
        /// </summary>
        [DontSerialize]
        private Vector3 _directionVector;
        [DontSerialize]
        private Fleet _fleet;
        [DontSerialize]
        private StarSystemWidget _source;
        [DontSerialize]
        private float _speed;
        [DontSerialize]
        private StarSystemWidget _target;

        [EditorHintFlags(Duality.Editor.MemberFlags.Invisible)]
        internal Fleet FleetRef {
            get {
                return _fleet;
            }
        }

        [EditorHintFlags(Duality.Editor.MemberFlags.Invisible)]
        internal StarSystemWidget Source {
            get {
                return _source;
            }
        }

        [EditorHintFlags(Duality.Editor.MemberFlags.Invisible)]
        internal StarSystemWidget Target {
            get {
                return _target;
            }
        }

        void ICmpCollisionListener.OnCollisionBegin(Component sender, CollisionEventArgs args) {
            // Only events raised for this component's own object are handled.
            if (sender.GameObj == this.GameObj) {
                var fleet = args.CollideWith.GetComponent<FleetComponent>();
                var system = args.CollideWith.GetComponent<StarSystemWidget>();
                if (fleet != null) {
                    // Fleets of the same owner pass through each other without a record.
                    if (FleetRef.Owner != fleet.FleetRef.Owner) {
                        // Only fleets flying the same route in opposite directions count as a
                        // clash; fleets crossing on other routes are ignored.
                        if ((Source == fleet.Target) && (Target == fleet.Source)) {
                            GameData.Instance.Collisions.Add(
                                new FleetFleetCollision { A = this.FleetRef, B = fleet.FleetRef });
                        }
                    }
                } else if (system != null) {
                    // Touching any system other than the target, such as the source or one passed
                    // on the way, records nothing.
                    if (Target == system) {
                        GameData.Instance.Collisions.Add(new FleetSystemCollision { A = this.FleetRef, B = system.SystemRef });
                    }
                }
            }
        }

        void ICmpCollisionListener.OnCollisionEnd(Component sender, CollisionEventArgs args) { }

        void ICmpCollisionListener.OnCollisionSolve(Component sender, CollisionEventArgs args) { }

        void ICmpUpdatable.OnUpdate() {
            if (_fleet != null) {
                // Displacement is direction × elapsed seconds × speed: at speed 50 and 0.02 s, the
                // fleet moves 1 unit along the normalized direction.
                this.GameObj.Transform.MoveBy(_directionVector * GameData.Instance.LastDeltaSec * _speed);
            }
        }

        /// <summary>
        /// Method to set the destination of this fleet and generate a fleet with the desired number
        /// of ships from the source star system.
        /// </summary>
        /// <param name="inSource"> Source star system </param>
        /// <param name="inTarget"> Target star system </param>
        /// <param name="inShipsToSend"> Ships to send </param>
        internal void SetMission(StarSystemWidget inSource, StarSystemWidget inTarget, float inShipsToSend) {
            // A null fleet marks a component with no mission yet; a second call throws instead of
            // redirecting the fleet.
            if (_fleet == null) {
                _source = inSource;
                _target = inTarget;
                // Owner and ship count are fixed at launch; the ships come from the source
                // system's GetShips.
                _fleet = new Fleet { Owner = _source.SystemRef.Owner, Ships = _source.SystemRef.GetShips(inShipsToSend) };
                _speed = 50;
                GameObj.Transform.Pos = _source.GameObj.Transform.Pos;
                // Computed after the object is moved to the source, so it is the unit vector from
                // source to target, including any Z difference.
                this._directionVector = (_target.GameObj.Transform.Pos - GameObj.Transform.Pos).Normalized;

                // Turns the sprite to face its direction of travel in the XY plane.
                GameObj.Transform.Angle = (this._directionVector.Xy.Angle);

                GameObj.GetComponent<AnimSpriteRenderer>().ColorTint = _source.SystemRef.Owner.PlayerColor;
            } else {
                throw new InvalidOperationException("Mission already assigned");
            }
        }
    }
}
