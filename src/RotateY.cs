using UnityEngine;

[System.Serializable]
public class RotateY : MonoBehaviour
{
	
	public void Start()
	{
		
	}
	
	public void Update()
	{
		// Adds one degree of yaw per second regardless of frame rate, so a full turn takes 360
		// seconds.
		float num = transform.rotation.eulerAngles.y + 1 * Time.deltaTime;
		Quaternion quaternion2 = transform.rotation;
		Vector3 vector = quaternion2.eulerAngles;
		float num3;
		vector.y = num3 = num;
		Vector3 vector2;
		quaternion2.eulerAngles = vector2 = vector;
		Quaternion quaternion3;
		// Quaternion is a struct, so the angle is changed on a local copy and then assigned back
		// as a whole.
		transform.rotation = quaternion3 = quaternion2;
	}
	
	public void Main()
	{
		
	}
}
