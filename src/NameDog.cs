/*
 * Lets the player name the selected animal the first time it is chosen, then moves on to the
 * "extra" scene. Start reads the selected animal from PlayerPrefs. If a name is already saved
 * under that animal's key, it loads the scene at once. Otherwise it shows the naming objects and
 * waits for the play button, whose click saves the typed name and loads the scene a second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class NameDog : MonoBehaviour {
	
	public tk2dTextMesh textInput;
	public GameObject[] loadObjects;
	public GameObject[] animals;
	private bool pressed;
	public tk2dUIItem playButton;
	private string animal;
	private string name=string.Empty;
	
	// Use this for initialization
	void Start () {
		
		if(playButton!=null){
			playButton.OnClick += StartGame;	
		}
		animal = PlayerPrefs.GetString("selectedAnimal");
		if(PlayerPrefs.HasKey(animal)){
			Application.LoadLevelAsync("extra");
		}
		else{
			foreach(GameObject obj in loadObjects){
				obj.SetActive(true);
			}
		}
		
		// The loop variable hides the field, so the field is reached as this.animal.
		foreach(GameObject animal in animals){
			if(animal.name==this.animal){
				animal.SetActive(true);
			}
		}
			
	}
	
	// Update is called once per frame
	void Update () {
	
	}	
	
	public void InputName(){
		
	}
	
	//StartGame
	public void StartGame(){
		
       string nameID = textInput.text;

        PlayerPrefs.SetString(animal,nameID);
		// The key is the animal plus "Generation", e.g. "dogGeneration".
		PlayerPrefs.SetInt(animal+"Generation",1);
		foreach(GameObject obj in loadObjects){
			obj.SetActive(false);
		}
		
		
        StartCoroutine(ContinueGame());
	}
	
	IEnumerator ContinueGame(){
		
        yield return new WaitForSeconds(1F);
        Application.LoadLevelAsync("extra");		
	}
}
