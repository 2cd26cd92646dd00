// Stand-in for the engine's scene graph: objects with a parent and children, their components,
// and the init and shutdown calls components get as objects load, join a scene and go live.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Duality.Components;
using Duality.Components.Physics;
using Duality.Drawing;
using Duality.Resources;

namespace Duality
{
	public interface ICmpUpdatable
	{
		void OnUpdate();
	}

	public interface ICmpInitializable
	{
		void OnInit(Component.InitContext context);
		void OnShutdown(Component.ShutdownContext context);
	}

	public interface ICmpRenderer
	{
		float BoundRadius { get; }
		void Draw(IDrawDevice device);
		bool IsVisible(IDrawDevice device);
	}

	public interface ICmpCollisionListener
	{
		void OnCollisionBegin(Component sender, CollisionEventArgs args);
		void OnCollisionEnd(Component sender, CollisionEventArgs args);
		void OnCollisionSolve(Component sender, CollisionEventArgs args);
	}

	public class CollisionEventArgs : EventArgs
	{
		public GameObject CollideWith { get; private set; }

		public CollisionEventArgs(GameObject collideWith)
		{
			CollideWith = collideWith;
		}
	}

	/// <summary>
	/// Adding a component first adds each type it requires that the object does not hold yet.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequiredComponentAttribute : Attribute
	{
		public Type RequiredComponentType { get; private set; }

		public RequiredComponentAttribute(Type requiredComponentType)
		{
			RequiredComponentType = requiredComponentType;
		}
	}

	/// <summary>
	/// Fields marked so are neither copied into prefab instances nor written by the serializer.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class DontSerializeAttribute : Attribute
	{
		/// <summary>
		/// The instance fields of the type and its base types, private ones included, except those
		/// marked with this attribute or as not serialized.
		/// </summary>
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (; type != null; type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!field.IsDefined(typeof(NonSerializedAttribute), false) && !field.IsDefined(typeof(DontSerializeAttribute), false))
						yield return field;
				}
			}
		}
	}

	public abstract class Component
	{
		public enum InitContext
		{
			Loaded,
			AddToScene,
			Activate
		}

		public enum ShutdownContext
		{
			Deactivate
		}

		private bool active = true;
		[DontSerialize]
		private GameObject gameObj;
		[DontSerialize]
		private bool loaded;

		public GameObject GameObj
		{
			get { return gameObj; }
			internal set { gameObj = value; }
		}

		/// <summary>
		/// True while the component's own flag is set and its object is active.
		/// </summary>
		public bool Active
		{
			get { return active && gameObj != null && gameObj.Active; }
			set { active = value; }
		}

		public bool ActiveSingle
		{
			get { return active; }
		}

		/// <summary>
		/// Loaded reaches a component once, whether it comes from a prefab or a scene's first start.
		/// </summary>
		internal void Init(InitContext context)
		{
			if (context == InitContext.Loaded)
			{
				if (loaded) return;
				loaded = true;
			}
			(this as ICmpInitializable)?.OnInit(context);
		}

		internal void Shutdown(ShutdownContext context)
		{
			(this as ICmpInitializable)?.OnShutdown(context);
		}

		public override string ToString()
		{
			return GetType().Name;
		}
	}

	public class GameObject
	{
		private string name;
		private bool active = true;
		private GameObject parent;
		private readonly List<GameObject> children = new List<GameObject>();
		private readonly List<Component> components = new List<Component>();
		private Transform transform;
		internal Scene scene;

		public GameObject() : this(string.Empty)
		{
		}

		public GameObject(string name)
		{
			Name = name;
			AddComponent<Transform>();
		}

		public string Name
		{
			get { return name; }
			set { name = value ?? string.Empty; }
		}

		/// <summary>
		/// The names from the root object down to this one, joined by slashes.
		/// </summary>
		public string FullName
		{
			get { return parent == null ? name : parent.FullName + "/" + name; }
		}

		public bool Disposed { get; private set; }

		/// <summary>
		/// Set while building a scene: it moves the object under another without init calls.
		/// </summary>
		public GameObject Parent
		{
			get { return parent; }
			set
			{
				if (parent != null) parent.children.Remove(this);
				else scene?.RemoveObject(this);
				parent = value;
				if (parent != null) parent.children.Add(this);
			}
		}

		public IReadOnlyList<GameObject> Children
		{
			get { return children; }
		}

		public Scene ParentScene
		{
			get { return parent != null ? parent.ParentScene : scene; }
		}

		/// <summary>
		/// An object is active while its own flag and those of all its parents are set. Turning it
		/// on or off in the current scene activates or deactivates the components that go live or
		/// stop with it.
		/// </summary>
		public bool Active
		{
			get { return active && (parent == null || parent.Active); }
			set
			{
				if (active == value) return;
				bool wasActive = Active;
				active = value;
				if (wasActive != Active && IsLive) SetLive(Active);
			}
		}

		public bool ActiveSingle
		{
			get { return active; }
		}

		public Transform Transform
		{
			get { return transform; }
		}

		public RigidBody RigidBody
		{
			get { return GetComponent<RigidBody>(); }
		}

		internal bool IsLive
		{
			get { return !Disposed && ParentScene != null && ParentScene == Scene.Current; }
		}

		public IEnumerable<Component> Components
		{
			get { return components; }
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
			{
				if (c is T t) return t;
			}
			return null;
		}

		public IEnumerable<T> GetComponents<T>() where T : class
		{
			return components.OfType<T>();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Holds one component of each type: adding a type the object already has returns that one.
		/// </summary>
		public Component AddComponent(Type type)
		{
			Component existing = components.FirstOrDefault(c => c.GetType() == type);
			if (existing != null) return existing;
			foreach (RequiredComponentAttribute required in type.GetCustomAttributes(typeof(RequiredComponentAttribute), true))
			{
				if (!components.Any(c => required.RequiredComponentType.IsInstanceOfType(c)))
					AddComponent(required.RequiredComponentType);
			}
			Component component = (Component)Activator.CreateInstance(type);
			Attach(component);
			return component;
		}

		internal void Attach(Component component)
		{
			component.GameObj = this;
			components.Add(component);
			if (component is Transform t) transform = t;
			if (IsLive && Active) component.Init(Component.InitContext.Activate);
		}

		public GameObject ChildByName(string childName)
		{
			return children.FirstOrDefault(c => c.Name == childName);
		}

		public IEnumerable<GameObject> SelfAndDescendants()
		{
			yield return this;
			foreach (GameObject child in children.ToArray())
			{
				foreach (GameObject d in child.SelfAndDescendants()) yield return d;
			}
		}

		/// <summary>
		/// The object leaves its scene at the end of the frame.
		/// </summary>
		public void DisposeLater()
		{
			DualityApp.DisposeLater(this);
		}

		public void BreakPrefabLink()
		{
		}

		internal void Dispose()
		{
			if (Disposed) return;
			if (IsLive && Active) SetLive(false);
			if (parent != null) parent.children.Remove(this);
			else scene?.RemoveObject(this);
			foreach (GameObject o in SelfAndDescendants()) o.Disposed = true;
		}

		/// <summary>
		/// Activates or deactivates the components of this object and of the children that are on.
		/// </summary>
		internal void SetLive(bool live)
		{
			foreach (Component c in components.ToArray())
			{
				if (!c.ActiveSingle) continue;
				if (live) c.Init(Component.InitContext.Activate);
				else c.Shutdown(Component.ShutdownContext.Deactivate);
			}
			foreach (GameObject child in children.ToArray())
			{
				if (child.active) child.SetLive(live);
			}
		}

		internal void InitAll(Component.InitContext context)
		{
			foreach (GameObject o in SelfAndDescendants())
			{
				foreach (Component c in o.components.ToArray()) c.Init(context);
			}
		}

		public override string ToString()
		{
			return FullName;
		}
	}
}
