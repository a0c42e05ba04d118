// Stand-in for Live2D Cubism's rendering namespace: MACFrontCameraManager imports it and uses nothing from it.
namespace Live2D.Cubism.Rendering
{
	static class NamespaceMarker { }
}
