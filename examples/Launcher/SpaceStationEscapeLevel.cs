/*
 * Registers the bomb block and poison gas prefabs and the level scene, then fills the level with
 * two cameras and five bodies. Prefab templates and level bodies come from the same Template,
 * which gives each a sprite, a circle body and the game component. Body then places the object and
 * adds it as a root of the level.
 */
using Duality;
using Duality.Components;
using Duality.Components.Physics;
using Duality.Components.Renderers;
using Duality.Resources;
using Space_Station_Escape;
using static Launcher.Build;

namespace Launcher
{
	/// <summary>
	/// The platformer's level: the player, the rogue, the key with its door, a health pack, a
	/// camera following each of the two, and the rogue's bomb block and poison gas prefabs.
	/// </summary>
	public static class SpaceStationEscapeLevel
	{
		public static Scene Build()
		{
			Register(@"Data\BombBlock.Prefab.res", new Prefab(Template<BombBlock>("BombBlock", 24, BodyType.Static, false)));
			Register(@"Data\PoisonGas.Prefab.res", new Prefab(Template<PoisonGas>("PoisonGas", 64, BodyType.Static, false)));
			Scene level = Register(@"Data\Level.Scene.res", new Scene());

			// Both cameras sit at z -700, and each object gets its Camera after its own camera
			// component.
			Object("Camera", level, 0, 0, -700).With<FocusCamera>().GameObj.With<Camera>();
			Object("RogueCamera", level, 0, 0, -700).With<AntiCamera>().GameObj.With<Camera>();
			Body<Player>(level, "Player", -300, 0, 16, BodyType.Dynamic, false);
			Body<RougeAI>(level, "Rogue", 300, 0, 16, BodyType.Dynamic, false);
			// The key and the health pack are sensors, while the door is solid.
			Body<DoorKey>(level, "Key", -200, 0, 16, BodyType.Static, true);
			Body<KeyDoor>(level, "Door", -100, 0, 24, BodyType.Static, false);
			Body<HealthPack>(level, "HealthPack", -300, -150, 16, BodyType.Static, true);
			return level;
		}

		private static void Body<T>(Scene level, string name, float x, float y, float radius, BodyType type, bool sensor) where T : Component
		{
			GameObject obj = Template<T>(name, radius, type, sensor);
			obj.Transform.Pos = new Vector3(x, y, 0);
			level.AddObject(obj);
		}

		private static GameObject Template<T>(string name, float radius, BodyType type, bool sensor) where T : Component
		{
			var obj = new GameObject(name);
			// The sprite is a square twice the radius on a side, so radius 16 gives 32 by 32,
			// centered on the object.
			obj.With<SpriteRenderer>(s => s.Rect = Rect.Align(Alignment.Center, 0, 0, radius * 2, radius * 2));
			obj.With<RigidBody>(b =>
			{
				b.BodyType = type;
				b.AddShape(new CircleShapeInfo(radius, Vector2.Zero) { IsSensor = sensor });
			});
			obj.With<T>();
			return obj;
		}
	}
}
