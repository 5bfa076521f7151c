/*
 * Prepares store and saved defaults at startup: it starts the Soomla store unless it is already
 * running, keeps the screen awake, and can wipe all PlayerPrefs. It then seeds AFF_TOTAL with 0 if
 * absent, marks the chicken unlocked and rewrites each other animal's unlock cost on every run.
 */
using UnityEngine;
using Soomla.Store;

public class NeverSleep : MonoBehaviour {
	public bool clearAllSettings;
	public bool useCash;
	public float cash;
	
	// Use this for initialization
	void Start () {
		
		if(!SoomlaStore.Initialized){
			SoomlaStore.Initialize(new AFF_ASSETS());
		}
	
		
		
		// The screen stays on.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		if(clearAllSettings){
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("chicken-unlocked",1);
			
		}
		
		if(!PlayerPrefs.HasKey("AFF_TOTAL")){
			PlayerPrefs.SetFloat("AFF_TOTAL",0);
		}
		
		
		PlayerPrefs.SetInt("chicken-unlocked",1);
		
		
		PlayerPrefs.SetInt("dog-unlocked-cost",800);
		PlayerPrefs.SetInt("pig-unlocked-cost",2500);
		PlayerPrefs.SetInt("sheep-unlocked-cost",4000);
		PlayerPrefs.SetInt("cat-unlocked-cost",6500);
		PlayerPrefs.SetInt("rabbit-unlocked-cost",8000);
		PlayerPrefs.SetInt("squirel-unlocked-cost",8500);
		PlayerPrefs.SetInt("racoon-unlocked-cost",9000);
		PlayerPrefs.SetInt("horse-unlocked-cost",10000);
		
				
		
		//set cash only for debugging purposes
		if(useCash){
			// Runs after the seeding above, so the inspector's cash replaces whatever total was
			// saved.
			PlayerPrefs.SetFloat("AFF_TOTAL", cash);	
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	
}
