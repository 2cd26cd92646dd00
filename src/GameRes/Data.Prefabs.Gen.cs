/*
 * Gives the prefabs kept in the Data\Prefabs subfolder their own nested static class,
 * Data.Prefabs. Each prefab has a getter that requests the ContentRef for its path, and LoadAll
 * makes all of them available in declaration order. The nested class is partial like its parent,
 * and Data.LoadAll calls Prefabs.LoadAll before it preloads the root resources.
 */
using Duality;
using Duality.Resources;

namespace GameRes
{
	public static partial class Data
	{
		public static partial class Prefabs
		{
			/// <summary>
			/// Paths here include the Prefabs subfolder, but the property names leave it out
			/// because the nesting, as in Data.Prefabs.Block_Prefab, already shows where the file
			/// lives.
			/// </summary>
			public static ContentRef<Prefab> Block_Prefab { get { return ContentProvider.RequestContent<Prefab>(@"Data\Prefabs\Block.Prefab.res"); } }
			public static ContentRef<Prefab> HealthPack_Prefab { get { return ContentProvider.RequestContent<Prefab>(@"Data\Prefabs\HealthPack.Prefab.res"); } }
			public static ContentRef<Prefab> HorizontalBlock_Prefab { get { return ContentProvider.RequestContent<Prefab>(@"Data\Prefabs\HorizontalBlock.Prefab.res"); } }
			public static ContentRef<Prefab> InvertedTopBlock_Prefab { get { return ContentProvider.RequestContent<Prefab>(@"Data\Prefabs\InvertedTopBlock.Prefab.res"); } }
			public static ContentRef<Prefab> InvertedTopHorizontalBlock_Prefab { get { return ContentProvider.RequestContent<Prefab>(@"Data\Prefabs\InvertedTopHorizontalBlock.Prefab.res"); } }
			/// <summary>
			/// Key_Prefab and KeyDoor_Prefab are separate files. The root class also has
			/// keydoor_Material, keydoor_Pixmap and keydoor_Texture, which are images and
			/// materials, not prefabs.
			/// </summary>
			public static ContentRef<Prefab> Key_Prefab { get { return ContentProvider.RequestContent<Prefab>(@"Data\Prefabs\Key.Prefab.res"); } }
			public static ContentRef<Prefab> KeyDoor_Prefab { get { return ContentProvider.RequestContent<Prefab>(@"Data\Prefabs\KeyDoor.Prefab.res"); } }
			public static ContentRef<Prefab> LazerBeam_Prefab { get { return ContentProvider.RequestContent<Prefab>(@"Data\Prefabs\LazerBeam.Prefab.res"); } }
			public static ContentRef<Prefab> LeftTopBlock_Prefab { get { return ContentProvider.RequestContent<Prefab>(@"Data\Prefabs\LeftTopBlock.Prefab.res"); } }
			public static ContentRef<Prefab> LeftTopVerticalBlock_Prefab { get { return ContentProvider.RequestContent<Prefab>(@"Data\Prefabs\LeftTopVerticalBlock.Prefab.res"); } }
			public static ContentRef<Prefab> PoisonBlock_Prefab { get { return ContentProvider.RequestContent<Prefab>(@"Data\Prefabs\PoisonBlock.Prefab.res"); } }
			public static ContentRef<Prefab> RightTopBlock_Prefab { get { return ContentProvider.RequestContent<Prefab>(@"Data\Prefabs\RightTopBlock.Prefab.res"); } }
			public static ContentRef<Prefab> RightTopVerticalBlock_Prefab { get { return ContentProvider.RequestContent<Prefab>(@"Data\Prefabs\RightTopVerticalBlock.Prefab.res"); } }
			public static ContentRef<Prefab> TopBlock_Prefab { get { return ContentProvider.RequestContent<Prefab>(@"Data\Prefabs\TopBlock.Prefab.res"); } }
			public static ContentRef<Prefab> TopHorizontalBlock_Prefab { get { return ContentProvider.RequestContent<Prefab>(@"Data\Prefabs\TopHorizontalBlock.Prefab.res"); } }
			public static ContentRef<Prefab> VerticalBlock_Prefab { get { return ContentProvider.RequestContent<Prefab>(@"Data\Prefabs\VerticalBlock.Prefab.res"); } }
			public static ContentRef<Prefab> WinBlock_Prefab { get { return ContentProvider.RequestContent<Prefab>(@"Data\Prefabs\WinBlock.Prefab.res"); } }

			/// <summary>
			/// Calls MakeAvailable on each of the seventeen prefab properties above, one line each
			/// and in declaration order. A prefab added above needs its own line here, because
			/// nothing enumerates the properties automatically.
			/// </summary>
			public static void LoadAll()
			{
				// Each call goes through the getter, so a fresh ContentRef is requested for the
				// path and then asked to make its resource available.
				Data.Prefabs.Block_Prefab.MakeAvailable();
				Data.Prefabs.HealthPack_Prefab.MakeAvailable();
				Data.Prefabs.HorizontalBlock_Prefab.MakeAvailable();
				Data.Prefabs.InvertedTopBlock_Prefab.MakeAvailable();
				Data.Prefabs.InvertedTopHorizontalBlock_Prefab.MakeAvailable();
				Data.Prefabs.Key_Prefab.MakeAvailable();
				Data.Prefabs.KeyDoor_Prefab.MakeAvailable();
				Data.Prefabs.LazerBeam_Prefab.MakeAvailable();
				Data.Prefabs.LeftTopBlock_Prefab.MakeAvailable();
				Data.Prefabs.LeftTopVerticalBlock_Prefab.MakeAvailable();
				Data.Prefabs.PoisonBlock_Prefab.MakeAvailable();
				Data.Prefabs.RightTopBlock_Prefab.MakeAvailable();
				Data.Prefabs.RightTopVerticalBlock_Prefab.MakeAvailable();
				Data.Prefabs.TopBlock_Prefab.MakeAvailable();
				Data.Prefabs.TopHorizontalBlock_Prefab.MakeAvailable();
				Data.Prefabs.VerticalBlock_Prefab.MakeAvailable();
				Data.Prefabs.WinBlock_Prefab.MakeAvailable();
			}
		}
	}
}
