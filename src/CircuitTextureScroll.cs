/*
 * Scrolls the particle material's texture vertically at partTextureScrollSpeed units per second
 * and wraps the offset back to zero once it reaches -1.
 */
using UnityEngine;

public class CircuitTextureScroll : MonoBehaviour
{

	ParticleSystem ps;

	Material particleMaterial;

	Vector2 partOffset;
	
	public float partTextureScrollSpeed = -1;

	void Start() {
		ps = GetComponent<ParticleSystem>();
		particleMaterial = ps.GetComponent<Renderer>().material;
		partOffset = particleMaterial.mainTextureOffset;
	}

	void LateUpdate() {
		//update textureOffset
		partOffset.y += partTextureScrollSpeed * Time.deltaTime;
		
		if (partOffset.y <= -1) {
			partOffset.y = 0;
		}
		particleMaterial.mainTextureOffset = partOffset;
	}
}
