/*
 * Switches menus by deactivating every menu object in the scene, then reactivating this one.
 */
using Duality;

namespace BrokenGalaxy.Components
{
	public class MenuComponent : Component
	{
		public void Activate()
		{
			foreach(MenuComponent mc in GameObj.ParentScene.FindComponents<MenuComponent>())
				mc.GameObj.Active = false;
			GameObj.Active = true;
		}
	}
}
