/*
 * Preloads the whole listed data set in one call. Data.LoadAll first delegates to
 * Data.Prefabs.LoadAll for the subfolder prefabs. It then calls MakeAvailable on every root-level
 * property declared in the other part of Data, in the same case-insensitive alphabetical order as
 * they are declared. Calling it at startup makes every listed resource available at that point
 * rather than leaving each one until something reads it.
 */
using Duality;
using Duality.Resources;

namespace GameRes
{
	public static partial class Data
	{
		/// <summary>
		/// Takes no arguments and returns nothing, and it acts only through MakeAvailable on each
		/// reference. The ninety root calls match the ninety root properties one for one, so a
		/// resource missing from this list is simply not preloaded.
		/// </summary>
		public static void LoadAll()
		{
			// Prefabs come first, but no line here passes a result to another. Each call fetches
			// and prepares a single reference on its own.
			Data.Prefabs.LoadAll();
			// The remaining calls follow the declaration order in Data.Gen.cs. Putting a new entry
			// at the same position in both lists makes it easy to check that nothing was skipped.
			Data._Scene.MakeAvailable();
			Data._50px_MM_SmallKey_Material.MakeAvailable();
			Data._50px_MM_SmallKey_Pixmap.MakeAvailable();
			Data._50px_MM_SmallKey_Texture.MakeAvailable();
			Data._80223436_Material.MakeAvailable();
			Data._80223436_Pixmap.MakeAvailable();
			Data._80223436_Texture.MakeAvailable();
			Data.airblock_Material.MakeAvailable();
			Data.airblock_Pixmap.MakeAvailable();
			Data.airblock_Texture.MakeAvailable();
			Data.AntiCamera_Prefab.MakeAvailable();
			Data.background_Material.MakeAvailable();
			Data.background_Pixmap.MakeAvailable();
			Data.background_Texture.MakeAvailable();
			Data.block_Material.MakeAvailable();
			Data.block_Pixmap.MakeAvailable();
			Data.block_Texture.MakeAvailable();
			Data.BombBlock_Prefab.MakeAvailable();
			Data.CoolScene_Scene.MakeAvailable();
			Data.defaultblock_Material.MakeAvailable();
			Data.defaultblock_Pixmap.MakeAvailable();
			Data.defaultblock_Texture.MakeAvailable();
			Data.fallingbombblock_Material.MakeAvailable();
			Data.fallingbombblock_Pixmap.MakeAvailable();
			Data.fallingbombblock_Texture.MakeAvailable();
			Data.FloorBlock_Prefab.MakeAvailable();
			Data.gravityblock_Pixmap.MakeAvailable();
			Data.horizontaldefaultblock__2__Pixmap.MakeAvailable();
			Data.horizontaldefaultblock_Material.MakeAvailable();
			Data.horizontaldefaultblock_Pixmap.MakeAvailable();
			Data.horizontaldefaultblock_Texture.MakeAvailable();
			Data.horizontaltopdefaultblock__2__Pixmap.MakeAvailable();
			Data.horizontaltopdefaultblock_Material.MakeAvailable();
			Data.horizontaltopdefaultblock_Pixmap.MakeAvailable();
			Data.horizontaltopdefaultblock_Texture.MakeAvailable();
			Data.invertedtopdefaultblock__2__Pixmap.MakeAvailable();
			Data.invertedtopdefaultblock_Material.MakeAvailable();
			Data.invertedtopdefaultblock_Pixmap.MakeAvailable();
			Data.invertedtopdefaultblock_Texture.MakeAvailable();
			Data.invertedtophorizontalblock_Material.MakeAvailable();
			Data.invertedtophorizontalblock_Pixmap.MakeAvailable();
			Data.invertedtophorizontalblock_Texture.MakeAvailable();
			Data.keydoor_Material.MakeAvailable();
			Data.keydoor_Pixmap.MakeAvailable();
			Data.keydoor_Texture.MakeAvailable();
			Data.lazerbeam_Material.MakeAvailable();
			Data.lazerbeam_Pixmap.MakeAvailable();
			Data.lazerbeam_Texture.MakeAvailable();
			Data.lefttopdefaultblock_Material.MakeAvailable();
			Data.lefttopdefaultblock_Pixmap.MakeAvailable();
			Data.lefttopdefaultblock_Texture.MakeAvailable();
			Data.lefttopverticalblock_Material.MakeAvailable();
			Data.lefttopverticalblock_Pixmap.MakeAvailable();
			Data.lefttopverticalblock_Texture.MakeAvailable();
			// Scene resources are preloaded like any other resource. Making Level_Scene available
			// does not make it the current scene.
			Data.Level_Scene.MakeAvailable();
			Data.lightblock_Pixmap.MakeAvailable();
			Data.mario_Material.MakeAvailable();
			Data.mario_Pixmap.MakeAvailable();
			Data.mario_Texture.MakeAvailable();
			Data.Player_Prefab.MakeAvailable();
			Data.poison_gas_Material.MakeAvailable();
			Data.poison_gas_Pixmap.MakeAvailable();
			Data.poison_gas_Texture.MakeAvailable();
			Data.poisonblock_Material.MakeAvailable();
			Data.poisonblock_Pixmap.MakeAvailable();
			Data.poisonblock_Texture.MakeAvailable();
			Data.PoisonGas_Prefab.MakeAvailable();
			Data.PongBlipF4_Sound.MakeAvailable();
			Data.righttopdefaultblock_Material.MakeAvailable();
			Data.righttopdefaultblock_Pixmap.MakeAvailable();
			Data.righttopdefaultblock_Texture.MakeAvailable();
			Data.righttopvertical_Material.MakeAvailable();
			Data.righttopvertical_Pixmap.MakeAvailable();
			Data.righttopvertical_Texture.MakeAvailable();
			Data.robotmoves_Material.MakeAvailable();
			Data.robotmoves_Pixmap.MakeAvailable();
			Data.robotmoves_Texture.MakeAvailable();
			Data.robotmoves_transparent_Material.MakeAvailable();
			Data.robotmoves_transparent_Texture.MakeAvailable();
			Data.targetcursor_Material.MakeAvailable();
			Data.targetcursor_Pixmap.MakeAvailable();
			Data.targetcursor_Texture.MakeAvailable();
			Data.topdefaultblock_Material.MakeAvailable();
			Data.topdefaultblock_Pixmap.MakeAvailable();
			Data.topdefaultblock_Texture.MakeAvailable();
			Data.verticaldefaultblock__2__Pixmap.MakeAvailable();
			Data.verticaldefaultblock_Material.MakeAvailable();
			Data.verticaldefaultblock_Pixmap.MakeAvailable();
			Data.verticaldefaultblock_Texture.MakeAvailable();
			// This is the last root entry. The properties in Data.Prefabs are already covered by
			// the call at the top, so they need not be listed again here.
			Data.WallBlock_Prefab.MakeAvailable();
		}
	}
}
