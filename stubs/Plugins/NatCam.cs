// Stand-in for NatCam: the device cameras and the video recorder, which writes a plain text file
// (a header line and the number of frames it recorded) instead of a video.
using System;
using System.IO;
using UnityEngine;

namespace NatCamU.Core
{
	public enum Facing { Front, Rear }

	public enum Switch { Off, On }

	public class DeviceCamera
	{
		public static readonly DeviceCamera FrontCamera = new DeviceCamera(Facing.Front);
		public static readonly DeviceCamera RearCamera = new DeviceCamera(Facing.Rear);

		public Facing Facing { get; private set; }
		public Switch TorchMode { get; set; }

		DeviceCamera(Facing facing)
		{
			Facing = facing;
		}
	}

	public static class NatCam
	{
		static int width, height, bitrate, pitch, streams, startFrame;
		static string path;
		static Action<string> callback;

		public static DeviceCamera Camera { get; set; }
		public static bool IsRecording { get; private set; }

		public static class Implementation
		{
			public static bool HasPermissions { get { return Application.HasUserAuthorization(UserAuthorization.WebCam); } }
		}

		public static void InitRecording(int width, int height)
		{
			NatCam.width = width;
			NatCam.height = height;
		}

		public static void StartRecording(int texture, int bitrate, int flags, string path, Action<string> callback, int pitch, int streams)
		{
			NatCam.bitrate = bitrate;
			NatCam.path = path;
			NatCam.callback = callback;
			NatCam.pitch = pitch;
			NatCam.streams = streams;
			startFrame = Time.frameCount;
			IsRecording = true;
		}

		public static void StopRecording(string info)
		{
			if (!IsRecording)
				return;
			IsRecording = false;
			File.WriteAllText(path, "NatCam recording " + width + "x" + height + " bitrate " + bitrate + " pitch " + pitch + " streams " + streams + "\nframes " + (Time.frameCount - startFrame) + "\n");
			callback(path);
		}
	}
}

namespace NatCamU.Builder
{
	// The scripts import this namespace; nothing in it is used.
	static class NamespaceMarker { }
}
