/*
 * Each update, steers a physics body using two scene objects found by the names "Attractor" and
 * "Repulsor". The body is pulled toward the attractor or pushed away from the repulsor, whichever
 * is nearer, once that distance is below AffectingDistance. A Lightning effect is aimed at that
 * object and shown or hidden to match. Speed is then capped at 20, and the sprite tint grows
 * brighter with speed. Each collision start plays a sound.
 */
using System;
using Duality;
using Duality.Editor;
using Duality.Components.Physics;
using Duality.Components.Renderers;
using SnowyPeak.Duality.Plugin.Frozen.Core;
using SnowyPeak.Duality.Plugin.Frozen.FX.Components;

namespace Duality_
{
	[Serializable][RequiredComponent(typeof(Lightning))][RequiredComponent(typeof(RigidBody))][RequiredComponent(typeof(SpriteRenderer))]
	public class ProximityManager : Component, ICmpUpdatable, ICmpCollisionListener
	{
		/// <summary>
		/// Cached references are not saved and are filled in by OnUpdate.
		/// </summary>
		[NonSerialized]
		GameObject _attractor;
		[NonSerialized]
		GameObject _repulsor;
		[NonSerialized]
		Lightning _lightning;
		[NonSerialized]
		RigidBody _body;
		[NonSerialized]
		SpriteRenderer _sprite;
		float _affectingDistance;
		float _multiplier;

		public float AffectingDistance { get { return _affectingDistance; } set { _affectingDistance = value; } }
		[EditorHintDecimalPlaces(6)]
		public float StrengthMultiplier { get { return _multiplier; } set { _multiplier = value; } }

		void ICmpUpdatable.OnUpdate()
		{

			// Time.TimeMult is 1.0 at 60 frames per second, so this gives seconds per frame: 1 *
			// Time.MsPFMult / 1000 ≈ 0.0167.
			float timeMult = Time.TimeMult * Time.MsPFMult / 1000f;
			// While a lookup fails it is retried every frame.
			if (_attractor == null)
				_attractor = this.GameObj.ParentScene.FindGameObject("Attractor", true);
			if (_repulsor == null)
				_repulsor = this.GameObj.ParentScene.FindGameObject("Repulsor", true);
			if (_lightning == null)
				_lightning = this.GameObj.GetComponent<Lightning>();
			if (_body == null)
				_body = this.GameObj.GetComponent<RigidBody>();
			if (_sprite == null)
				_sprite = this.GameObj.GetComponent<SpriteRenderer>();
			if (_attractor != null && _repulsor != null)
			{
				// Points from the attractor to this object, so its length is their distance.
				Vector2 toAttractor = this.GameObj.Transform.Pos.Xy - _attractor.Transform.Pos.Xy;
				Vector2 toRepulsor = this.GameObj.Transform.Pos.Xy - _repulsor.Transform.Pos.Xy;
				float minDistance = MathF.Min(toAttractor.Length, toRepulsor.Length);
				if (minDistance < _affectingDistance)
				{
					// Linear falloff: distance 25 with AffectingDistance 100 gives 0.75, and
					// reaching the edge gives 0.
					float falloff = 1 - (minDistance / _affectingDistance);
					// On a tie the repulsor is used.
					if (toAttractor.Length < toRepulsor.Length)
					{
						SetTarget(_attractor);
						// The vector is not normalized, so the push scales with distance times
						// falloff.
						_body.LinearVelocity -= toAttractor * falloff * timeMult * _multiplier;
					}
					else
					{
						SetTarget(_repulsor);
						_body.LinearVelocity += toRepulsor * falloff * timeMult * _multiplier;
					}
					// Thickness is 5 at contact and shrinks to 0 at the edge.
					_lightning.Thickness = 5f * falloff;
					_lightning.Active = true;
				}
				else
				{
					_lightning.Active = false;
				}
			}

			// The cap applies even when neither named object was found.
			if (_body.LinearVelocity.Length > 20f)
			{
				_body.LinearVelocity = _body.LinearVelocity.Normalized * 20f;
			}

			// Scales yellow by speed over 20, so it is dark at rest and full at the cap; alpha is
			// forced to 255.
			var c = Colors.Yellow.ToVector4() * _body.LinearVelocity.Length / 20f;
			c.W = 255;
			_sprite.ColorTint = Colors.FromBase255Vector4(c);
		}

		private void SetTarget(GameObject target)
		{
			// The target needs a SpriteRenderer, since its tint becomes the bolt color.
			_lightning.FXTarget = target.GetComponent<FXArea>();
			_lightning.Color = target.GetComponent<SpriteRenderer>().ColorTint;
		}

		
		void ICmpCollisionListener.OnCollisionBegin(Component sender, CollisionEventArgs args)
		{
			DualityApp.Sound.PlaySound(GameRes.Data.PongBlipF4_Sound);
		}

		void ICmpCollisionListener.OnCollisionEnd(Component sender, CollisionEventArgs args) { }
		void ICmpCollisionListener.OnCollisionSolve(Component sender, CollisionEventArgs args) { }
	}
}
