/*
 * Fills this object's text mesh with a worldwide score. Start runs a coroutine that asks a web
 * service for the score, sending the name saved for the animal key along with the level and
 * version. A reply that parses as a number is shown after "WORLDWIDE: ", and any other reply is
 * shown as sent. Two other paths write the same label and highScore field: one from leaderboard
 * values kept in PlayerPrefs, and one from a Game Center leaderboard after authentication.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;
using System.Security.Permissions;

public class OnlineScore : MonoBehaviour {

    protected string highScore = string.Empty;
    public tk2dTextMesh onlineText;


    private bool levelMoveLeft = false;
    private bool levelMoveRight = false;
    private int movetime = 11;


    public string level = "1";
    public string animal = "dog";
    public string authId = "YOUR_AUTH_ID";
    public string version = "1";
    public string url = "http://scores.example/Rope2RopeServices/AFF_SCORES.aspx";


    // Use this for initialization
    void Start () {
     // The public field is replaced by the text mesh found on this same object.
     onlineText = (tk2dTextMesh)GetComponent( typeof( tk2dTextMesh ) );	

        StartCoroutine(GetConnectionFromWeb());
   		
	}
	
	// Update is called once per frame
	void Update () {
	   
	}
	
      IEnumerator GetConnectionFromWeb()
    {
        // The animal field is used as a PlayerPrefs key, which gives the name stored for that
        // animal, or an empty string if none is saved.
        string animalname = PlayerPrefs.GetString(animal);

        // Only the player-typed name is URL-escaped; the other fields go in as they are.
        WWW www = new WWW(this.url+"?auth_id="+authId+"&portal_id="+level+"&version_id="+version+"&name_id="+WWW.EscapeURL(animalname));
        
        yield return www;
        highScore=www.text.TrimStart().TrimEnd();

        float onlineScore = 0.0f;
        // A reply such as "1234" shows "WORLDWIDE: 1234", while an error page or empty reply is
        // displayed unchanged.
        bool onlineScoreIsValue = float.TryParse(highScore, out onlineScore);

        onlineText.text = onlineScoreIsValue?"WORLDWIDE: "+onlineScore:highScore;
    }

    /// <summary>
    /// For example, 125.3 secs gives remaining 125.3 and minutes 2. Seconds comes to 5.3, which is
    /// rounded up to 6 and padded to "06", giving "2:06".
    /// </summary>
    string secondsToTime(float secs){
        float hours = Mathf.Floor(secs / 3600);
        float remaining = secs % 3600;
        float minutes = Mathf.Floor(remaining / 60);
        float seconds = remaining%60;
        float wholeSeconds = Mathf.Ceil(seconds);    
        string secondsText = wholeSeconds > 9 ? wholeSeconds.ToString() : "0"+wholeSeconds.ToString();

        return minutes.ToString()+":"+secondsText;
    }

      IEnumerator GetLatestScore()
    {
        yield return new WaitForSeconds(1.0f);
        highScore = PlayerPrefs.GetString("currentLeaderBoardScore");

        string leaderUsername = PlayerPrefs.GetString("currentLeaderBoardName");
        float onlineScore = 0.0f;
        bool onlineScoreIsValue = float.TryParse(highScore, out onlineScore);

        onlineText.text = onlineScoreIsValue ? "WORLDWIDE: " + onlineScore : highScore;

        // Resetting to "0" means a later read shows 0 unless a new score is stored first.
        PlayerPrefs.SetString("currentLeaderBoardScore", "0");
    }

    #region GameCenter
    /// <summary>
    /// On success it goes on to load the leaderboard scores.
    /// </summary>
    void ProcessAuthentication(bool success) {
        if (success) {
            Debug.Log ("Authenticated, checking achievements");

            DoLeaderboard();
        }
        else
            Debug.Log ("Failed to authenticate with Game Center.");
    }


    #endregion
    
    #region Leaderboard
    
    private static UnityEngine.SocialPlatforms.ILeaderboard m_Leaderboard = null;

    void DoLeaderboard()
    {
        string animal = PlayerPrefs.GetString("selectedAnimal");

        string LEADERBOARD_ID = "ca_calrefen_leaderboard_"+animal;
        
        // loads and displays highest scoring players on the leaderboard
        // It also gets the score and user for the current player
        m_Leaderboard.LoadScores(result => DidLoadLeaderboard(result));
    }
    
    // updates label with current leaderboard info
    private void DidLoadLeaderboard(bool result)
    {
        Debug.Log("Received " + m_Leaderboard.scores.Length + " scores");
        // Takes the first entry's formatted value, or "0" when the board returned no scores.
        if (m_Leaderboard.scores.Length > 0) {
            highScore = m_Leaderboard.scores[0].formattedValue;
        }
        else {
            highScore = "0";
        }

        float onlineScore = 0.0f;
        bool onlineScoreIsValue = float.TryParse(highScore, out onlineScore);
        // This path labels the score "Worldwide: " in mixed case.
        onlineText.text = onlineScoreIsValue ? "Worldwide: " + onlineScore : highScore;
    }
    
    #endregion




}
