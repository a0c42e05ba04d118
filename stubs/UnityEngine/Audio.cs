// Stand-in for the Unity engine: audio clips and sources (playback time runs, nothing is heard).
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		int samples, frequency;

		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
		}

		internal static AudioClip FromFile(string name, byte[] data)
		{
			AudioClip clip = new AudioClip { name = name };
			int channels = 1, bits = 16;
			// Only a RIFF (WAV) header is parsed, and any other data leaves frequency at zero and
			// length at 0, whereas Unity also decodes Ogg, MP3 and other formats.
			for (int i = 12; i + 8 <= data.Length && data[0] == 'R'; i += 8 + BitConverter.ToInt32(data, i + 4))
			{
				if (data[i] == 'f' && data[i + 1] == 'm')
				{
					channels = BitConverter.ToInt16(data, i + 10);
					clip.frequency = BitConverter.ToInt32(data, i + 12);
					bits = BitConverter.ToInt16(data, i + 22);
				}
				else if (data[i] == 'd' && data[i + 1] == 'a')
				{
					clip.samples = BitConverter.ToInt32(data, i + 4) / (channels * bits / 8);
					break;
				}
			}
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		AudioClip current;

		public AudioClip clip { get { return current; } set { current = value; Stop(); } }
		public float time { get; set; }
		public bool isPlaying { get; private set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }

		public void Play() { isPlaying = current != null; }
		public void Pause() { isPlaying = false; }

		public void Stop()
		{
			isPlaying = false;
			time = 0f;
		}

		internal override void EngineFrame()
		{
			if (!isPlaying || AudioListener.pause)
			{
				return;
			}
			time += EngineHost.FrameTime;
			if (time >= current.length)
			{
				if (loop && current.length > 0f)
				{
					time %= current.length;
				}
				else
				{
					Stop();
				}
			}
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;

		internal static void Reset()
		{
			volume = 1f;
			pause = false;
		}
	}
}
