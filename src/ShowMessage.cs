/*
 * Drives the score and menu screens for the selected animal. It wires tk2d buttons to scene loads,
 * counts the run's score with a small pop animation, and at game over compares that score with a
 * fetched online best and a stored local best. Start reads the selected animal from PlayerPrefs,
 * derives the leaderboard id and the stored keys from it, and starts a web request whose trimmed
 * reply becomes highScore. GameOver bumps the animal's generation and the ad counter.
 * GetConnectionFromWeb then picks a bonus, adds the multiplied score to the stored total and runs
 * a countdown through LoopChangeValue and ChangeWinValue. A leaderboard load can also overwrite
 * highScore with its top entry.
 */
using UnityEngine;
using System.Collections;
using System;

using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class ShowMessage : MonoBehaviour 
{
	public GameObject message;
	public tk2dTextMesh text;
	public tk2dTextMesh name;
    public tk2dTextMesh highscore;
    public GameObject gameOverObject;
    public GameObject highscoreObject;
    public GameObject onlinescoreObject;
    public GameObject[] generators;
    public GameObject character;
	public tk2dUIItem playButton;
    public string level = string.Empty;
	/// <summary>
	/// Set on the first StartGame call and never cleared here, so repeated clicks don't start a
	/// second scene load.
	/// </summary>
	private bool pressed = false;

    public tk2dUIItem quitButton;
    public tk2dUIItem settingsButton;
    public tk2dUIItem howToPlayButton;
    public GameObject loading;
	
    public bool isSelectionMenu = false;
    /// <summary>
    /// Run score, raised one point at a time by IncreaseProgressValue and frozen once isGameOver is
    /// set.
    /// </summary>
    protected int score = 0;

    public string url = "http://scores.example/ScoreServices/AFF_SCORES.aspx";
    public string level_id = "1";
    public string animal_id = "dog";
    public string authId = "YOUR_AUTH_ID";
    public string version = "1";

    /// <summary>
    /// Best online score as text, filled by GetScoreFromWeb, DidLoadLeaderboard or GetScores and
    /// parsed as a float at game over; if it doesn't parse, the online bonus branch is skipped.
    /// </summary>
    protected string highScore = string.Empty;
    protected int hiscore = 000;
    public tk2dTextMesh winning;
    private GameObject generatorObj;

    protected bool isGameOver = false;

    protected float onlineScore = 0;

    protected string leaderboardId = "ca_calrefen_leaderboard";
    protected string leaderboardName = "Animal Farm Frenzy";

    /// <summary>
    /// Static, so it is shared by every instance; DidLoadLeaderboard reads the scores of whichever
    /// leaderboard DoLeaderboard created last.
    /// </summary>
    private static ILeaderboard m_Leaderboard;

    private string animal = string.Empty;

    private UnityAD ads = new UnityAD();

    //DEBUG BUTTON
    public tk2dUIItem debugButton;

    #region authentication and reporting

    private static Action<bool> bw;

    /// <summary>
    /// Loads the leaderboard only after a successful sign-in and only when Start derived a
    /// leaderboard id from a selected animal.
    /// </summary>
    private void ProcessAuthentication (bool success) 
	{
		if (success) 
		{
			Debug.Log ("Authenticated, checking achievements");

            if (leaderboardId != string.Empty)
            {
                DoLeaderboard();
            }
		} 
		else 
		{
			Debug.Log ("Failed to authenticate with Game Center.");
		}
	}

    private void GetScores()
    {
        Social.LoadScores(leaderboardName, (IScore[] scores) => {
            if (scores.Length > 0)
            {
                Debug.Log("Received " + scores.Length + " scores");
            }
            else
            {
                Debug.Log("No scores have been loaded.");
            }

            // Whatever the callback receives, it sets highScore to "0"; the count is only logged.
            highScore ="0";
        });
    }

    private void ReportScore(long score, string leaderboardID)
	{	
		Debug.Log ("Reporting score " + score + " on leaderboard " + leaderboardID);
		
		Social.ReportScore (score, leaderboardID, (bool success) => {
			Debug.Log(success ? "Reported score to leaderboard successfully" : "Failed to report score");
		});
	}
	
	private void ProcessLoadedAchievements (IAchievement[] achievements) 
	{
		if (achievements.Length == 0)
			Debug.Log ("Error: no achievements found");
		else
			Debug.Log ("Got " + achievements.Length + " achievements");
	}
    #endregion

    // Use this for initialization
    void Start()
    {
        GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);

        loading = GameObject.FindWithTag("loadingIcon");
        if (loading != null)
        {
            loading.SetActive(false);
        }

        if (playButton != null)
        {
            playButton.OnClick += StartGame;          
        }

        //DEBUG ONLY
        if (debugButton != null)
        {
            debugButton.OnClick += DEBUGGame;
        }


        if (quitButton != null)
            quitButton.OnClick += EndGame;

        if (settingsButton != null)
            settingsButton.OnClick += Settings;

        if (howToPlayButton != null)
            howToPlayButton.OnClick += HowToPlay;

        animal = PlayerPrefs.GetString("selectedAnimal");

        // The leaderboard id is per animal: with a stored selection the animal key is appended to
        // the base id, and without one the id is emptied, which stops ProcessAuthentication from
        // loading a leaderboard.
        if (animal != string.Empty)
        {
            leaderboardId = "ca_calrefen_leaderboard_" + animal;
        }
        else
        {
            leaderboardId = string.Empty;
        }

        // The animal key itself holds the pet's display name; a generation above 1 is appended, so
        // a stored generation of 3 shows the name followed by " 3".
        if(name != null && PlayerPrefs.HasKey(animal))
        {
            string animalName = PlayerPrefs.GetString(animal);
            int generation = PlayerPrefs.HasKey(animal + "Generation") ? PlayerPrefs.GetInt(animal + "Generation") : 0; 

            if (generation > 1)
            {
                animalName = animalName + " " + generation.ToString();
            }

            name.text = animalName;
        }

        if (highscore != null)
        {
            if (PlayerPrefs.HasKey(animal + "highscore") == true)
            {
                highscore.text = "highscore: " + PlayerPrefs.GetInt(animal + "highscore");
            }
            else
            {
                // Seeds a 0 highscore on the first visit; the label keeps its scene text in that
                // case.
                PlayerPrefs.SetInt(animal + "highscore", 0);
            }
        }
        
        // Runs on every Start while score is still 0, so the request carries a zero score_id and
        // its reply is kept as the online best.
        StartCoroutine(GetScoreFromWeb());
    }

    void Update()
    {
    }

	public void IncreaseProgressValue()
    {
        if (!isGameOver)
        {
			// Each point pops the label to scale 18; ChangeScore then shrinks it back.
			text.gameObject.transform.localScale = new Vector3(18f,18f,0f);
            score++;
			text.text = score.ToString();
			
			UpdateScore();
        }
	}
	
	public void SendMessage()
	{
		
	}

	private void UpdateScore()
	{
		StartCoroutine(ChangeScore());
	}

	/// <summary>
	/// Shrinks the label by 1 every 0.05 s by restarting itself through UpdateScore and stops once
	/// x is 15 or less, so from 18 it takes three steps (17, 16, 15), about 0.15 s.
	/// </summary>
	private IEnumerator ChangeScore()
	{
		yield return new WaitForSeconds(0.05f);
		
		if (text.gameObject.transform.localScale.x > 15f)
		{
			text.gameObject.transform.localScale -= new Vector3(1f, 1f, 0f);
			UpdateScore();	
		}
	}

    public void GameOver()
    {
        isGameOver = true;

        // Generation counts finished runs per animal and is shown beside the name on the next
        // Start when it is above 1.
        int generation = PlayerPrefs.GetInt(animal+"Generation");
        generation++;
        PlayerPrefs.SetInt(animal+"Generation", generation);
        // adDisplay counts game overs; StartGame and EndGame show an ad and reset it once it
        // reaches 3, so an ad follows every third finished run.
        PlayerPrefs.SetFloat("adDisplay", PlayerPrefs.GetFloat("adDisplay") + 1f);

        int highscoreValue = PlayerPrefs.GetInt(animal + "highscore");
        // Scoring happens in the coroutine, which compares against the highScore already fetched
        // at Start or by the leaderboard.
        StartCoroutine(GetConnectionFromWeb());

        gameOverObject.SetActive(true);
        // Deactivates every direct child of the object named Generators.
        changeGenerators(false);
    }

    private IEnumerator GetScoreFromWeb()
    {
        string animalname = PlayerPrefs.GetString(animal);

        // The query string carries the auth id, level, version, escaped pet name and score.
        string getUrl = url + "?auth_id=" + authId + "&portal_id=" + level_id + "&version_id=" + version + "&name_id=" + WWW.EscapeURL(animalname) + "&score_id=" + score;

        WWW www = new WWW(getUrl);
        yield return www;

        // Surrounding whitespace is trimmed so float.TryParse in GetConnectionFromWeb can read the
        // reply.
        highScore = www.text.TrimStart().TrimEnd();
    }

    /// <summary>
    /// The bonus is 3 when the run beats a parseable online best, which also stores a higher local
    /// best and sends the score. It is 2 when the run only beats the local best, otherwise 1. The
    /// payout is score times bonus times extrabonus, so score 25 beating the online best with
    /// extrabonus 2 gives 25 × 3 × 2 = 150.
    /// </summary>
    private IEnumerator GetConnectionFromWeb()
    {
        int bonus = 1;

        int highscoreValue = PlayerPrefs.GetInt(animal + "highscore");

        float onlineScore = 0;
        bool onlineScoreIsValue = float.TryParse(highScore, out onlineScore);

        // GetInt gives 0 when the key is absent, which makes finalScore 0 and ends the countdown
        // on its first step.
        int extrabonus = PlayerPrefs.GetInt("extrabonus");

        if (onlineScoreIsValue == true && score > onlineScore)
        {
            string animalname = PlayerPrefs.GetString(animal);

            if (score > highscoreValue)
            {
                PlayerPrefs.SetInt(animal + "highscore", score);
            }

            onlinescoreObject.SetActive(true);
            bonus = 3;
            highscore.text = "highscore: " + score.ToString();

            // Sends the new best with the same query shape GetScoreFromWeb uses; the reply is not
            // read.
            WWW www = new WWW(url + "?auth_id=" + authId + "&portal_id=" + level_id + "&version_id=" + version + "&name_id=" + WWW.EscapeURL(animalname) + "&score_id=" + score);

            yield return www;


        }
        else if (score > highscoreValue)
        {
            PlayerPrefs.SetInt(animal + "highscore", score);
            bonus = 2;
            highscoreObject.SetActive(true);
        }

        int finalScore = score * bonus * extrabonus;

        // Only runs of 20 or more points add to the stored AFF_TOTAL and show the countdown.
        if (score >= 20)
        {
            float dollars = PlayerPrefs.GetFloat("AFF_TOTAL");
            dollars = dollars + finalScore;
            PlayerPrefs.SetFloat("AFF_TOTAL", dollars);

            winning.gameObject.SetActive(true);

            // Looks among the direct children of the score label for one named Generator, keeps it
            // so ChangeWinValue can hide it later, and sends it changeAmount with 30.
            foreach (Transform t in text.gameObject.transform)
            {
                if (t.gameObject.name == "Generator")
                {
                    generatorObj = t.gameObject;
                    t.gameObject.SetActive(true);
                    t.BroadcastMessage("changeAmount", 30);
                }
            }


            if (score < 20)
            {
                animationSpeed = 0.5f;
            }
            LoopChangeValue(finalScore);
        }
    }

    /// <summary>
    /// Delay between countdown steps, in seconds.
    /// </summary>
    float animationSpeed = 0.01f;

    protected void changeGenerators(bool enable)
    {
        GameObject generatorsObject = GameObject.Find("Generators");
        
        // Expects an object named Generators in the scene; only its direct children are toggled.
        foreach (Transform t in generatorsObject.transform)
        {
            t.gameObject.SetActive(enable == true ? true : false);
        }
    }

    void LoopChangeValue(float dollarValue)
    {
        StartCoroutine(ChangeWinValue(dollarValue));
    }

    /// <summary>
    /// Counts the shown value down by 1 per animationSpeed delay, restarting itself through
    /// LoopChangeValue, and at 0 hides the label and the Generator child; 150 at the 0.01 s delay
    /// takes 150 steps. Reaching 10, or score / 2 in integer division, puts the delay back to 0.01
    /// s.
    /// </summary>
    IEnumerator ChangeWinValue(float dollarValue)
    {
        yield return new WaitForSeconds(animationSpeed);

        if (dollarValue > 0)
        {
            dollarValue--;
            winning.text = "x" + dollarValue;

            if (dollarValue == 10f)
            {
                animationSpeed = 0.01f;
            }
            else if (dollarValue == score / 2)
            {
                animationSpeed = 0.01f;
            }

            LoopChangeValue(dollarValue);
        }
        else
        {
            winning.gameObject.SetActive(false);
            generatorObj.SetActive(false);
        }
    }

    public void StartGame()
    {
        if (!pressed)
        {
            pressed = true;

            // The HasKey guard gives 0 on a fresh install.
            float adDisplay = PlayerPrefs.HasKey("adDisplay") ? PlayerPrefs.GetFloat("adDisplay") : 0f;

            if (adDisplay >= 3f)
            {
                PlayerPrefs.SetFloat("adDisplay", 0f);
                ads.showAd();
            }


            ShowLoading();
            
            // Menu screens load their configured level; other screens load the scene named after
            // the animal with "run" appended.
            if (isSelectionMenu)
            {
                Application.LoadLevelAsync(level);
            }
            else
            {
                Application.LoadLevelAsync(animal + "run");
            }
        }
    }

    public void EndGame()
    {
        float adDisplay = PlayerPrefs.HasKey("adDisplay") ? PlayerPrefs.GetFloat("adDisplay") : 0f;

        if (adDisplay >= 3f)
        {
            PlayerPrefs.SetFloat("adDisplay", 0f);
            ads.showAd();
        }

        // Clears the stored hat choice before returning to the character scene.
        PlayerPrefs.SetString("hat", string.Empty);
        Application.LoadLevelAsync("character");
    }

    public void Settings()
    {
        ShowLoading();
        Application.LoadLevelAsync("settings");
    }

    public void HowToPlay()
    {
        ShowLoading();
        Application.LoadLevelAsync("howtoplay");
    }

    public void DEBUGGame()
    {
        // Overwrites the stored total with 5000.
        PlayerPrefs.SetFloat("AFF_TOTAL", 5000);
    }

    protected void ShowLoading()
    {
        if (loading != null)
        {
            loading.SetActive(true);
        }
    }

	#region social
	private void DoLeaderboard()
    {
        // Loads scores for the animal-specific id asynchronously, and DidLoadLeaderboard receives
        // the result through the callback.
        m_Leaderboard = Social.CreateLeaderboard();
        m_Leaderboard.id = leaderboardId;
        print(leaderboardId);
        m_Leaderboard.LoadScores(result => DidLoadLeaderboard(result));
    }

    private void DidLoadLeaderboard(bool result)
    {
        Debug.Log("Received " + m_Leaderboard.scores.Length + " scores");

        if (m_Leaderboard.scores.Length > 0)
        {
            // Takes the first entry's formatted value as the online best and also stores it under
            // currentLeaderBoardScore.
            highScore = m_Leaderboard.scores[0].formattedValue;

            PlayerPrefs.SetString("currentLeaderBoardScore", highScore);            
        }
        else
        {
            highScore = "0";
        }
   
        // Achievements are loaded only after the leaderboard callback, and only their count is
        // logged.
        Social.LoadAchievements (ProcessLoadedAchievements);
    }

	#endregion
}
