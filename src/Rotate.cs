/*
 * Each frame, turns its object around an axis given in its own local space, pivoting on
 * rotationCenter or on its own position when none is set.
 */
using UnityEngine;

public class Rotate : MonoBehaviour 
{
	public Vector3 rotateAround;
	public float rotationSpeed;
	public Transform rotationCenter;

	void Update () 
    {
		transform.RotateAround (rotationCenter == null ? transform.position : rotationCenter.position, transform.TransformDirection(rotateAround), Time.deltaTime * rotationSpeed);
	}
}
