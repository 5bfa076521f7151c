/*
 * Turns the object about its y axis by one degree per second, set through Euler angles each frame.
 */
using UnityEngine;

[System.Serializable]
public class RotateY : MonoBehaviour
{
	
	public void Start()
	{
		
	}
	
	public void Update()
	{
		Quaternion rotation = transform.rotation;
		Vector3 angles = rotation.eulerAngles;
		angles.y += 1 * Time.deltaTime;
		rotation.eulerAngles = angles;
		transform.rotation = rotation;
	}
	
	public void Main()
	{
		
	}
}
