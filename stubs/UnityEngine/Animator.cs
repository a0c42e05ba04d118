// Stand-in for the Unity engine: animators, clips and legacy Animation. A state is named after its clip slot in the
// override controller (or its base); a base-less override controller's first slot is the default state; states are entered at once.
// The controller's transitions (a bool's value, or the end of the state's clip) are taken as frames run; a clip's events go to
// the animator's object by SendMessage as the state's time passes them; a disabled animator goes back to the default state.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum AnimatorCullingMode { AlwaysAnimate = 0 }

	public sealed class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
	}

	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
		public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
	}

	public class RuntimeAnimatorController : Object
	{
		readonly List<(string from, string to, string condition, bool value)> transitions = new List<(string, string, string, bool)>();

		internal virtual string DefaultState { get { return null; } }
		internal virtual AnimationClip Clip(string state) { return null; }
		internal virtual List<(string from, string to, string condition, bool value)> Transitions { get { return transitions; } }

		// What the editor's state machine declares: from one state to another when the bool condition has the value,
		// or, with no condition, when the state's clip ends.
		public void AddTransition(string from, string to, string condition = null, bool value = true)
		{
			transitions.Add((from, to, condition, value));
		}
	}

	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public AnimationClip this[string name]
		{
			get { return Clip(name); }
			set { overrides[name] = value; }
		}

		internal override string DefaultState { get { return runtimeAnimatorController != null ? runtimeAnimatorController.DefaultState : overrides.Keys.FirstOrDefault(); } }
		internal override List<(string from, string to, string condition, bool value)> Transitions { get { return runtimeAnimatorController != null ? runtimeAnimatorController.Transitions : base.Transitions; } }

		internal override AnimationClip Clip(string state)
		{
			return state != null && overrides.TryGetValue(state, out AnimationClip clip) ? clip : runtimeAnimatorController?.Clip(state);
		}
	}

	public struct AnimatorStateInfo
	{
		internal string state;

		public float normalizedTime { get; internal set; }

		public bool IsName(string name)
		{
			return state != null && state == name;
		}
	}

	public struct AnimatorClipInfo
	{
		public AnimationClip clip { get; internal set; }
	}

	public class Animator : Behaviour
	{
		RuntimeAnimatorController controller;
		string state;
		float time;
		readonly List<string> flags = new List<string>();

		public AnimatorCullingMode cullingMode { get; set; }

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return controller; }
			set
			{
				if (value != controller)
				{
					controller = value;
					state = value?.DefaultState;
					time = 0f;
				}
			}
		}

		float StateLength()
		{
			AnimationClip clip = controller?.Clip(state);
			return clip != null && clip.length > 0f ? clip.length : 1f;
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			if (controller?.Clip(stateName) != null)
			{
				state = stateName;
				time = normalizedTime;
			}
		}

		public void SetTrigger(string name)
		{
			if (controller?.Clip(name) == null)
			{
				SetBool(name, true);
				return;
			}
			state = name;
			time = 0f;
		}

		public void ResetTrigger(string name) { flags.Remove(name); }
		public bool GetBool(string name) { return flags.Contains(name); }

		public void SetBool(string name, bool value)
		{
			flags.Remove(name);
			if (value)
			{
				flags.Add(name);
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { state = state, normalizedTime = time };
		}

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo();
		}

		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			AnimationClip clip = controller?.Clip(state);
			return clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = clip } };
		}

		internal override void EngineFrame()
		{
			if (state != null)
			{
				float length = StateLength(), from = time * length;
				time += Time.deltaTime / length;
				foreach (AnimationEvent e in controller.Clip(state)?.events ?? System.Array.Empty<AnimationEvent>())
				{
					if (e.time >= from && e.time < time * length)
					{
						SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
					}
				}
				foreach (var t in controller.Transitions)
				{
					if (t.from == state && (t.condition == null ? time >= 1f : GetBool(t.condition) == t.value))
					{
						state = t.to;
						time = 0f;
						break;
					}
				}
			}
		}

		internal override void Disable()
		{
			base.Disable();
			state = controller?.DefaultState;
			time = 0f;
		}
	}

	public class Animation : Behaviour
	{
		readonly List<AnimationClip> clips = new List<AnimationClip>();
		AnimationClip playing;
		float time;

		public AnimationClip clip { get; set; }
		public bool isPlaying { get { return playing != null; } }

		public void AddClip(AnimationClip clip, string newName)
		{
			clips.Add(clip);
		}

		public bool Play()
		{
			playing = clips.Contains(clip) ? clip : null;
			time = 0f;
			return playing != null;
		}

		internal override void EngineFrame()
		{
			if (playing != null && (time += Time.deltaTime) >= playing.length)
			{
				playing = null;
			}
		}
	}
}
