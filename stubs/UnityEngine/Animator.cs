// Stand-in for the Unity engine: animators, clips and legacy Animation. A state is named after its clip slot in the
// override controller (or its base); a base-less override controller's first slot is the default state; states are entered at once.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum AnimatorCullingMode { AlwaysAnimate = 0 }

	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class RuntimeAnimatorController : Object
	{
		internal virtual string DefaultState { get { return null; } }
		internal virtual AnimationClip Clip(string state) { return null; }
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
				time += Time.deltaTime / StateLength();
			}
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
