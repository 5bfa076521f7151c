/*
 * Spawns falling objects on a frame-counted timer. Start saves the base timer and runs delayStart,
 * which after delayTimer seconds loads the countdown and enables it. LateUpdate decrements the
 * countdown each frame and, at zero, spawns one object from objects above positions with a random
 * downward velocity. Unless ignoreMaxCount is set, spawning waits while the live 'bad' plus 'tire'
 * objects exceed a limit, and both that limit and the fall-speed range grow every fifth spawn.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class GenerateFallingObjects : MonoBehaviour
{
	public int maxSpawns = 10;
	
	private bool genTimerOn;
	
	private int genTimerOnValue;
	
	private int orgGenTimer;
	
	public bool randomObject;
	
	public Transform[] objects;
	
	public GameObject positions;
	
	public bool randomGenTimer;
	
	public int genTimer = 500;
	
	public int delayTimer;
	
	private int count;
	
	public bool randomPosition = true;
	
	public GameObject connection;
	
	public GameObject networkSpawnObject;
	
	private int increaseDifficulty = 2;
	
	private int increaseSpeed = 5;
	
	private int timeToIncrease;
	
	public bool ignoreMaxCount;
	
	public int left = -10;
	
	public int right = 10;
	
	public void Start()
	{
		orgGenTimer = genTimer;
		StartCoroutine_Auto(delayStart());
	}
	
	public void Update()
	{
		
	}
	
	public System.Collections.IEnumerator delayStart()
	{
		yield return new WaitForSeconds(delayTimer);
		genTimerOnValue = genTimer;
		genTimerOn = true;
	}
	
	public void changeAmount(object valueAmount)
	{
		maxSpawns = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(valueAmount);
	}
	
	private System.Collections.IEnumerator changeCollider(Collider colliderObject)
	{
		colliderObject.enabled = false;
		yield return new WaitForSeconds(0.5f);
		colliderObject.enabled = true;
	}
	
	public void LateUpdate()
	{
		if (genTimerOn)
		{
			if (genTimerOnValue <= 0 && count < maxSpawns)
			{
				if (!ignoreMaxCount)
				{
					int badCount = GameObject.FindGameObjectsWithTag("bad").Length;
					int tireCount = GameObject.FindGameObjectsWithTag("tire").Length;
					int hazardCount = badCount + tireCount;
					// Returning before the decrement keeps the countdown at or below zero, so the
					// spawn is retried next frame.
					if (hazardCount > increaseDifficulty) return;
					timeToIncrease++;
					// timeToIncrease passes 4 on every fifth spawn, so a limit of 2 and speed
					// bound of 5 become 3 and 10.
					if (increaseDifficulty < 6 && timeToIncrease > 4)
					{
						timeToIncrease = 0;
						increaseDifficulty++;
						increaseSpeed += 5;
					}
				}
				genTimerOn = false;
				count++;
				// Integer Range excludes its upper end, so the default offset runs from -10 to 9.
				int offset = !randomPosition ? 0 : UnityEngine.Random.Range(left, right);
				float x = positions.transform.position.x + offset;
				float y = positions.transform.position.y;
				Vector3 position = new Vector3(x, y, positions.transform.position.z);
				// This starts at 2 to 4, since the upper bound is exclusive.
				int fallSpeed = UnityEngine.Random.Range(increaseDifficulty, increaseSpeed);
				if (objects.Length > 0 && positions)
				{
					Transform spawned;
					Collider spawnedCollider;
					if (randomObject)
					{
						int index = UnityEngine.Random.Range(0, objects.Length);
						spawned = (Transform)UnityEngine.Object.Instantiate(objects[index], position, positions.transform.rotation);
						spawned.GetComponent<Rigidbody>().velocity = new Vector3(0, -fallSpeed, 0);
						spawnedCollider = spawned.GetComponent<Collider>();
					}
					else
					{
						spawned = (Transform)UnityEngine.Object.Instantiate(objects[0], position, positions.transform.rotation);
						spawned.GetComponent<Rigidbody>().velocity = new Vector3(0, -fallSpeed, 0);
						spawnedCollider = spawned.GetComponent<Collider>();
					}
					// The new object's collider stays off for its first half second.
					StartCoroutine_Auto(changeCollider(spawnedCollider));
				}
				// Picks from orgGenTimer up to one less than twice it, for example 500 to 999.
				if (randomGenTimer) genTimer = UnityEngine.Random.Range(orgGenTimer, orgGenTimer * 2);
				genTimerOnValue = genTimer;
				genTimerOn = true;
			}
			// This also runs on the spawn frame, so a reload of 500 leaves 499.
			genTimerOnValue--;
		}
		if (count > maxSpawns) genTimerOn = false;
	}
	
	public void Main()
	{
		
	}
}
