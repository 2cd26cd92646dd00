using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Duality;
using Duality.Components;
using Duality.Drawing;
using Duality.Input;
using Duality.Resources;
using SnowyPeak.Duality.Plugin.Frozen.UI.Widgets;

namespace Launcher
{
	/// <summary>
	/// The launcher's part of the engine: starts every plug-in, builds the first scene of a game
	/// with the content it asks for, runs frames and feeds the mouse and keyboard. Each scene
	/// change and each sound played is written to the output.
	/// </summary>
	public class Host
	{
		private readonly TextWriter _output;
		private readonly bool _realTime;
		private readonly Stopwatch _clock = Stopwatch.StartNew();
		private long _frames;

		public Host(string game, TextWriter output, bool realTime)
		{
			_output = output;
			_realTime = realTime;
			DualityApp.Init(typeof(global::BrokenGalaxy.BrokenGalaxy).Assembly);
			Scene.Entered += (sender, e) => _output.WriteLine("scene " + Scene.Current.Name);
			DualityApp.Sound.Played += (sender, path) => _output.WriteLine("sound " + path);
			Scene first;
			switch (game)
			{
				case "BrokenGalaxy": first = BrokenGalaxyScenes.Build(); break;
				case "SpaceStationEscape": first = SpaceStationEscapeLevel.Build(); break;
				case "Duality_": first = SampleScene.Build(); break;
				default: throw new ArgumentException("unknown game: " + game + " (BrokenGalaxy, SpaceStationEscape or Duality_)");
			}
			Scene.SwitchTo(first, true);
		}

		public bool Terminated
		{
			get { return DualityApp.ExecContext == DualityApp.ExecutionContext.Terminated; }
		}

		/// <summary>
		/// Runs frames, at 60 a second of real time when asked to, until the game terminates.
		/// </summary>
		public void Frames(int count)
		{
			for (int i = 0; i < count && !Terminated; i++)
			{
				DualityApp.Update();
				_frames++;
				if (_realTime)
				{
					long wait = _frames * 1000 / 60 - _clock.ElapsedMilliseconds;
					if (wait > 0) Thread.Sleep((int)wait);
				}
			}
		}

		/// <summary>
		/// An object of the current scene by its path from a root object, such as
		/// "UI/MainMenu/NewGame", or else by its name alone.
		/// </summary>
		public GameObject Find(string name)
		{
			string[] path = name.Split('/');
			GameObject obj = Scene.Current.RootObjects.FirstOrDefault(o => o.Name == path[0]);
			for (int i = 1; i < path.Length && obj != null; i++) obj = obj.ChildByName(path[i]);
			return obj ?? Scene.Current.AllObjects.FirstOrDefault(o => o.Name == name)
				?? throw new ArgumentException("no object " + name + " in scene " + Scene.Current.Name);
		}

		/// <summary>
		/// Where the object appears on the screen, in pixels.
		/// </summary>
		public Vector2 ScreenPos(GameObject obj)
		{
			Camera camera = Scene.Current.Cameras.FirstOrDefault(c => c.Active);
			Renderer renderer = obj.GetComponent<Renderer>();
			return (renderer != null ? renderer.GetScreenPos(camera) : camera.GetScreenCoord(obj.Transform.Pos)).Xy;
		}

		public void MouseTo(Vector2 position)
		{
			DualityApp.Mouse.MoveTo(position);
			Frames(1);
		}

		public void Press(MouseButton button)
		{
			DualityApp.Mouse.Press(button);
			Frames(1);
		}

		public void Release(MouseButton button)
		{
			DualityApp.Mouse.Release(button);
			Frames(1);
		}

		public void Wheel(float delta)
		{
			DualityApp.Mouse.Wheel(delta);
			Frames(1);
		}

		public void Click(string name, MouseButton button = MouseButton.Left)
		{
			MouseTo(ScreenPos(Find(name)));
			Press(button);
			Release(button);
		}

		/// <summary>
		/// Presses on the first object, moves to the second in five steps and releases there.
		/// </summary>
		public void Drag(string from, string to)
		{
			Vector2 start = ScreenPos(Find(from));
			Vector2 end = ScreenPos(Find(to));
			MouseTo(start);
			Press(MouseButton.Left);
			for (int step = 1; step <= 5; step++) MouseTo(start + (end - start) * (step / 5f));
			Release(MouseButton.Left);
		}

		public void Hold(Key key, int frames)
		{
			DualityApp.Keyboard.Press(key);
			Frames(frames);
			DualityApp.Keyboard.Release(key);
		}

		/// <summary>
		/// The current scene and resolution, the camera's position, the texts and materials drawn in
		/// the last frame, and each active object that draws or is a widget with its screen position.
		/// </summary>
		public string Show()
		{
			var text = new StringBuilder();
			Vector2 resolution = DualityApp.TargetResolution;
			text.AppendLine($"scene {Scene.Current.Name} {resolution.X}x{resolution.Y}");
			foreach (Camera camera in Scene.Current.Cameras.Where(c => c.Active))
				text.AppendLine($"camera {camera.GameObj.FullName} {camera.GameObj.Transform.Pos}");
			foreach (DrawnText drawn in DrawDevice.LastFrameTexts)
				text.AppendLine($"text {drawn.X:0},{drawn.Y:0} {drawn.Color} {drawn.Text}");
			foreach (DrawnMaterial drawn in DrawDevice.LastFrameMaterials)
				text.AppendLine($"material {drawn.Path} {drawn.Texture?.BasePixmap.Res?.Width ?? 0}x{drawn.Texture?.BasePixmap.Res?.Height ?? 0}");
			foreach (GameObject obj in Scene.Current.AllObjects.Where(o => o.Active && o.GetComponent<ICmpRenderer>() != null))
			{
				Vector2 pos = ScreenPos(obj);
				Widget widget = obj.GetComponent<Widget>();
				string status = widget == null ? "" : " " + widget.Status + (widget is RadioButton radio && radio.IsChecked ? " checked" : "");
				text.AppendLine($"object {obj.FullName} {pos.X:0},{pos.Y:0}{status}");
			}
			return text.ToString();
		}

		/// <summary>
		/// Each component of the object with its public properties and fields.
		/// </summary>
		public string Inspect(string name)
		{
			GameObject obj = Find(name);
			var text = new StringBuilder(obj.FullName + (obj.Active ? "" : " (inactive)") + Environment.NewLine);
			foreach (Component component in obj.Components)
			{
				text.AppendLine("  " + component.GetType().Name);
				Type type = component.GetType();
				var members = type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0 && p.Name != "GameObj")
					.Select(p => (p.Name, Get: (Func<object>)(() => p.GetValue(component))))
					.Concat(type.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => (f.Name, Get: (Func<object>)(() => f.GetValue(component)))));
				foreach (var member in members)
				{
					string value;
					try { value = Describe(member.Get()); }
					catch (Exception e) { value = "(" + (e.InnerException ?? e).GetType().Name + ")"; }
					text.AppendLine($"    {member.Name} = {value}");
				}
			}
			return text.ToString();
		}

		private static string Describe(object value)
		{
			switch (value)
			{
				case null: return "null";
				case string s: return s;
				case GameObject obj: return obj.FullName;
				case Component component: return component.GetType().Name + " of " + component.GameObj?.FullName;
				case IEnumerable items: return "[" + string.Join(", ", items.Cast<object>().Take(8).Select(Describe)) + "]";
				default: return value.ToString();
			}
		}
	}
}
