/*
 * Moves an object back and forth along x and can launch power-ups as it passes the origin. Start
 * loads the power-up prefab and starts Run, which waits a random time, runs for 5 seconds, stops,
 * and rolls whether this pass throws. RunAgain then mirrors the x scale and repeats. Update spawns
 * passes power-ups when the object is just right of x = 0 and no 'powerup' object exists.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class KidRunning : MonoBehaviour
{
	public int direction = -1;
	
	private int passes;
	
	public int runningSpeed = 20;
	
	private bool thrown;
	
	public int[] randomRunningRange;
	
	public bool throwPowerUps;
	
	private GameObject powerEffect;
	
	public void Start()
	{
		powerEffect = Resources.Load("prefab/powerObj", typeof(GameObject)) as GameObject;
		StartCoroutine_Auto(Run());
	}
	
	public void Update()
	{
		// Only acts while x is above 0 and below 0.1.
		if (!(transform.position.x <= 0))
			if (!(transform.position.x >= 0.1f) && GameObject.FindGameObjectsWithTag("powerup").Length == 0)
			{
				if (!thrown || !throwPowerUps) return;
				for (int i = 0; i < passes; i++)
				{
					int offset = UnityEngine.Random.Range(-10, 10);
					Vector3 position = new Vector3(transform.position.x + offset, 1, 0);
					GameObject powerUp = UnityEngine.Object.Instantiate(powerEffect, position, transform.rotation) as GameObject;
					powerUp.GetComponent<Rigidbody>().velocity = new Vector3(0, 8, 0);
				}
			}
	}
	
	public void RunAgain()
	{
		Flip();
		StartCoroutine_Auto(Run());
	}
	
	public void Flip()
	{
		Vector3 localScale = transform.localScale;
		localScale.x = localScale.x * -1;
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(localScale, null)) transform.localScale = localScale;
	}
	
	public System.Collections.IEnumerator Run()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(randomRunningRange[0], randomRunningRange[1]));
		GetComponent<Rigidbody>().velocity = new Vector3(runningSpeed * direction, 0, 0);
		direction *= -1;
		yield return new WaitForSeconds(5);
		GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
		// Range(1, 10) yields 1 to 9, so rolls of 6 to 9 throw: four chances in nine.
		int roll = UnityEngine.Random.Range(1, 10);
		thrown = roll > 5;
		if (thrown) passes++;
		RunAgain();
	}
	
	public void Main()
	{
		
	}
}
