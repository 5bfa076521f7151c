/*
 * Mirrors a toggle button into PlayerPrefs under the key in setting: Start turns it on only when
 * the stored text is "True", and ToggleValue saves IsOn.ToString().
 */
using UnityEngine;

public class Settings : MonoBehaviour {
	
	private tk2dUIToggleButton button;
	public string setting = string.Empty;
	// Use this for initialization
	void Start () {
		button = (tk2dUIToggleButton)GetComponent( typeof( tk2dUIToggleButton ) );
		
		if(PlayerPrefs.HasKey(setting)){
			button.IsOn=(PlayerPrefs.GetString(setting)=="True")?true:false;
		}
		
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ToggleValue(){
		print(button.IsOn);
		PlayerPrefs.SetString(setting,button.IsOn.ToString());
		
	}
}
