/*
 * Exposes each resource file under the Data folder as a static read-only property of the partial
 * class Data, so game code can reach a scene, material, pixmap, texture, prefab or sound by name
 * instead of by path string. Every getter works the same way: it passes a fixed relative path to
 * ContentProvider.RequestContent, with the resource type as the generic argument, and returns the
 * resulting ContentRef. This part keeps no fields, so each read of a property makes a new request.
 * Data.LoadAll, in another part of the class, walks these same properties in the same order to
 * make every resource available up front.
 */
using Duality;
using Duality.Resources;

namespace GameRes
{
	public static partial class Data
	{
		/// <summary>
		/// The property name is the file name with the type appended. This file's name starts with
		/// a dot, as in ".Scene.res", so nothing comes before the type part; the dot becomes a
		/// leading underscore and the name is _Scene. Renaming the file on disk without changing
		/// this path string still compiles, and the mismatch shows only when the getter is used.
		/// </summary>
		public static ContentRef<Scene> _Scene { get { return ContentProvider.RequestContent<Scene>(@"Data\.Scene.res"); } }
		/// <summary>
		/// Identifiers cannot start with a digit or contain a hyphen, so "50px-MM_SmallKey" becomes
		/// _50px_MM_SmallKey: an underscore is put in front and the hyphen turns into an
		/// underscore. The three properties from here share this stem and differ only in the type
		/// argument and in the .Material, .Pixmap or .Texture part of the path.
		/// </summary>
		public static ContentRef<Material> _50px_MM_SmallKey_Material { get { return ContentProvider.RequestContent<Material>(@"Data\50px-MM_SmallKey.Material.res"); } }
		public static ContentRef<Pixmap> _50px_MM_SmallKey_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\50px-MM_SmallKey.Pixmap.res"); } }
		public static ContentRef<Texture> _50px_MM_SmallKey_Texture { get { return ContentProvider.RequestContent<Texture>(@"Data\50px-MM_SmallKey.Texture.res"); } }
		/// <summary>
		/// A stem made only of digits gets the same leading underscore, but the path keeps the bare
		/// digits. Searching the Data folder for the identifier will therefore not find the file
		/// unless the underscore is dropped.
		/// </summary>
		public static ContentRef<Material> _80223436_Material { get { return ContentProvider.RequestContent<Material>(@"Data\80223436.Material.res"); } }
		public static ContentRef<Pixmap> _80223436_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\80223436.Pixmap.res"); } }
		public static ContentRef<Texture> _80223436_Texture { get { return ContentProvider.RequestContent<Texture>(@"Data\80223436.Texture.res"); } }
		/// <summary>
		/// Most stems come as a Material, Pixmap and Texture triplet, in that order. The
		/// ContentRef's type comes from the generic argument alone, so it has to agree with the
		/// type part of the path by hand.
		/// </summary>
		public static ContentRef<Material> airblock_Material { get { return ContentProvider.RequestContent<Material>(@"Data\airblock.Material.res"); } }
		public static ContentRef<Pixmap> airblock_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\airblock.Pixmap.res"); } }
		public static ContentRef<Texture> airblock_Texture { get { return ContentProvider.RequestContent<Texture>(@"Data\airblock.Texture.res"); } }
		/// <summary>
		/// Prefabs stored directly in Data are declared here alongside the images, while those in
		/// the Data\Prefabs subfolder live in the nested Prefabs class. The folder decides where a
		/// property goes, not the resource type.
		/// </summary>
		public static ContentRef<Prefab> AntiCamera_Prefab { get { return ContentProvider.RequestContent<Prefab>(@"Data\AntiCamera.Prefab.res"); } }
		public static ContentRef<Material> background_Material { get { return ContentProvider.RequestContent<Material>(@"Data\background.Material.res"); } }
		public static ContentRef<Pixmap> background_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\background.Pixmap.res"); } }
		public static ContentRef<Texture> background_Texture { get { return ContentProvider.RequestContent<Texture>(@"Data\background.Texture.res"); } }
		public static ContentRef<Material> block_Material { get { return ContentProvider.RequestContent<Material>(@"Data\block.Material.res"); } }
		public static ContentRef<Pixmap> block_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\block.Pixmap.res"); } }
		public static ContentRef<Texture> block_Texture { get { return ContentProvider.RequestContent<Texture>(@"Data\block.Texture.res"); } }
		public static ContentRef<Prefab> BombBlock_Prefab { get { return ContentProvider.RequestContent<Prefab>(@"Data\BombBlock.Prefab.res"); } }
		/// <summary>
		/// The list is sorted by file name with case ignored, which is why CoolScene_Scene falls
		/// between BombBlock_Prefab and defaultblock_Material, and AntiCamera_Prefab follows
		/// airblock_Texture.
		/// </summary>
		public static ContentRef<Scene> CoolScene_Scene { get { return ContentProvider.RequestContent<Scene>(@"Data\CoolScene.Scene.res"); } }
		public static ContentRef<Material> defaultblock_Material { get { return ContentProvider.RequestContent<Material>(@"Data\defaultblock.Material.res"); } }
		public static ContentRef<Pixmap> defaultblock_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\defaultblock.Pixmap.res"); } }
		public static ContentRef<Texture> defaultblock_Texture { get { return ContentProvider.RequestContent<Texture>(@"Data\defaultblock.Texture.res"); } }
		public static ContentRef<Material> fallingbombblock_Material { get { return ContentProvider.RequestContent<Material>(@"Data\fallingbombblock.Material.res"); } }
		public static ContentRef<Pixmap> fallingbombblock_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\fallingbombblock.Pixmap.res"); } }
		public static ContentRef<Texture> fallingbombblock_Texture { get { return ContentProvider.RequestContent<Texture>(@"Data\fallingbombblock.Texture.res"); } }
		public static ContentRef<Prefab> FloorBlock_Prefab { get { return ContentProvider.RequestContent<Prefab>(@"Data\FloorBlock.Prefab.res"); } }
		/// <summary>
		/// Not every stem has all three types. gravityblock has only a Pixmap here, as does
		/// lightblock further down, so code must not assume a matching Material or Texture property
		/// exists for a given Pixmap.
		/// </summary>
		public static ContentRef<Pixmap> gravityblock_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\gravityblock.Pixmap.res"); } }
		/// <summary>
		/// For "horizontaldefaultblock (2)" the space, "(" and ")" each become an underscore,
		/// giving horizontaldefaultblock__2_. The separator before the type adds one more, so the
		/// name ends in __2__Pixmap. The path keeps the space and parentheses as written.
		/// </summary>
		public static ContentRef<Pixmap> horizontaldefaultblock__2__Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\horizontaldefaultblock (2).Pixmap.res"); } }
		public static ContentRef<Material> horizontaldefaultblock_Material { get { return ContentProvider.RequestContent<Material>(@"Data\horizontaldefaultblock.Material.res"); } }
		public static ContentRef<Pixmap> horizontaldefaultblock_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\horizontaldefaultblock.Pixmap.res"); } }
		public static ContentRef<Texture> horizontaldefaultblock_Texture { get { return ContentProvider.RequestContent<Texture>(@"Data\horizontaldefaultblock.Texture.res"); } }
		public static ContentRef<Pixmap> horizontaltopdefaultblock__2__Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\horizontaltopdefaultblock (2).Pixmap.res"); } }
		public static ContentRef<Material> horizontaltopdefaultblock_Material { get { return ContentProvider.RequestContent<Material>(@"Data\horizontaltopdefaultblock.Material.res"); } }
		public static ContentRef<Pixmap> horizontaltopdefaultblock_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\horizontaltopdefaultblock.Pixmap.res"); } }
		public static ContentRef<Texture> horizontaltopdefaultblock_Texture { get { return ContentProvider.RequestContent<Texture>(@"Data\horizontaltopdefaultblock.Texture.res"); } }
		public static ContentRef<Pixmap> invertedtopdefaultblock__2__Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\invertedtopdefaultblock (2).Pixmap.res"); } }
		public static ContentRef<Material> invertedtopdefaultblock_Material { get { return ContentProvider.RequestContent<Material>(@"Data\invertedtopdefaultblock.Material.res"); } }
		public static ContentRef<Pixmap> invertedtopdefaultblock_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\invertedtopdefaultblock.Pixmap.res"); } }
		public static ContentRef<Texture> invertedtopdefaultblock_Texture { get { return ContentProvider.RequestContent<Texture>(@"Data\invertedtopdefaultblock.Texture.res"); } }
		public static ContentRef<Material> invertedtophorizontalblock_Material { get { return ContentProvider.RequestContent<Material>(@"Data\invertedtophorizontalblock.Material.res"); } }
		public static ContentRef<Pixmap> invertedtophorizontalblock_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\invertedtophorizontalblock.Pixmap.res"); } }
		public static ContentRef<Texture> invertedtophorizontalblock_Texture { get { return ContentProvider.RequestContent<Texture>(@"Data\invertedtophorizontalblock.Texture.res"); } }
		public static ContentRef<Material> keydoor_Material { get { return ContentProvider.RequestContent<Material>(@"Data\keydoor.Material.res"); } }
		public static ContentRef<Pixmap> keydoor_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\keydoor.Pixmap.res"); } }
		public static ContentRef<Texture> keydoor_Texture { get { return ContentProvider.RequestContent<Texture>(@"Data\keydoor.Texture.res"); } }
		public static ContentRef<Material> lazerbeam_Material { get { return ContentProvider.RequestContent<Material>(@"Data\lazerbeam.Material.res"); } }
		public static ContentRef<Pixmap> lazerbeam_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\lazerbeam.Pixmap.res"); } }
		public static ContentRef<Texture> lazerbeam_Texture { get { return ContentProvider.RequestContent<Texture>(@"Data\lazerbeam.Texture.res"); } }
		public static ContentRef<Material> lefttopdefaultblock_Material { get { return ContentProvider.RequestContent<Material>(@"Data\lefttopdefaultblock.Material.res"); } }
		public static ContentRef<Pixmap> lefttopdefaultblock_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\lefttopdefaultblock.Pixmap.res"); } }
		public static ContentRef<Texture> lefttopdefaultblock_Texture { get { return ContentProvider.RequestContent<Texture>(@"Data\lefttopdefaultblock.Texture.res"); } }
		public static ContentRef<Material> lefttopverticalblock_Material { get { return ContentProvider.RequestContent<Material>(@"Data\lefttopverticalblock.Material.res"); } }
		public static ContentRef<Pixmap> lefttopverticalblock_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\lefttopverticalblock.Pixmap.res"); } }
		public static ContentRef<Texture> lefttopverticalblock_Texture { get { return ContentProvider.RequestContent<Texture>(@"Data\lefttopverticalblock.Texture.res"); } }
		/// <summary>
		/// Three Scene resources are exposed in this list: _Scene, CoolScene_Scene and Level_Scene.
		/// The getter only returns a reference and does not switch the active scene.
		/// </summary>
		public static ContentRef<Scene> Level_Scene { get { return ContentProvider.RequestContent<Scene>(@"Data\Level.Scene.res"); } }
		public static ContentRef<Pixmap> lightblock_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\lightblock.Pixmap.res"); } }
		public static ContentRef<Material> mario_Material { get { return ContentProvider.RequestContent<Material>(@"Data\mario.Material.res"); } }
		public static ContentRef<Pixmap> mario_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\mario.Pixmap.res"); } }
		public static ContentRef<Texture> mario_Texture { get { return ContentProvider.RequestContent<Texture>(@"Data\mario.Texture.res"); } }
		public static ContentRef<Prefab> Player_Prefab { get { return ContentProvider.RequestContent<Prefab>(@"Data\Player.Prefab.res"); } }
		/// <summary>
		/// The file name "poison gas" contains a space, which becomes an underscore in the
		/// identifier. The path string keeps the space, and because the string is verbatim its
		/// backslash is taken literally.
		/// </summary>
		public static ContentRef<Material> poison_gas_Material { get { return ContentProvider.RequestContent<Material>(@"Data\poison gas.Material.res"); } }
		public static ContentRef<Pixmap> poison_gas_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\poison gas.Pixmap.res"); } }
		public static ContentRef<Texture> poison_gas_Texture { get { return ContentProvider.RequestContent<Texture>(@"Data\poison gas.Texture.res"); } }
		public static ContentRef<Material> poisonblock_Material { get { return ContentProvider.RequestContent<Material>(@"Data\poisonblock.Material.res"); } }
		public static ContentRef<Pixmap> poisonblock_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\poisonblock.Pixmap.res"); } }
		public static ContentRef<Texture> poisonblock_Texture { get { return ContentProvider.RequestContent<Texture>(@"Data\poisonblock.Texture.res"); } }
		/// <summary>
		/// PoisonGas_Prefab and the poison_gas properties above refer to different files. The
		/// prefab stem has no space and uses capitals, so only case and spacing in the name tell
		/// them apart.
		/// </summary>
		public static ContentRef<Prefab> PoisonGas_Prefab { get { return ContentProvider.RequestContent<Prefab>(@"Data\PoisonGas.Prefab.res"); } }
		/// <summary>
		/// PongBlipF4_Sound is the only Sound resource in this list.
		/// </summary>
		public static ContentRef<Sound> PongBlipF4_Sound { get { return ContentProvider.RequestContent<Sound>(@"Data\PongBlipF4.Sound.res"); } }
		public static ContentRef<Material> righttopdefaultblock_Material { get { return ContentProvider.RequestContent<Material>(@"Data\righttopdefaultblock.Material.res"); } }
		public static ContentRef<Pixmap> righttopdefaultblock_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\righttopdefaultblock.Pixmap.res"); } }
		public static ContentRef<Texture> righttopdefaultblock_Texture { get { return ContentProvider.RequestContent<Texture>(@"Data\righttopdefaultblock.Texture.res"); } }
		public static ContentRef<Material> righttopvertical_Material { get { return ContentProvider.RequestContent<Material>(@"Data\righttopvertical.Material.res"); } }
		public static ContentRef<Pixmap> righttopvertical_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\righttopvertical.Pixmap.res"); } }
		public static ContentRef<Texture> righttopvertical_Texture { get { return ContentProvider.RequestContent<Texture>(@"Data\righttopvertical.Texture.res"); } }
		public static ContentRef<Material> robotmoves_Material { get { return ContentProvider.RequestContent<Material>(@"Data\robotmoves.Material.res"); } }
		public static ContentRef<Pixmap> robotmoves_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\robotmoves.Pixmap.res"); } }
		public static ContentRef<Texture> robotmoves_Texture { get { return ContentProvider.RequestContent<Texture>(@"Data\robotmoves.Texture.res"); } }
		/// <summary>
		/// Here the file stem itself contains a dot, "robotmoves.transparent", and that dot becomes
		/// an underscore. Only the last dotted part before .res names the type.
		/// </summary>
		public static ContentRef<Material> robotmoves_transparent_Material { get { return ContentProvider.RequestContent<Material>(@"Data\robotmoves.transparent.Material.res"); } }
		/// <summary>
		/// This stem has a Material and a Texture but no Pixmap property, unlike plain robotmoves
		/// above, which has all three.
		/// </summary>
		public static ContentRef<Texture> robotmoves_transparent_Texture { get { return ContentProvider.RequestContent<Texture>(@"Data\robotmoves.transparent.Texture.res"); } }
		public static ContentRef<Material> targetcursor_Material { get { return ContentProvider.RequestContent<Material>(@"Data\targetcursor.Material.res"); } }
		public static ContentRef<Pixmap> targetcursor_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\targetcursor.Pixmap.res"); } }
		public static ContentRef<Texture> targetcursor_Texture { get { return ContentProvider.RequestContent<Texture>(@"Data\targetcursor.Texture.res"); } }
		public static ContentRef<Material> topdefaultblock_Material { get { return ContentProvider.RequestContent<Material>(@"Data\topdefaultblock.Material.res"); } }
		public static ContentRef<Pixmap> topdefaultblock_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\topdefaultblock.Pixmap.res"); } }
		public static ContentRef<Texture> topdefaultblock_Texture { get { return ContentProvider.RequestContent<Texture>(@"Data\topdefaultblock.Texture.res"); } }
		public static ContentRef<Pixmap> verticaldefaultblock__2__Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\verticaldefaultblock (2).Pixmap.res"); } }
		public static ContentRef<Material> verticaldefaultblock_Material { get { return ContentProvider.RequestContent<Material>(@"Data\verticaldefaultblock.Material.res"); } }
		public static ContentRef<Pixmap> verticaldefaultblock_Pixmap { get { return ContentProvider.RequestContent<Pixmap>(@"Data\verticaldefaultblock.Pixmap.res"); } }
		public static ContentRef<Texture> verticaldefaultblock_Texture { get { return ContentProvider.RequestContent<Texture>(@"Data\verticaldefaultblock.Texture.res"); } }
		/// <summary>
		/// Any resource added to this list also needs a matching MakeAvailable call in
		/// Data.LoadAll. Without one, it is left out of the preload even though its getter works.
		/// </summary>
		public static ContentRef<Prefab> WallBlock_Prefab { get { return ContentProvider.RequestContent<Prefab>(@"Data\WallBlock.Prefab.res"); } }
	}
}
