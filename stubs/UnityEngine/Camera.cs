// Stand-in for the Unity engine: cameras and the image-effect step (OnRenderImage) of the player loop.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static RenderTexture source, destination;

		public static Camera main { get { return Array.Find(FindObjectsOfType<Camera>(), c => c.enabled && c.gameObject.tag == "MainCamera"); } }
		public float fieldOfView { get; set; } = 60f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float half = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * position.z;
			return transform.position + transform.rotation * new Vector3((position.x * 2f - 1f) * half * aspect, (position.y * 2f - 1f) * half, position.z);
		}

		[ModuleInitializer]
		internal static void RegisterRenderStep()
		{
			EngineHost.RenderStep = Render;
		}

		static void Render()
		{
			foreach (Camera camera in FindObjectsOfType<Camera>())
			{
				if (!camera.enabled)
				{
					continue;
				}
				if (source == null || source.width != Screen.width || source.height != Screen.height)
				{
					source = new RenderTexture(Screen.width, Screen.height, 24);
					destination = new RenderTexture(Screen.width, Screen.height, 24);
				}
				// The source texture holds no rendered scene, only cleared pixels, so image
				// effects receive a blank source where Unity passes the camera's rendered frame.
				source.pixels = null;
				foreach (MonoBehaviour behaviour in camera.GetComponents<MonoBehaviour>())
				{
					MethodInfo effect = EngineHost.FindMethod(behaviour.GetType(), "OnRenderImage", 2);
					if (effect != null && behaviour.enabled)
					{
						EngineHost.Invoke(behaviour, effect, new object[] { source, destination });
						(source, destination) = (destination, source);
					}
				}
			}
		}
	}
}
