// Stand-in for the Unity engine: MonoBehaviour (coroutines, Invoke) and the yield instructions.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = EngineHost.FindMethod(GetType(), methodName, value != null ? 1 : 0) ?? EngineHost.FindMethod(GetType(), methodName, value != null ? 0 : 1);
			if (m != null)
				return Begin(gameObject.Live ? (IEnumerator)EngineHost.Invoke(this, m, m.GetParameters().Length == 0 ? null : new[] { value }) : null, methodName);
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		Coroutine Begin(IEnumerator routine, string method)
		{
			if (gameObject.Live)
				return EngineHost.StartRoutine(this, routine, method);
			Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
			return null;
		}

		public void StopCoroutine(IEnumerator routine) { EngineHost.StopRoutines(this, c => c.routine == routine); }
		public void StopCoroutine(string methodName) { EngineHost.StopRoutines(this, c => c.method == methodName); }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			MethodInfo m = EngineHost.FindMethod(GetType(), methodName, 0);
			if (m is null)
				Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
			else
				EngineHost.Timers.Add(new Timer { owner = this, method = m, at = Time.Now + time, rate = repeatRate });
		}

		public void CancelInvoke() { EngineHost.Timers.RemoveAll(t => t.owner == this); }
		public void CancelInvoke(string methodName) { EngineHost.Timers.RemoveAll(t => t.owner == this && t.method.Name == methodName); }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal object wait;
		internal int frame;
		internal double until;
		internal bool done;
	}

	public class AsyncOperation
	{
		/// <summary>
		/// Always true here, unlike Unity, where isDone stays false until the operation has
		/// finished.
		/// </summary>
		public virtual bool isDone { get { return true; } }
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
