// Stand-in for the Unity engine: Input (touches, mouse button 0 and gyro as the host sets them; the mouse axes follow touch 0).
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public class Gyroscope
	{
		public bool enabled { get; set; }
		public Quaternion attitude { get; internal set; } = Quaternion.identity;
	}

	public static class Input
	{
		internal static Vector2[] held;
		static Vector2[] last;
		static Touch[] touches = new Touch[0];
		static bool down, up;

		public static Gyroscope gyro { get; private set; } = new Gyroscope();
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		// As on a device where touch 0 moves the simulated mouse: its movement in pixels times the axes' default sensitivity 0.1.
		public static float GetAxis(string axisName) { return touches.Length == 0 ? 0f : axisName == "Mouse X" ? touches[0].deltaPosition.x * 0.1f : axisName == "Mouse Y" ? touches[0].deltaPosition.y * 0.1f : 0f; }

		internal static void Advance()
		{
			down = held != null && last == null;
			up = held == null && last != null;
			Vector2[] now = held ?? last ?? new Vector2[0];
			touches = new Touch[now.Length];
			for (int i = 0; i < now.Length; i++)
			{
				bool old = last != null && i < last.Length;
				touches[i] = new Touch
				{
					fingerId = i,
					position = now[i],
					deltaPosition = old && held != null ? now[i] - last[i] : Vector2.zero,
					phase = held == null ? TouchPhase.Ended : !old ? TouchPhase.Began : now[i] != last[i] ? TouchPhase.Moved : TouchPhase.Stationary
				};
			}
			last = held;
		}

		internal static void Reset()
		{
			held = last = null;
			touches = new Touch[0];
			down = up = false;
			gyro = new Gyroscope();
		}
	}
}
