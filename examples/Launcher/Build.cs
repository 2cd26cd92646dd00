using System;
using System.Linq;
using Duality;
using Duality.Drawing;
using Duality.Resources;

namespace Launcher
{
	/// <summary>
	/// Helpers that build objects in code, as the editor's scene files would.
	/// </summary>
	internal static class Build
	{
		internal const VisibilityFlag OVERLAY = VisibilityFlag.Group1 | VisibilityFlag.ScreenOverlay;

		/// <summary>
		/// An object at a position relative to its parent, or a root object of the scene.
		/// </summary>
		internal static GameObject Object(string name, object parent, float x, float y, float z = 0, bool active = true)
		{
			var obj = new GameObject(name);
			if (parent is GameObject parentObject) obj.Parent = parentObject;
			else ((Scene)parent).AddObject(obj);
			obj.Transform.RelativePos = new Vector3(x, y, z);
			obj.Active = active;
			return obj;
		}

		internal static T With<T>(this GameObject obj, Action<T> setup = null) where T : Component
		{
			T component = obj.AddComponent<T>();
			setup?.Invoke(component);
			return component;
		}

		/// <summary>
		/// Blank placeholder art: a transparent image cut into square frames of the given size.
		/// </summary>
		internal static Pixmap BlankAtlas(int width, int height, int frameSize)
		{
			return new Pixmap(new PixelData(width, height, new ColorRgba[width * height]))
			{
				Atlas = Enumerable.Range(0, (width / frameSize) * (height / frameSize))
					.Select(i => new Rect(i % (width / frameSize) * frameSize, i / (width / frameSize) * frameSize, frameSize, frameSize))
					.ToList()
			};
		}

		internal static T Register<T>(string path, T resource) where T : Resource
		{
			ContentProvider.AddContent(path, resource);
			return resource;
		}
	}
}
