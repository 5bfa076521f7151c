/*
 * Tests of the play scene build each setup with the Scene helpers, set PlayerPrefs or Input,
 * advance time with Engine.Step or Engine.Run, and then assert on tags, velocities, texts and
 * active flags. Play has to run before Dog, because Dog wires its hit box to the object tagged
 * "progress" that Play creates. Hit stands for one contact: it puts a tagged body with a collider
 * at the origin, where Dog places its hit box, for a single step.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The play scene: spawning, catching, hits, the player, the kid and the score.
public class PlayTests : Scene
{
	/// <summary>
	/// The tag is also used as the object's name, and the returned object is already scheduled for
	/// destruction.
	/// </summary>
	static GameObject Hit(string tag)
	{
		GameObject g = Make<Rigidbody>(tag).gameObject.With(typeof(Collider)).Tagged(tag);
		// The step comes before the destroy so the body exists for one frame.
		Engine.Step();
		Object.Destroy(g);
		return g;
	}

	[Fact]
	public void Spawner_waits_then_drops_an_item_whose_collider_is_off_for_half_a_second()
	{
		var spawner = Make<GenerateFallingObjects>("spawner");
		spawner.positions = Make<Renderer>("positions", 3, 12).gameObject;
		spawner.objects = new[] { Prefab("apple", "fruit", typeof(Rigidbody), typeof(Collider)).transform };
		// With delayTimer 1 nothing may fall in the first second, and after 0.2 more seconds
		// exactly one item is expected; genTimer 5 keeps a second one from following within this
		// test.
		spawner.delayTimer = 1;
		spawner.genTimer = 5;
		Engine.Run(1);
		Assert.Empty(GameObject.FindGameObjectsWithTag("fruit"));
		Engine.Run(0.2f);
		GameObject item = Assert.Single(GameObject.FindGameObjectsWithTag("fruit"));
		// The positions object sits at (3, 12), so the item is expected to start below 12, at an x
		// between -7 and 12, falling at 2 to 4 units per second.
		Assert.InRange(item.transform.position.x, -7, 12);
		Assert.InRange(item.GetComponent<Rigidbody>().velocity.y, -4, -2);
		Assert.True(item.transform.position.y < 12);
		// The collider is off right after the drop and is expected back on once 0.5 seconds have
		// passed.
		Assert.False(item.GetComponent<Collider>().enabled);
		Engine.Run(0.5f);
		Assert.True(item.GetComponent<Collider>().enabled);
	}

	[Fact]
	public void Spawner_holds_back_while_too_many_bad_items_fall_and_changeAmount_caps_the_count()
	{
		var spawner = Make<GenerateFallingObjects>("spawner");
		spawner.positions = spawner.gameObject;
		spawner.objects = new[] { Prefab("apple", "fruit", typeof(Rigidbody), typeof(Collider)).transform };
		spawner.genTimer = 5;
		// The three bad or tire objects hold the spawner back for two seconds; destroying one
		// leaves two, which must let it drop again.
		GameObject[] bad = { new GameObject("a").Tagged("bad"), new GameObject("b").Tagged("tire"), new GameObject("c").Tagged("bad") };
		Engine.Run(2);
		Assert.Empty(GameObject.FindGameObjectsWithTag("fruit"));
		Object.Destroy(bad[0]);
		// Over the next five seconds changeAmount 3 must cap the fruit at exactly three.
		spawner.gameObject.BroadcastMessage("changeAmount", 3);
		Engine.Run(5);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("fruit").Length);
	}

	[Fact]
	public void A_caught_item_scores_two_with_the_two_point_popup_and_a_bark()
	{
		ShowMessage game = Play();
		// The dog's collider and the item are both at the origin, so the item counts as caught on
		// the first step.
		Make<Collider>("dog");
		GameObject item = Item("Untagged", 0, 0);
		Engine.Step();
		Assert.Equal("2", game.text.text);
		Assert.NotNull(GameObject.Find("prefab/Points2Obj(Clone)"));
		// Play gives the camera five AudioSources, and the bark is expected on index 1.
		Assert.True(((AudioSource)GameObject.FindWithTag("MainCamera").GetComponents(typeof(AudioSource))[1]).isPlaying);
		Engine.Run(1.1f);
		// The bool cast is Unity's alive test, which is false once the object is destroyed.
		Assert.False((bool)item);
	}

	[Fact]
	public void Items_on_the_ground_score_one_go_away_or_launch_from_a_power_up_and_all_leave_after_ten_seconds()
	{
		ShowMessage game = Play();
		Make<Collider>("dog");
		// The plain ground is at x 10 and the power-up ground at x 20, while the idle item at (50,
		// 50) touches nothing.
		Make<Collider>("ground", 10);
		Make<Collider>("ground", 20).gameObject.tag = "powerup";
		GameObject landed = Item("Untagged", 10, 0), bad = Item("bad", 10, 0), launched = Item("bad", 20, 0), idle = Item("Untagged", 50, 50);
		Engine.Step();
		// Only the landed item scores, giving 1. The bad item on the ground is hidden, and the bad
		// item on the power-up is launched at 40 upward with a single flame child.
		Assert.Equal("1", game.text.text);
		Assert.Equal(40f, launched.GetComponent<Rigidbody>().velocity.y);
		Assert.Equal("prefab/flamedObj(Clone)", Assert.Single(launched.transform.Cast<Transform>()).gameObject.name);
		Assert.False(bad.GetComponent<Renderer>().enabled);
		// Moving the landed item onto the dog raises the score from 1 to 2, but it brings no
		// two-point popup.
		landed.transform.position = new Vector3(0, 0, 0);
		Engine.Step();
		Assert.Equal("2", game.text.text);
		Assert.Null(GameObject.Find("prefab/Points2Obj(Clone)"));
		Engine.Run(1.1f);
		Assert.False(bad || launched || landed);
		Assert.True((bool)idle);
		// After 1.1 + 9 seconds plus the steps, the idle item is past ten seconds and must be
		// gone.
		Engine.Run(9);
		Assert.False((bool)idle);
	}

	[Fact]
	public void Hits_drain_strength_on_the_health_bar_with_a_knock_out_until_the_animal_dies()
	{
		// The pig starts at full health. A bad hit halves it, a tire hit empties it without ending
		// the game, and a further bad hit kills.
		PlayerPrefs.SetString("selectedAnimal", "pig");
		ShowMessage game = Play();
		KillByBox hit = Dog();
		var health = GameObject.FindWithTag("healthbar").GetComponent<tk2dUIProgressBar>();
		Engine.Step();
		Hit("bad");
		Assert.Equal(0.5f, health.Value);
		Assert.True(hit.knockOut.activeSelf);
		// Hits are spaced by 1.1 seconds, the wait after which the knock-out is expected off.
		Engine.Run(1.1f);
		Assert.False(hit.knockOut.activeSelf);
		Hit("tire");
		Engine.Run(1.1f);
		Assert.Equal(0f, health.Value);
		Assert.False(game.gameOverObject.activeSelf);
		Hit("bad");
		Assert.True(hit.dead.enabled);
		Assert.False(hit.dog.GetComponent<Renderer>().enabled);
		Assert.True(game.gameOverObject.activeSelf);
	}

	[Fact]
	public void A_hat_life_is_spent_first_then_an_animal_without_strength_dies_at_once()
	{
		PlayerPrefs.SetString("selectedAnimal", "chicken");
		// The chicken wears hat1, so the first hit is expected to hide the "accessories" object
		// and leave a hat clone with a ShowValue instead of ending the game.
		PlayerPrefs.SetString("chicken_hat", "hat1");
		ShowMessage game = Play();
		GameObject hat = new GameObject("hat").Tagged("accessories");
		KillByBox hit = Dog();
		Engine.Step();
		Hit("bad");
		Assert.False(game.gameOverObject.activeSelf);
		Assert.False(hat.activeSelf);
		Assert.NotNull(GameObject.Find("hat(Clone)").GetComponent<ShowValue>());
		Engine.Run(1.1f);
		Hit("bad");
		Assert.True(game.gameOverObject.activeSelf);
	}

	[Fact]
	public void A_power_up_shields_the_animal_for_about_ten_seconds_even_from_the_BOOM()
	{
		PlayerPrefs.SetString("selectedAnimal", "chicken");
		ShowMessage game = Play();
		KillByBox hit = Dog();
		// Emission is turned off beforehand so the later check shows that the power-up turned it
		// on.
		hit.powerup[0].enableEmission = false;
		var boom = new GameObject("BOOM");
		Engine.Step();
		Hit("powerup");
		Assert.True(hit.power.activeSelf);
		Assert.True(hit.powerup[0].enableEmission);
		Hit("bad");
		// The BOOM is delivered straight to the hit box as a particle collision, and the shield
		// must absorb it.
		hit.gameObject.SendMessage("OnParticleCollision", boom);
		Engine.Run(1);
		// A drop from 1 to 0.9 in one second means the bar empties in about ten seconds.
		Assert.Equal(0.9f, hit.power.GetComponent<tk2dUIProgressBar>().Value, 3);
		Assert.False(game.gameOverObject.activeSelf);
		// At eleven seconds the shield has ended, so the next BOOM kills.
		Engine.Run(10);
		Assert.False(hit.power.activeSelf);
		Assert.False(hit.powerup[0].enableEmission);
		hit.gameObject.SendMessage("OnParticleCollision", boom);
		Assert.True(hit.dead.enabled);
		Assert.True(game.gameOverObject.activeSelf);
	}

	[Fact]
	public void The_axis_moves_and_flips_the_dog_Boink_stops_it_Revive_restores_it_and_death_freezes_it()
	{
		Play();
		var dog = Dog().dog.GetComponent<SimpleControllerCS>();
		var body = dog.GetComponent<Rigidbody>();
		Input.axes["Horizontal"] = -1;
		Engine.Run(0.5f);
		// Holding -1 for 0.5 seconds gives a velocity of -4 and a position of -4 × 0.5 = -2, with
		// the sprite flipped to scale -1.
		Assert.Equal(-4f, body.velocity.x);
		Assert.Equal(-2f, dog.transform.position.x, 3);
		Assert.Equal(-1f, dog.transform.localScale.x);
		Assert.Equal("DogRunningLeft", dog.animator.CurrentClip.name);
		dog.gameObject.BroadcastMessage("Boink");
		Engine.Step();
		Assert.Equal(0f, body.velocity.x);
		Assert.Equal("DogStopAnimation", dog.animator.CurrentClip.name);
		dog.gameObject.BroadcastMessage("Revive");
		Engine.Step();
		Assert.Equal(-4f, body.velocity.x);
		// Once dead, the dog is expected to stop and drop from (-3, 5) to y 0 within one step.
		dog.dead.enabled = true;
		body.position = new Vector3(-3, 5, 0);
		Engine.Step();
		Assert.Equal(0f, body.velocity.x);
		Assert.Equal(new Vector3(-3, 0, 0), dog.transform.position);

		// Engine.Reset gives the handheld part a fresh scene inside the same test.
		Engine.Reset();
		Play();
		dog = Dog().dog.GetComponent<SimpleControllerCS>();
		body = dog.GetComponent<Rigidbody>();
		SystemInfo.deviceType = DeviceType.Handheld;
		// A tilt of 0.05 must leave a set velocity of (0, -5) unchanged.
		Input.acceleration = new Vector3(0.05f, 0, 0);
		Engine.Step();
		body.velocity = new Vector3(0, -5, 0);
		Engine.Step();
		Assert.Equal(new Vector3(0, -5, 0), body.velocity);
		Input.acceleration = new Vector3(0.5f, 0, 0);
		dog.canJump = true;
		// A press and release with canJump set must give the body the jumpforce upward.
		Input.mouseButtonDown = true;
		Engine.Step();
		Input.mouseButtonDown = false;
		Engine.Step();
		Assert.Equal(dog.jumpforce, body.velocity.y);
	}

	[Fact]
	public void The_kid_runs_back_and_forth_and_throws_power_ups_in_the_middle()
	{
		// This registers the resource the thrower throws.
		Prefab("prefab/powerObj", "powerup", typeof(Rigidbody));
		// The runner starts at x 50 and is expected to run left at 20, stop near -50 and face
		// left.
		var runner = Make<KidRunning>("runner", 50);
		runner.gameObject.AddComponent<Rigidbody>();
		runner.randomRunningRange = new[] { 1, 2 };
		// The thrower stays near the middle with speed 0 and must throw nothing in the first 6.1
		// seconds but something within 40 more.
		var thrower = Make<KidRunning>("thrower", 0.05f);
		thrower.gameObject.AddComponent<Rigidbody>();
		thrower.randomRunningRange = new[] { 0, 1 };
		thrower.runningSpeed = 0;
		thrower.throwPowerUps = true;
		Engine.Run(1.1f);
		Assert.Equal(-20f, runner.GetComponent<Rigidbody>().velocity.x);
		Engine.Run(5);
		Assert.Equal(0f, runner.GetComponent<Rigidbody>().velocity.x);
		Assert.InRange(runner.transform.position.x, -51, -49);
		Assert.Equal(-1f, runner.transform.localScale.x);
		Assert.Empty(GameObject.FindGameObjectsWithTag("powerup"));
		Engine.Run(40);
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("powerup"));
	}

	[Fact]
	public void Points_grow_the_score_and_game_over_saves_submits_pays_and_stops_the_generators()
	{
		using var server = new ScoreServer();
		PlayerPrefs.SetString("selectedAnimal", "dog");
		PlayerPrefs.SetString("dog", "Rex");
		PlayerPrefs.SetInt("dogGeneration", 2);
		PlayerPrefs.SetInt("extrabonus", 2);
		// The score URL points at the local ScoreServer, so the submission can be read back below.
		ShowMessage game = Play(server.url);
		GameObject spawner = GameObject.Find("spawner");
		Engine.Step();
		// The name text combines the saved animal name "Rex" and the generation 2.
		Assert.Equal("Rex 2", game.name.text);
		game.gameObject.BroadcastMessage("IncreaseProgressValue");
		Assert.Equal("1", game.text.text);
		// A point pops the score text to scale 18, which settles to 15 after 0.3 seconds.
		Assert.Equal(18f, game.transform.localScale.x);
		Engine.Run(0.3f);
		Assert.Equal(15f, game.transform.localScale.x);
		for (int i = 1; i < 25; i++) game.gameObject.BroadcastMessage("IncreaseProgressValue");
		game.gameObject.BroadcastMessage("GameOver");
		// Game over deactivates the spawner under "Generators" at once; saving and submitting
		// follow on the next step.
		Assert.False(spawner.activeSelf);
		Engine.Step();
		Assert.Equal(3, PlayerPrefs.GetInt("dogGeneration"));
		Assert.Equal(25, PlayerPrefs.GetInt("doghighscore"));
		Assert.Equal("25", new WWW(server.url + "?portal_id=1").text);
		// For 25 points with extrabonus 2, the coin total is expected to be 150.
		Assert.Equal(150f, PlayerPrefs.GetFloat("AFF_TOTAL"));
		Assert.True(game.winning.gameObject.activeSelf);
		Assert.NotNull(GameObject.Find("Generator"));
		Engine.Run(5);
		Assert.Equal("x0", game.winning.text);
		Assert.False(game.winning.gameObject.activeSelf);
		Assert.Null(GameObject.Find("Generator"));
	}

	[Fact]
	public void A_personal_best_pays_twice_the_coins_of_the_same_score_without_one()
	{
		using var server = new ScoreServer();
		// This seeds the server with a score of 100 for portal 1 before either round.
		new WWW(server.url + "?portal_id=1&score_id=100");
		PlayerPrefs.SetString("selectedAnimal", "dog");
		PlayerPrefs.SetInt("extrabonus", 1);
		var paid = new float[2];
		for (int round = 0; round < 2; round++)
		{
			// Only the engine is reset between rounds, so the high score of 25 saved in the first
			// round must keep the second round's 25 from counting as a best.
			Engine.Reset();
			ShowMessage game = Play(server.url);
			Engine.Step();
			for (int i = 0; i < 25; i++) game.gameObject.BroadcastMessage("IncreaseProgressValue");
			float before = PlayerPrefs.GetFloat("AFF_TOTAL");
			game.gameObject.BroadcastMessage("GameOver");
			Engine.Step();
			paid[round] = PlayerPrefs.GetFloat("AFF_TOTAL") - before;
			Assert.Equal(round == 0, game.highscoreObject.activeSelf);
		}
		// The first round's best pays 50 and the repeat pays 25, which is twice as much for the
		// same score.
		Assert.Equal(new[] { 50f, 25f }, paid);
	}
}
