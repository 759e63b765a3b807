/*
 * Spins the object about its local z axis at _angularSpeed degrees per second.
 */
using UnityEngine;

public class RotateUpdate : MonoBehaviour
{
	[SerializeField] private float _angularSpeed = 45F;
	
	void Update()
	{
		transform.Rotate(Vector3.forward,  _angularSpeed * Time.deltaTime);
	}
}
