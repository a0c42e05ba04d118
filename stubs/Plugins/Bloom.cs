// Stand-in for Standard Assets' Bloom image effect: a camera component the settings switch on and off.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Bloom : MonoBehaviour
	{
	}
}
