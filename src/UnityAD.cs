using UnityEngine.Advertisements;

// Shows an ad through the ads service.
public class UnityAD {
	
	public void showAd(){
		Advertisement.Show();
	}
}
