/*
 * Handles hits on the player animal. On start it reads the chosen animal and its hat from
 * PlayerPrefs, which set a number of spare lives, a bonus multiplier saved back to PlayerPrefs,
 * and a strength count. Hits from tagged objects use up a hat life first, then a strength point.
 * Only after both run out does the player die: the animal is hidden and GameOver is broadcast. A
 * "powerup" hit turns on the power object for about ten and a half seconds, and both hit handlers
 * ignore hits while it is on.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class KillByBox : MonoBehaviour {

	public GameObject dog;
	public SpriteRenderer dead;
	public GameObject game;
	private System.Array audioSources;
	private AudioSource yelp;
	private AudioSource boink;
	private AudioSource powermusic;
	private GameObject ouch;
	public GameObject[] effects;
	public GameObject knockOut;
	public  GameObject accessories;
	public GameObject progressBar;
	public GameObject power;
	public ParticleSystem[] powerup;
	private float musicPitch;
	private string selectedAnimal="";
	private string hat="";
	private int lives;
	private float strength;
	private float startstrength;
	private int extrabonus=1;
	private Progress progress;
	

	void Start() {
		progressBar = GameObject.FindWithTag("healthbar");
		selectedAnimal = PlayerPrefs.GetString ("selectedAnimal");
		// If the key is missing the hat becomes "empty", which skips the hat switch below and
		// leaves lives at 0 and extrabonus at 1.
		hat = PlayerPrefs.HasKey(selectedAnimal + "_hat") ? PlayerPrefs.GetString(selectedAnimal + "_hat") : "empty";

		// *******************************  extra stuff here

		if(hat!="empty"){
			// For example, "hat3" gives two lives and a bonus of 2, while any hat name not listed
			// here gets no lives.
			switch (hat) {
			case "hat1":
			case "hat2":
				lives=1;
				extrabonus=1;
				break;
			case "hat3":
			case "hat5":
				lives=2;
				extrabonus=2;
				break;
			case "hat6":
				lives=3;
				extrabonus=2;
				break;
			default:
				lives=0;
				extrabonus=1;
				break;
			}
		}
		// Saved even when there is no hat, in which case the stored value is 1.
		PlayerPrefs.SetInt("extrabonus",extrabonus);
		// ************ strength calculation here:
		switch (selectedAnimal) {
		case "chicken":
		case "rabbit":
		case "squirel":
			strength=0;
			break;
		case "dog":
		case "cat":
			strength=1;
			break;
		case "pig":
			strength=2;
			break;
		case "sheep":
			strength=5;
			break;
		case "racoon":
			strength=6;
			break;
		case "horse":
			strength=9;
			break;
		default:
			strength=0;
			break;
		}
		// Kept as the divisor for the health bar fraction: a sheep starts at 5, and after one hit
		// the bar is sent 4/5 = 0.8.
		startstrength=strength;

		// Animals with no strength have no health bar to show.
		if(progressBar!=null && strength<=0)
		   progressBar.SetActive(false);

		// *******************************  end extra stuff here:

		ouch   = Resources.Load("prefab/hurt",typeof(GameObject)) as GameObject;
		accessories = GameObject.FindWithTag("accessories");
		audioSources = GameObject.FindWithTag("MainCamera").GetComponents(typeof(AudioSource));
		// The camera's AudioSources are picked by index: 0 is the power music, 2 the yelp and 3
		// the boink. An index that is out of range gives null, and each later use checks for null.
		yelp = audioSources.Length > 2 ? audioSources.GetValue(2) as AudioSource : null;
		boink = audioSources.Length > 3 ? audioSources.GetValue(3) as AudioSource : null;
		powermusic = audioSources.Length > 0 ? audioSources.GetValue(0) as AudioSource : null;
		// The normal pitch is saved so a power-up can raise it by 0.2 and then restore it.
		musicPitch = powermusic != null ? powermusic.pitch : 0;
	}
	void Update() {
	}


	
	void OnParticleCollision(GameObject other){
		print(other.name);
		// Only a particle system named "BOOM" kills here, and it kills at once, ignoring any lives
		// or strength left.
		if (!power.activeSelf && other.name=="BOOM") {
			if(progressBar!=null)progressBar.BroadcastMessage("ChangeProgressValue",0);
			other.gameObject.tag = "badbox";
			dead.enabled = true;
			dog.GetComponent<Renderer> ().enabled = false;
			dog.GetComponent<Collider> ().enabled = false;
			GetComponent<Collider> ().enabled = false;
			GameObject[] emitters = effects;
			for ( var i = 0; i < emitters.Length; i++ )
				emitters[i].SetActive( true );
		 if(accessories!=null){
				foreach (Transform child in accessories.transform) {
					child.GetComponent<Renderer>().enabled = false;
				}
			}
			game.BroadcastMessage("GameOver");
			if (yelp != null && !yelp.isPlaying) {			
				yelp.Play ();
			}
		}
	}

	/// <summary>
	/// Because this returns IEnumerator, Unity runs it as a coroutine, so the waits below pause
	/// only this hit's handling.
	/// </summary>
	IEnumerator OnCollisionEnter(Collision other){
         if(power.activeSelf)
			yield break;
		// Integer Range excludes its upper bound, so the "ouch" effect appears at x from -12 to 11
		// and y from -5 to 9.
		int randomBloodX=UnityEngine.Random.Range(-12,12);
		int randomBloodY=UnityEngine.Random.Range(-5,10);
		Vector3 screenposition = new Vector3(randomBloodX, randomBloodY, 0);
		if (other.gameObject.tag == "bad" || other.gameObject.tag == "tire" || other.gameObject.tag == "poke") {
		// Hat lives are spent before strength, and death comes only when both are gone.
		if (lives > 0){
			lives--;
			other.gameObject.GetComponent<Collider> ().enabled = false;
			other.gameObject.BroadcastMessage("Explode");
		// When the last life goes, the hat gets a Rigidbody and ShowValue, which launches it
		// upward and destroys it after two seconds. The hat is then moved to the player's
		// grandparent, cloned at the player's position, and the original is hidden. While lives
		// remain, the hat instead shrinks by 0.1 in y.
		if (lives <= 0 && hat!="empty") {
			hat="empty";
				accessories.AddComponent(typeof(Rigidbody));
				accessories.AddComponent<ShowValue>();
				accessories.transform.parent=gameObject.transform.parent.transform.parent;
				GameObject accessories_clone = (GameObject)Instantiate(accessories,gameObject.transform.position, gameObject.transform.rotation);
				accessories.SetActive(false);
		} else accessories.gameObject.transform.localScale -= new Vector3(0, 0.1f, 0);
		
				// The knock-out visual stays on for one second between the Boink and Revive
				// broadcasts.
				if (knockOut != null) {
					 knockOut.SetActive(true);
					 if (boink != null && !boink.isPlaying) {			
						boink.Play ();
					 }
					 dog.BroadcastMessage ("Boink");
					 yield return new WaitForSeconds (1);
					 dog.BroadcastMessage ("Revive");

					 knockOut.SetActive (false);
				 } 
			}else if (strength>0){
				other.gameObject.GetComponent<Collider> ().enabled = false;
				strength-=1;
				if(progressBar!=null)progressBar.BroadcastMessage("ChangeProgressValue",strength/startstrength);
				
				GameObject ouch_obj = (GameObject)Instantiate(ouch,screenposition, Quaternion.Euler(0,0,0));
				ouch_obj.transform.parent=gameObject.transform.parent.transform.parent;
				if (knockOut != null) {
					 knockOut.SetActive(true);
					 if (boink != null && !boink.isPlaying) {			
						boink.Play ();
					 }
					 dog.BroadcastMessage ("Boink");
					 yield return new WaitForSeconds (1);
					 dog.BroadcastMessage ("Revive");

					 knockOut.SetActive (false);
				} 
			} else {
	// BAD =========================
				other.gameObject.tag = "badbox";
				dead.enabled = true;
				dog.GetComponent<Renderer> ().enabled = false;
				dog.GetComponent<Collider> ().enabled = false;
				GetComponent<Collider> ().enabled = false;
				GameObject[] emitters = effects;
				for ( var i = 0; i < emitters.Length; i++ )
					emitters[i].SetActive( true );
			if(accessories!=null){
					foreach (Transform child in accessories.transform) {
						child.GetComponent<Renderer>().enabled = false;
					}
				}
				game.BroadcastMessage("GameOver");
				if (yelp != null && !yelp.isPlaying) {			
					yelp.Play ();
					other.gameObject.BroadcastMessage("StopRotation");
				}
			}
		}
		else if (other.gameObject.tag == "powerup") {
			// The pitch is raised only if the music is already playing, and Play restarts it from
			// the beginning.
			if (powermusic != null && powermusic.isPlaying) {
				powermusic.Play();	
				powermusic.pitch=musicPitch+0.2f;
			}
			power.SetActive(true);
			power.BroadcastMessage("StartProgressOnPowerUp");
			foreach (ParticleSystem p in powerup)
					p.enableEmission = true;
			// Emission stops after 10 seconds and the power object turns off half a second later,
			// ending the window in which hits are ignored.
			yield return new WaitForSeconds (10);
			foreach (ParticleSystem p in powerup)
					p.enableEmission = false;
			 yield return new WaitForSeconds (0.5f);
			 power.SetActive(false);
			 
			if (powermusic != null && powermusic.isPlaying) powermusic.pitch=musicPitch;
		}
		else if (other.gameObject.tag == "poke") {
			if (yelp != null && !yelp.isPlaying) {			
				yelp.Play ();
			}

			dead.enabled = true;
			dog.GetComponent<Renderer> ().enabled = false;
			dog.GetComponent<Collider> ().enabled = false;
			GetComponent<Collider> ().enabled = false;
			game.BroadcastMessage("GameOver");
		}

		else if (other.gameObject.tag == "waste" && hat=="empty") { 
			// Waste only stuns the player when no hat is worn, and it never costs a life or
			// strength.
			if (knockOut != null) {
				knockOut.SetActive(true);
				if (boink != null && !boink.isPlaying) {			
					boink.Play ();
				}
				GameObject ouch_obj = (GameObject)Instantiate(ouch,screenposition, Quaternion.Euler(0,0,0));
				ouch_obj.transform.parent=gameObject.transform.parent.transform.parent;		
				other.gameObject.BroadcastMessage("StopRotation");
				dog.BroadcastMessage("Boink");
				yield return new WaitForSeconds(1);
				dog.BroadcastMessage("Revive");
				knockOut.SetActive(false);
			}

		}

	}

	/// <summary>
	/// Undoes the dead sprite and restores the animal's renderer and collider, but not this
	/// object's collider, the effects or the accessories.
	/// </summary>
	public void clearAnimations () {
		dead.enabled = false;
		dog.GetComponent<Renderer> ().enabled = true;	
		dog.GetComponent<Collider> ().enabled = true;
	}
}
