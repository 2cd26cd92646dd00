// Stand-in for the engine's application core: plug-in start, the frame loop, time, user
// settings, input and sound devices, and the log. Headless: nothing opens a window.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Duality.Components.Physics;
using Duality.Drawing;
using Duality.Input;
using Duality.Resources;

namespace Duality
{
	public abstract class CorePlugin
	{
		protected virtual void InitPlugin()
		{
		}

		protected virtual void OnBeforeUpdate()
		{
		}

		protected virtual void OnDisposePlugin()
		{
		}

		internal void Init() { InitPlugin(); }
		internal void BeforeUpdate() { OnBeforeUpdate(); }
		internal void Dispose() { OnDisposePlugin(); }
	}

	/// <summary>
	/// The user's settings; a resolution of 0 by 0 leaves the window at its default size.
	/// </summary>
	public class DualityUserData
	{
		public float SfxMasterVol { get; set; } = 1.0f;
		public int GfxWidth { get; set; }
		public int GfxHeight { get; set; }
	}

	/// <summary>
	/// Plays nothing: each sound played is announced with its content path.
	/// </summary>
	public class SoundDevice
	{
		public event EventHandler<string> Played;

		public void PlaySound(ContentRef<Sound> sound)
		{
			Played?.Invoke(this, sound.Path);
		}
	}

	public static class DualityApp
	{
		public enum ExecutionContext
		{
			Terminated,
			Game
		}

		private static readonly Vector2 DEFAULT_RESOLUTION = new Vector2(1280, 720);
		private static readonly List<CorePlugin> plugins = new List<CorePlugin>();
		private static readonly List<GameObject> disposeSchedule = new List<GameObject>();

		public static ExecutionContext ExecContext { get; private set; } = ExecutionContext.Game;
		public static DualityUserData UserData { get; private set; } = new DualityUserData();
		public static KeyboardInput Keyboard { get; private set; } = new KeyboardInput();
		public static MouseInput Mouse { get; private set; } = new MouseInput();
		public static SoundDevice Sound { get; private set; } = new SoundDevice();

		/// <summary>
		/// The user's resolution once one is set, else the default window size.
		/// </summary>
		public static Vector2 TargetResolution
		{
			get { return UserData.GfxWidth > 0 && UserData.GfxHeight > 0 ? new Vector2(UserData.GfxWidth, UserData.GfxHeight) : DEFAULT_RESOLUTION; }
		}

		/// <summary>
		/// Starts afresh: earlier plug-ins are disposed, time, settings, devices, content and the
		/// current scene are reset, and every core plug-in of the given assemblies is created and
		/// initialised.
		/// </summary>
		public static void Init(params Assembly[] pluginAssemblies)
		{
			Terminate();
			ExecContext = ExecutionContext.Game;
			UserData = new DualityUserData();
			Keyboard = new KeyboardInput();
			Mouse = new MouseInput();
			Sound = new SoundDevice();
			disposeSchedule.Clear();
			Time.Reset();
			Scene.Reset();
			ContentProvider.Reset();
			Physics.Reset();
			foreach (Type type in pluginAssemblies.SelectMany(a => a.GetTypes()))
			{
				if (typeof(CorePlugin).IsAssignableFrom(type) && !type.IsAbstract)
					plugins.Add((CorePlugin)Activator.CreateInstance(type));
			}
			foreach (CorePlugin plugin in plugins) plugin.Init();
		}

		/// <summary>
		/// One frame of 1/60 s: plug-ins first, then the current scene's active updatable
		/// components, physics, drawing, and last the objects disposed and the scene switch asked
		/// for during the frame.
		/// </summary>
		public static void Update()
		{
			Time.Advance();
			foreach (CorePlugin plugin in plugins) plugin.BeforeUpdate();
			Scene scene = Scene.Current;
			if (scene != null)
			{
				foreach (ICmpUpdatable updatable in scene.FindComponents<ICmpUpdatable>())
				{
					if (((Component)updatable).Active) updatable.OnUpdate();
				}
				Physics.Step(scene);
				DrawDevice.RenderScene(scene);
			}
			foreach (GameObject obj in disposeSchedule.ToArray()) obj.Dispose();
			disposeSchedule.Clear();
			Scene.PerformPendingSwitch();
		}

		/// <summary>
		/// Ends the game: the plug-ins are disposed and the loop is told to stop.
		/// </summary>
		public static void Terminate()
		{
			foreach (CorePlugin plugin in plugins) plugin.Dispose();
			plugins.Clear();
			ExecContext = ExecutionContext.Terminated;
		}

		internal static void DisposeLater(GameObject obj)
		{
			disposeSchedule.Add(obj);
		}
	}

	/// <summary>
	/// Fixed steps of 1/60 s. LastDelta is in milliseconds; GameTimer is the game time so far.
	/// </summary>
	public static class Time
	{
		public const float MsPFMult = 1000.0f / 60.0f;
		private static long frames;

		public static float LastDelta { get; private set; }
		public static float TimeMult { get; private set; }

		public static TimeSpan GameTimer
		{
			get { return TimeSpan.FromTicks(frames * TimeSpan.TicksPerSecond / 60); }
		}

		internal static void Reset()
		{
			frames = 0;
			LastDelta = 0;
			TimeMult = 0;
		}

		internal static void Advance()
		{
			frames++;
			LastDelta = MsPFMult;
			TimeMult = LastDelta / MsPFMult;
		}
	}

	public class Log
	{
		public static readonly Log Game = new Log("Game");

		private readonly string name;

		private Log(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// Written to standard error, so it stays apart from what the launcher prints.
		/// </summary>
		public void Write(string format, params object[] obj)
		{
			Console.Error.WriteLine("[{0}] {1}", name, string.Format(format, obj));
		}
	}

	/// <summary>
	/// The debug overlay: headless, it shows nothing.
	/// </summary>
	public class VisualLog
	{
		public static readonly VisualLog Default = new VisualLog();

		public void DrawText(float x, float y, string text)
		{
		}
	}
}
