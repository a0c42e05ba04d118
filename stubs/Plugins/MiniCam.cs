// Stand-in for NatCam's MiniCam example: starts the front camera and reports it loaded a frame later.
using System;
using System.Collections;
using UnityEngine;
using NatCamU.Core;

namespace NatCamU.Examples
{
	public class MiniCam : MonoBehaviour
	{
		public event EventHandler OnCameraLoaded;

		void Start()
		{
			NatCam.Camera = DeviceCamera.FrontCamera;
			StartCoroutine(Load());
		}

		IEnumerator Load()
		{
			yield return null;
			if (OnCameraLoaded != null)
				OnCameraLoaded(this, EventArgs.Empty);
		}

		public void SwitchCamera()
		{
			NatCam.Camera = NatCam.Camera == DeviceCamera.FrontCamera ? DeviceCamera.RearCamera : DeviceCamera.FrontCamera;
		}
	}
}
