/*
 * Lazily attaches a CoroutineProvider to the scene object named "FilterCoroutine" and returns that
 * same instance on later calls.
 */
using UnityEngine;

public class CoroutineProvider : MonoBehaviour 
{
	private static CoroutineProvider instance=null;
	public static CoroutineProvider Instance(){
		if (instance == null) {
			instance = GameObject.Find ("FilterCoroutine").AddComponent<CoroutineProvider> ();
		}
		return instance;
	}
}
