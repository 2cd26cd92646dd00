// Stand-in for the engine's content: resources registered under paths, references that resolve
// them lazily, scenes with the switch between them, prefabs, and the plain drawing resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Duality.Components;
using Duality.Drawing;

namespace Duality
{
	public abstract class Resource
	{
		public string Path { get; internal set; }

		/// <summary>
		/// The file name without its extensions: "Data\Ball.Prefab.res" is named "Ball".
		/// </summary>
		public string Name
		{
			get { return ContentProvider.GetName(Path); }
		}

		public override string ToString()
		{
			return Path ?? GetType().Name;
		}
	}

	/// <summary>
	/// A reference to a resource, either held directly or bound to a content path that is
	/// resolved when first needed. A path that resolves to another type gives no resource.
	/// </summary>
	public struct ContentRef<T> where T : Resource
	{
		private readonly T res;
		private readonly string path;

		public ContentRef(T res) : this(res, res?.Path)
		{
		}

		public ContentRef(T res, string path)
		{
			this.res = res;
			this.path = path;
		}

		public T Res
		{
			get { return res ?? (path != null ? ContentProvider.Request(path) as T : null); }
		}

		public string Path
		{
			get { return path; }
		}

		public string Name
		{
			get { return ContentProvider.GetName(path) ?? res?.Name; }
		}

		public void MakeAvailable()
		{
			T unused = Res;
		}

		public static implicit operator ContentRef<T>(T res)
		{
			return new ContentRef<T>(res);
		}

		public static bool operator ==(ContentRef<T> a, ContentRef<T> b)
		{
			return a.path != null && b.path != null ? a.path == b.path : a.Res == b.Res;
		}

		public static bool operator !=(ContentRef<T> a, ContentRef<T> b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is ContentRef<T> other && this == other;
		}

		public override int GetHashCode()
		{
			return path != null ? path.GetHashCode() : (res?.GetHashCode() ?? 0);
		}

		public override string ToString()
		{
			return path ?? res?.ToString() ?? "null";
		}
	}

	public class ResourceResolveEventArgs : EventArgs
	{
		public string RequestedContent { get; private set; }
		internal Resource Resolved { get; private set; }

		internal ResourceResolveEventArgs(string requestedContent)
		{
			RequestedContent = requestedContent;
		}

		public void Resolve(Resource resource)
		{
			Resolved = resource;
		}
	}

	/// <summary>
	/// Content registered by the host under a path. A path nobody registered is offered to the
	/// ResourceResolve handlers, and whatever they resolve it to is kept under that path.
	/// </summary>
	public static class ContentProvider
	{
		private static readonly object sync = new object();
		private static readonly Dictionary<string, Resource> content = new Dictionary<string, Resource>();

		public static event EventHandler<ResourceResolveEventArgs> ResourceResolve;

		public static void AddContent(string path, Resource resource)
		{
			resource.Path = path;
			lock (sync) content[path] = resource;
		}

		public static ContentRef<T> RequestContent<T>(string path) where T : Resource
		{
			return new ContentRef<T>(null, path);
		}

		public static IEnumerable<ContentRef<T>> GetAvailableContent<T>() where T : Resource
		{
			lock (sync) return content.Where(c => c.Value is T).Select(c => new ContentRef<T>((T)c.Value, c.Key)).ToList();
		}

		internal static Resource Request(string path)
		{
			lock (sync)
			{
				if (content.TryGetValue(path, out Resource found)) return found;
			}
			var args = new ResourceResolveEventArgs(path);
			ResourceResolve?.Invoke(null, args);
			if (args.Resolved != null)
			{
				lock (sync) content[path] = args.Resolved;
			}
			return args.Resolved;
		}

		internal static string GetName(string path)
		{
			if (path == null) return null;
			string file = path.Substring(Math.Max(path.LastIndexOf('\\'), path.LastIndexOf('/')) + 1);
			if (!file.EndsWith(".res")) return file;
			file = file.Substring(0, file.Length - 4);
			int typeDot = file.LastIndexOf('.');
			return typeDot > 0 ? file.Substring(0, typeDot) : file;
		}

		internal static void Reset()
		{
			lock (sync) content.Clear();
		}
	}
}

namespace Duality.Resources
{
	/// <summary>
	/// A set of root objects. One scene is current: only its objects update, collide and draw.
	/// </summary>
	public class Scene : Resource
	{
		private static Scene pendingSwitch;
		private readonly List<GameObject> rootObjects = new List<GameObject>();
		private bool loaded;

		public static Scene Current { get; private set; }

		public static event EventHandler Entered;

		public IEnumerable<GameObject> RootObjects
		{
			get { return rootObjects; }
		}

		public IEnumerable<GameObject> AllObjects
		{
			get { return rootObjects.ToArray().SelectMany(o => o.SelfAndDescendants()).ToList(); }
		}

		public IEnumerable<Camera> Cameras
		{
			get { return FindComponents<Camera>(); }
		}

		/// <summary>
		/// An object added to the current scene joins it at once and goes live if it is active.
		/// </summary>
		public void AddObject(GameObject obj)
		{
			if (obj.Parent != null) obj.Parent = null;
			if (obj.scene == this) return;
			obj.scene?.RemoveObject(obj);
			obj.scene = this;
			rootObjects.Add(obj);
			if (this == Current)
			{
				obj.InitAll(Component.InitContext.AddToScene);
				if (obj.Active) obj.SetLive(true);
			}
		}

		public void RemoveObject(GameObject obj)
		{
			if (!rootObjects.Remove(obj)) return;
			if (this == Current && obj.Active) obj.SetLive(false);
			obj.scene = null;
		}

		/// <summary>
		/// Components of every object, inactive ones included, in scene order.
		/// </summary>
		public IEnumerable<T> FindComponents<T>() where T : class
		{
			return AllObjects.SelectMany(o => o.GetComponents<T>()).ToList();
		}

		public T FindComponent<T>(bool activeOnly = false) where T : class
		{
			return FindComponents<T>().FirstOrDefault(c => !activeOnly || ((Component)(object)c).Active);
		}

		public GameObject FindGameObject(string name, bool activeOnly = false)
		{
			return AllObjects.FirstOrDefault(o => o.Name == name && (!activeOnly || o.Active));
		}

		public IEnumerable<GameObject> FindGameObjects<T>() where T : class
		{
			return AllObjects.Where(o => o.GetComponent<T>() != null).ToList();
		}

		/// <summary>
		/// The switch happens at the end of the frame, or at once when asked. Switching to the
		/// current scene starts it again with the objects it holds. A reference to nothing is
		/// ignored.
		/// </summary>
		public static void SwitchTo(ContentRef<Scene> scene, bool immediately = false)
		{
			Scene target = scene.Res;
			if (target == null) return;
			pendingSwitch = target;
			if (immediately) PerformPendingSwitch();
		}

		internal static void PerformPendingSwitch()
		{
			Scene next = pendingSwitch;
			if (next == null) return;
			pendingSwitch = null;
			if (Current != null)
			{
				foreach (GameObject obj in Current.rootObjects.ToArray())
				{
					if (obj.Active) obj.SetLive(false);
				}
			}
			Current = next;
			if (!next.loaded)
			{
				next.loaded = true;
				foreach (GameObject obj in next.rootObjects.ToArray()) obj.InitAll(Component.InitContext.Loaded);
			}
			foreach (GameObject obj in next.rootObjects.ToArray())
			{
				if (obj.Active) obj.SetLive(true);
			}
			Entered?.Invoke(next, EventArgs.Empty);
		}

		internal static void Reset()
		{
			Current = null;
			pendingSwitch = null;
		}
	}

	/// <summary>
	/// A template object. Each instance gets new components, built by their constructors, with the
	/// template's field values copied in; the fields marked not to be serialized keep what the
	/// constructor gave them. References inside the template point into the instance.
	/// </summary>
	public class Prefab : Resource
	{
		private readonly GameObject template;

		public Prefab(GameObject template)
		{
			this.template = template;
		}

		public GameObject Instantiate()
		{
			var copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject instance = CloneObject(template, copies);
			foreach (Component original in template.SelfAndDescendants().SelectMany(o => o.Components))
				CopyFields(original, copies[original], copies);
			instance.InitAll(Component.InitContext.Loaded);
			return instance;
		}

		private static GameObject CloneObject(GameObject original, Dictionary<object, object> copies)
		{
			var clone = new GameObject(original.Name);
			clone.Active = original.ActiveSingle;
			copies[original] = clone;
			foreach (Component component in original.Components)
			{
				Component copy = component is Transform ? clone.Transform : (Component)Activator.CreateInstance(component.GetType());
				if (copy != clone.Transform) clone.Attach(copy);
				copies[component] = copy;
			}
			foreach (GameObject child in original.Children) CloneObject(child, copies).Parent = clone;
			return clone;
		}

		private static void CopyFields(object original, object copy, Dictionary<object, object> copies)
		{
			foreach (FieldInfo field in DontSerializeAttribute.SerializedFields(original.GetType()))
				field.SetValue(copy, CloneValue(field.GetValue(original), copies));
		}

		private static object CloneValue(object value, Dictionary<object, object> copies)
		{
			if (value == null || value is string || value is Resource || value is Delegate || value.GetType().IsValueType) return value;
			if (copies.TryGetValue(value, out object copy)) return copy;
			if (value is GameObject || value is Component) return value;
			if (value is Array array)
			{
				Array arrayCopy = (Array)array.Clone();
				copies[value] = arrayCopy;
				for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(CloneValue(array.GetValue(i), copies), i);
				return arrayCopy;
			}
			if (value is IList list)
			{
				IList listCopy = (IList)Activator.CreateInstance(value.GetType());
				copies[value] = listCopy;
				foreach (object item in list) listCopy.Add(CloneValue(item, copies));
				return listCopy;
			}
			copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
			copies[value] = copy;
			CopyFields(value, copy, copies);
			return copy;
		}
	}

	public class DrawTechnique : Resource
	{
		public static readonly ContentRef<DrawTechnique> Alpha = new DrawTechnique();
		public static readonly ContentRef<DrawTechnique> Mask = new DrawTechnique();
	}

	public class Material : Resource
	{
		public static readonly ContentRef<Material> Checkerboard = new Material(DrawTechnique.Alpha, ColorRgba.White, Texture.White);

		public ContentRef<Texture> MainTexture { get; set; }

		public Material()
		{
		}

		public Material(ContentRef<DrawTechnique> technique, ColorRgba mainColor, ContentRef<Texture> mainTexture)
		{
			MainTexture = mainTexture;
		}
	}

	public class Texture : Resource
	{
		public static readonly ContentRef<Texture> White = new Texture(new Pixmap(new PixelData(1, 1, new[] { ColorRgba.White })));

		public ContentRef<Pixmap> BasePixmap { get; set; }

		public Texture()
		{
		}

		public Texture(ContentRef<Pixmap> basePixmap)
		{
			BasePixmap = basePixmap;
		}
	}

	/// <summary>
	/// Pixel data with an optional atlas: a list of frame rects in pixels.
	/// </summary>
	public class Pixmap : Resource
	{
		public PixelData MainLayer { get; set; }
		public List<Rect> Atlas { get; set; }

		public int Width
		{
			get { return MainLayer?.Width ?? 0; }
		}

		public int Height
		{
			get { return MainLayer?.Height ?? 0; }
		}

		public Pixmap(PixelData layer)
		{
			MainLayer = layer;
		}

		/// <summary>
		/// An index outside the atlas gives the whole image.
		/// </summary>
		public void LookupAtlas(int index, out Rect atlasRect)
		{
			atlasRect = Atlas != null && index >= 0 && index < Atlas.Count ? Atlas[index] : new Rect(0, 0, Width, Height);
		}
	}

	public class Font : Resource
	{
	}

	public class Sound : Resource
	{
	}
}
