using System.Text.RegularExpressions;
using Soomla.Store;
using UnityEngine;
using Xunit;

// Boot, naming, the menus, the worldwide score and the settings.
public class MenuTests : Scene
{
	[Fact]
	public void Boot_initialises_the_store_once_writes_prices_and_keeps_or_sets_the_cash()
	{
		// Initialized is static and untouched by Engine.Reset, so it is cleared before the log
		// lines are counted.
		SoomlaStore.Initialized = false;
		PlayerPrefs.SetFloat("AFF_TOTAL", 50);
		string log = Logged(() =>
		{
			new GameObject("boot").AddComponent<NeverSleep>();
			Engine.Step();
			// A second boot object must not initialise the store again, so only one log line is
			// expected.
			new GameObject("boot again").AddComponent<NeverSleep>();
			Engine.Step();
		});
		Assert.Single(Regex.Matches(log, "SoomlaStore: initialised"));
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Equal(10000, PlayerPrefs.GetInt("horse-unlocked-cost"));
		Assert.Equal(50f, PlayerPrefs.GetFloat("AFF_TOTAL"));
		var debug = new GameObject("debug boot").AddComponent<NeverSleep>();
		// clearAllSettings wipes stored keys such as the dog's name, and then the prices and the
		// given cash are written afresh.
		debug.clearAllSettings = debug.useCash = true;
		debug.cash = 300;
		PlayerPrefs.SetString("dog", "Rex");
		Engine.Step();
		Assert.False(PlayerPrefs.HasKey("dog"));
		Assert.Equal(1, PlayerPrefs.GetInt("chicken-unlocked"));
		Assert.Equal(800, PlayerPrefs.GetInt("dog-unlocked-cost"));
		Assert.Equal(300f, PlayerPrefs.GetFloat("AFF_TOTAL"));
	}

	[Fact]
	public void An_unnamed_animal_is_named_before_extra_loads_and_a_named_one_goes_straight_on()
	{
		PlayerPrefs.SetString("selectedAnimal", "dog");
		var input = Make<tk2dTextMesh>("input");
		input.gameObject.SetActive(false);
		var naming = Make<NameDog>("naming");
		naming.textInput = input;
		naming.loadObjects = new[] { input.gameObject };
		naming.animals = new[] { new GameObject("dog"), new GameObject("cat") };
		foreach (GameObject a in naming.animals) a.SetActive(false);
		naming.playButton = Make<tk2dUIItem>("play");
		Engine.Step();
		Assert.True(input.gameObject.activeSelf);
		Assert.True(naming.animals[0].activeSelf);
		Assert.False(naming.animals[1].activeSelf);
		input.text = "Rex";
		naming.playButton.Click();
		Assert.False(input.gameObject.activeSelf);
		Assert.Equal("Rex", PlayerPrefs.GetString("dog"));
		Assert.Equal(1, PlayerPrefs.GetInt("dogGeneration"));
		// The extra scene is asked for between 0.9 and 1.1 s after the click.
		Engine.Run(0.9f);
		Assert.Null(Application.requestedLevel);
		Engine.Run(0.2f);
		Assert.Equal("extra", Application.requestedLevel);

		Engine.Reset();
		// The dog's name stored above is still there, so this scene goes straight on in its first
		// Step.
		Make<NameDog>("naming").animals = new GameObject[0];
		Engine.Step();
		Assert.Equal("extra", Application.requestedLevel);
	}

	[Fact]
	public void Menu_buttons_load_their_scenes_and_the_third_game_over_brings_an_ad_on_the_next_play()
	{
		PlayerPrefs.SetString("selectedAnimal", "dog");
		ShowMessage game = Play();
		Engine.Step();
		// Three game overs arm the ad, which the next Play shows before setting adDisplay back to
		// 0.
		for (int i = 0; i < 3; i++) game.gameObject.BroadcastMessage("GameOver");
		Engine.Reset();
		var menu = Make<ShowMessage>("menu");
		menu.url = "";
		menu.playButton = Make<tk2dUIItem>("play");
		menu.quitButton = Make<tk2dUIItem>("quit");
		menu.settingsButton = Make<tk2dUIItem>("settings");
		menu.howToPlayButton = Make<tk2dUIItem>("how to play");
		menu.debugButton = Make<tk2dUIItem>("debug");
		Engine.Step();
		Assert.Contains("an ad was shown", Logged(menu.playButton.Click));
		Assert.Equal("dogrun", Application.requestedLevel);
		Assert.Equal(0f, PlayerPrefs.GetFloat("adDisplay"));
		Assert.DoesNotContain("an ad was shown", Logged(menu.quitButton.Click));
		Assert.Equal("character", Application.requestedLevel);
		menu.settingsButton.Click();
		Assert.Equal("settings", Application.requestedLevel);
		menu.howToPlayButton.Click();
		Assert.Equal("howtoplay", Application.requestedLevel);
		menu.debugButton.Click();
		Assert.Equal(5000f, PlayerPrefs.GetFloat("AFF_TOTAL"));
	}

	[Fact]
	public void The_worldwide_score_shows_the_servers_best_or_the_reply_as_it_came()
	{
		using var server = new ScoreServer();
		// Stores 42 as the server's best before the reader asks for it.
		new WWW(server.url + "?portal_id=1&score_id=42");
		var online = Make<OnlineScore>("online");
		online.url = server.url;
		online.gameObject.AddComponent<tk2dTextMesh>();
		var offline = Make<OnlineScore>("offline");
		offline.url = "";
		offline.gameObject.AddComponent<tk2dTextMesh>().text = "loading";
		Engine.Run(0.1f);
		Assert.Equal("WORLDWIDE: 42", online.onlineText.text);
		Assert.Equal("", offline.onlineText.text);
	}

	[Fact]
	public void A_setting_restores_its_toggle_and_stores_a_change()
	{
		PlayerPrefs.SetString("music", "False");
		var music = Make<tk2dUIToggleButton>("music");
		// music has "False" stored, so its toggle is turned off; sound has nothing stored and
		// stays on.
		music.IsOn = true;
		music.gameObject.AddComponent<Settings>().setting = "music";
		var sound = Make<tk2dUIToggleButton>("sound");
		sound.IsOn = true;
		sound.gameObject.AddComponent<Settings>().setting = "sound";
		Engine.Step();
		Assert.False(music.IsOn);
		Assert.True(sound.IsOn);
		sound.IsOn = false;
		sound.gameObject.SendMessage("ToggleValue");
		Assert.Equal("False", PlayerPrefs.GetString("sound"));
	}
}
