// Stand-in for the Unity engine: immediate-mode GUI (a button is "pressed" when the host clicked its label) and the profiler.
namespace UnityEngine
{
	public static class GUI
	{
		public static bool Button(Rect position, string text)
		{
			return EngineHost.ConsumeClick(text);
		}
	}
}

namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		public static long GetTotalAllocatedMemory()
		{
			return System.GC.GetTotalMemory(false);
		}
	}
}

namespace UnityEngine.Rendering
{
	// OnFrameEndHandler imports this namespace; nothing in it is used.
	internal static class NamespaceMarker { }
}
