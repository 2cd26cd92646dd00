// Stand-in for the engine's input devices: key and button state plus their events, fed by the
// host (the launcher or a test) instead of a window.
using System;
using System.Collections.Generic;

namespace Duality.Input
{
	public enum Key
	{
		A,
		D,
		E,
		Q,
		R,
		S,
		W,
		Space,
		Escape,
		Left,
		Right,
		Up,
		Down
	}

	public enum MouseButton
	{
		Left,
		Right
	}

	public class KeyboardKeyEventArgs : EventArgs
	{
		public Key Key { get; private set; }

		public KeyboardKeyEventArgs(Key key)
		{
			Key = key;
		}
	}

	public class MouseButtonEventArgs : EventArgs
	{
		public MouseButton Button { get; private set; }
		public Vector2 Position { get; private set; }

		public MouseButtonEventArgs(MouseButton button, Vector2 position)
		{
			Button = button;
			Position = position;
		}
	}

	public class MouseMoveEventArgs : EventArgs
	{
		public Vector2 Position { get; private set; }
		public Vector2 Delta { get; private set; }

		public MouseMoveEventArgs(Vector2 position, Vector2 delta)
		{
			Position = position;
			Delta = delta;
		}
	}

	public class MouseWheelEventArgs : EventArgs
	{
		public float WheelDelta { get; private set; }

		public MouseWheelEventArgs(float wheelDelta)
		{
			WheelDelta = wheelDelta;
		}
	}

	public class KeyboardInput
	{
		private readonly HashSet<Key> down = new HashSet<Key>();

		public event EventHandler<KeyboardKeyEventArgs> KeyDown;

		public bool this[Key key]
		{
			get { return down.Contains(key); }
		}

		public void Press(Key key)
		{
			if (!down.Add(key)) return;
			KeyDown?.Invoke(this, new KeyboardKeyEventArgs(key));
		}

		/// <summary>
		/// Releasing only clears the held state and raises no event in this stub, unlike the
		/// engine's keyboard, which raises KeyUp when a key goes up.
		/// </summary>
		public void Release(Key key)
		{
			down.Remove(key);
		}
	}

	/// <summary>
	/// Positions are screen pixels from the top-left corner.
	/// </summary>
	public class MouseInput
	{
		public Vector2 Position { get; private set; }

		public event EventHandler<MouseButtonEventArgs> ButtonDown;
		public event EventHandler<MouseButtonEventArgs> ButtonUp;
		public event EventHandler<MouseMoveEventArgs> Move;
		public event EventHandler<MouseWheelEventArgs> WheelChanged;

		public void MoveTo(Vector2 position)
		{
			Vector2 delta = position - Position;
			Position = position;
			Move?.Invoke(this, new MouseMoveEventArgs(position, delta));
		}

		public void Press(MouseButton button)
		{
			ButtonDown?.Invoke(this, new MouseButtonEventArgs(button, Position));
		}

		public void Release(MouseButton button)
		{
			ButtonUp?.Invoke(this, new MouseButtonEventArgs(button, Position));
		}

		public void Wheel(float delta)
		{
			WheelChanged?.Invoke(this, new MouseWheelEventArgs(delta));
		}
	}
}
