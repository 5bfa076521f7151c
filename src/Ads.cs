/*
 * A component whose Start, Update and Main methods are all empty.
 */
using UnityEngine;

[System.Serializable]
public class Ads : MonoBehaviour
{
	
	public void Start()
	{
		
	}
	
	public void Update()
	{
		
	}
	
	public void Main()
	{
		
	}
}
