// Replacement of the library's UI: widgets drawn in the world or the screen overlay, their hit
// areas and statuses, buttons that run a script when clicked, radio buttons, and the controller
// that hands mouse and keyboard input to the widget under the cursor or in focus.
using System;
using System.Linq;
using Duality;
using Duality.Components;
using Duality.Drawing;
using Duality.Input;
using SnowyPeak.Duality.Plugin.Frozen.Core.Geometry;
using SnowyPeak.Duality.Plugin.Frozen.UI.Resources;

namespace SnowyPeak.Duality.Plugin.Frozen.UI
{
	/// <summary>
	/// Where a widget takes the mouse: nowhere, in its rect, or in the polygon it gives.
	/// </summary>
	public enum ActiveArea
	{
		None,
		Rectangle,
		Custom
	}

	/// <summary>
	/// Indices into a panel's points: its top-left and its bottom-right corner.
	/// </summary>
	public enum PointInfo
	{
		Normal = 0,
		Alt = 15
	}
}

namespace SnowyPeak.Duality.Plugin.Frozen.UI.Resources
{
	/// <summary>
	/// Code a button runs, given the button's object and the button's argument.
	/// </summary>
	public abstract class Script : Resource
	{
		public abstract void Execute(GameObject inSource, object inParameter);
	}
}

namespace SnowyPeak.Duality.Plugin.Frozen.UI.Widgets
{
	/// <summary>
	/// A point of a widget, in scene (screen) coordinates and in world coordinates.
	/// </summary>
	public struct WidgetPoint
	{
		public Vector3 SceneCoords;
		public Vector3 WorldCoords;
	}

	/// <summary>
	/// A component drawn and hit-tested by its rect around the object's position. In the screen
	/// overlay the position is in pixels. An Invisible widget is neither drawn nor hit; a Disabled
	/// one is not hit. The virtual members are hooks that do nothing here.
	/// </summary>
	public abstract class Widget : Renderer, ICmpUpdatable, ICmpInitializable
	{
		public enum WidgetStatus
		{
			Normal,
			Disabled,
			Invisible,
			GotFocus,
			LostFocus,
			Pressed
		}

		private WidgetStatus _status;
		[DontSerialize]
		protected Polygon _activeAreaOnScreen;
		[DontSerialize]
		protected bool _isInOverlay;
		[DontSerialize]
		protected WidgetPoint[] _points = new WidgetPoint[16];
		[DontSerialize]
		internal bool _hovered;

		public ActiveArea ActiveArea { get; set; } = ActiveArea.Rectangle;
		public Rect Rect { get; set; }

		public WidgetStatus Status
		{
			get { return _status; }
			set
			{
				_status = value;
				OnStatusChange();
			}
		}

		internal bool TakesInput
		{
			get { return ActiveArea != ActiveArea.None && Status != WidgetStatus.Disabled && Status != WidgetStatus.Invisible; }
		}

		void ICmpInitializable.OnInit(InitContext context)
		{
			_isInOverlay = IsInOverlay;
			OnInit(context);
		}

		void ICmpInitializable.OnShutdown(ShutdownContext context)
		{
		}

		void ICmpUpdatable.OnUpdate()
		{
			OnUpdate(Time.LastDelta / 1000f);
		}

		public override void Draw(IDrawDevice device)
		{
			if (Status == WidgetStatus.Invisible) return;
			PrepareVertices(device);
			DrawVertices(device);
			DrawCanvas(new Canvas(device));
		}

		public virtual Polygon GetCustomAreaOnScreen(Camera inCamera) { return null; }
		protected virtual void OnInit(InitContext inContext) { }
		protected virtual void OnUpdate(float inSecondsPast) { }
		protected virtual void OnStatusChange() { }
		protected virtual void PrepareVertices(IDrawDevice inDevice) { }
		protected virtual void DrawVertices(IDrawDevice inDevice) { }
		protected virtual void DrawCanvas(Canvas inCanvas) { }
		public virtual void KeyDown(KeyboardKeyEventArgs e, WidgetController.ModifierKeys k) { }
		public virtual void KeyUp(KeyboardKeyEventArgs e, WidgetController.ModifierKeys k) { }
		public virtual void MouseDown(MouseButtonEventArgs e) { }
		public virtual void MouseUp(MouseButtonEventArgs e) { }
		public virtual void MouseEnter() { }
		public virtual void MouseLeave() { }
		public virtual void MouseMove(MouseMoveEventArgs e) { }
		public virtual void MouseWheel(MouseWheelEventArgs e) { }

		internal bool HitTest(Vector2 position, Camera camera)
		{
			if (ActiveArea == ActiveArea.Custom)
			{
				Polygon area = GetCustomAreaOnScreen(camera);
				return area != null && area.Contains(position);
			}
			Vector3 center = GetScreenPos(camera);
			float scale = IsInOverlay ? 1 : camera.GetScaleAtZ(GameObj.Transform.Pos.Z);
			return new Rect(center.X + Rect.X * scale, center.Y + Rect.Y * scale, Rect.W * scale, Rect.H * scale).Contains(position);
		}

		/// <summary>
		/// Hover and press change the status only while it is not Disabled or Invisible.
		/// </summary>
		internal void Enter()
		{
			_hovered = true;
			if (TakesInput) Status = WidgetStatus.GotFocus;
			MouseEnter();
		}

		internal void Leave()
		{
			_hovered = false;
			if (TakesInput) Status = WidgetStatus.LostFocus;
			MouseLeave();
		}

		internal virtual void Press(MouseButtonEventArgs e)
		{
			MouseDown(e);
		}

		internal virtual void Release(MouseButtonEventArgs e)
		{
			MouseUp(e);
		}
	}

	/// <summary>
	/// A widget whose points hold the corners of its rect as drawn: point Normal the top-left,
	/// point Alt the bottom-right.
	/// </summary>
	public class Panel : Widget
	{
		public Panel()
		{
		}

		protected override void PrepareVertices(IDrawDevice inDevice)
		{
			Vector3 pos = GameObj.Transform.Pos;
			float scale = GameObj.Transform.Scale;
			inDevice.PreprocessCoords(ref pos, ref scale);
			_points[(int)PointInfo.Normal].SceneCoords = pos + new Vector3(Rect.TopLeft * scale, 0);
			_points[(int)PointInfo.Alt].SceneCoords = pos + new Vector3(Rect.BottomRight * scale, 0);
			_points[(int)PointInfo.Normal].WorldCoords = GameObj.Transform.Pos + new Vector3(Rect.TopLeft, 0);
			_points[(int)PointInfo.Alt].WorldCoords = GameObj.Transform.Pos + new Vector3(Rect.BottomRight, 0);
		}
	}

	/// <summary>
	/// A left press and release on the button, without leaving it, runs its script with its
	/// argument.
	/// </summary>
	public class Button : Widget
	{
		public ContentRef<Script> LeftClickScript { get; set; }
		public object LeftClickArgument { get; set; }

		public Button()
		{
		}

		internal override void Press(MouseButtonEventArgs e)
		{
			if (e.Button == MouseButton.Left && TakesInput) Status = WidgetStatus.Pressed;
			MouseDown(e);
		}

		internal override void Release(MouseButtonEventArgs e)
		{
			bool clicked = e.Button == MouseButton.Left && Status == WidgetStatus.Pressed;
			if (clicked) Status = _hovered ? WidgetStatus.GotFocus : WidgetStatus.LostFocus;
			MouseUp(e);
			if (clicked && _hovered) Click();
		}

		internal virtual void Click()
		{
			LeftClickScript.Res?.Execute(GameObj, LeftClickArgument);
		}
	}

	/// <summary>
	/// One of the radio buttons under the same parent object. Checking it unchecks the others and
	/// runs its script, even when it was already checked; a click checks it.
	/// </summary>
	public class RadioButton : Button
	{
		private bool _isChecked;

		public bool IsChecked
		{
			get { return _isChecked; }
			set
			{
				_isChecked = value;
				if (!value) return;
				foreach (RadioButton other in GameObj.Parent?.Children.Select(c => c.GetComponent<RadioButton>()) ?? Enumerable.Empty<RadioButton>())
				{
					if (other != null && other != this) other._isChecked = false;
				}
				LeftClickScript.Res?.Execute(GameObj, LeftClickArgument);
			}
		}

		internal override void Click()
		{
			IsChecked = true;
		}
	}

	/// <summary>
	/// Takes the engine's mouse and keyboard events while it is active in the current scene and
	/// hands them to the scene's widgets: the one under the cursor is hovered, a press focuses it,
	/// and the release, the wheel and keys go to it. Screen overlay widgets lie above world ones.
	/// </summary>
	public class WidgetController : Component, ICmpInitializable
	{
		[Flags]
		public enum ModifierKeys
		{
			None = 0
		}

		public Widget HoveredElement { get; private set; }
		public Widget FocusedElement { get; private set; }

		void ICmpInitializable.OnInit(InitContext context)
		{
			OnInit(context);
			if (context == InitContext.Activate)
			{
				HoveredElement = null;
				FocusedElement = null;
				Listen(false);
				Listen(true);
			}
		}

		void ICmpInitializable.OnShutdown(ShutdownContext context)
		{
			Listen(false);
		}

		protected virtual void OnInit(InitContext context)
		{
		}

		private void Listen(bool listen)
		{
			MouseInput mouse = DualityApp.Mouse;
			KeyboardInput keyboard = DualityApp.Keyboard;
			mouse.ButtonDown -= Mouse_ButtonDown;
			mouse.ButtonUp -= Mouse_ButtonUp;
			mouse.Move -= Mouse_Move;
			mouse.WheelChanged -= Mouse_WheelChanged;
			keyboard.KeyDown -= Keyboard_KeyDown;
			if (!listen) return;
			mouse.ButtonDown += Mouse_ButtonDown;
			mouse.ButtonUp += Mouse_ButtonUp;
			mouse.Move += Mouse_Move;
			mouse.WheelChanged += Mouse_WheelChanged;
			keyboard.KeyDown += Keyboard_KeyDown;
		}

		protected virtual void Keyboard_KeyDown(object sender, KeyboardKeyEventArgs e)
		{
			FocusedElement?.KeyDown(e, ModifierKeys.None);
		}

		protected virtual void Mouse_ButtonDown(object sender, MouseButtonEventArgs e)
		{
			Hover(e.Position);
			FocusedElement = HoveredElement;
			FocusedElement?.Press(e);
		}

		protected virtual void Mouse_ButtonUp(object sender, MouseButtonEventArgs e)
		{
			FocusedElement?.Release(e);
		}

		protected virtual void Mouse_Move(object sender, MouseMoveEventArgs e)
		{
			Hover(e.Position);
			HoveredElement?.MouseMove(e);
		}

		protected virtual void Mouse_WheelChanged(object sender, MouseWheelEventArgs e)
		{
			HoveredElement?.MouseWheel(e);
		}

		private void Hover(Vector2 position)
		{
			Camera camera = GameObj.GetComponent<Camera>() ?? GameObj.ParentScene.Cameras.FirstOrDefault();
			Widget hit = GameObj.ParentScene.FindComponents<Widget>()
				.Where(w => w.Active && w.TakesInput && w.HitTest(position, camera))
				.OrderBy(w => w.IsInOverlay ? 0 : 1)
				.ThenBy(w => w.GameObj.Transform.Pos.Z)
				.FirstOrDefault();
			if (hit == HoveredElement) return;
			HoveredElement?.Leave();
			HoveredElement = hit;
			hit?.Enter();
		}
	}
}
