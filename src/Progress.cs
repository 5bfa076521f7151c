using UnityEngine;

[System.Serializable]
public class Progress : MonoBehaviour {
	public int startValue=10;
	// Use this for initialization
	void Start () {
	}
	// Update is called once per frame
	void Update () {

	}
	
	public void UpdateValue() {
		StartCoroutine (ChangeValue());
	}
	
	/// <summary>
	/// Counts down one unit per second without end; startValue keeps falling below zero.
	/// </summary>
	public System.Collections.IEnumerator ChangeValue() {
		yield return new WaitForSeconds(1);
		startValue -= 1;		
		UpdateValue ();		
	}
}
