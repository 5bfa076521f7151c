// The start: plays the engine's part, since Unity, the host that loads the game's scripts, can't be
// had. It builds the game's scenes in code, sets their fields as the inspector would, registers the
// prefabs, runs frames and prints what the game shows. Objects have no art: they are blank.
using System;
using System.Linq;
using UnityEngine;

static class Program
{
	/// <summary>
	/// The position is set before the parent, and the parent setter keeps the world position, so
	/// position is in world space: the coin generator made at (0, 12, 0) under the score at (0, 10,
	/// 0) ends with a local offset of (0, 2, 0).
	/// </summary>
	static T Make<T>(string name, Vector3 position = default, Transform parent = null) where T : Component
	{
		var g = new GameObject(name);
		g.transform.position = position;
		g.transform.parent = parent;
		return g.AddComponent<T>();
	}

	/// <summary>
	/// The object takes the path's last part as its name, so "prefab/Points1Obj" gives
	/// "Points1Obj", and is registered under the whole path; as a GameObject it also stays in the
	/// scene as a live, active object.
	/// </summary>
	static GameObject Prefab(string path, string tag, params Type[] components)
	{
		var g = new GameObject(path.Split('/').Last()) { tag = tag };
		foreach (Type t in components) g.AddComponent(t);
		Resources.Register(path, g);
		return g;
	}

	// The texts that the scene's text meshes show.
	static void Show(params tk2dTextMesh[] meshes)
	{
		// Meshes whose own object or any parent is inactive are left out, so hidden panels print
		// nothing.
		foreach (tk2dTextMesh m in meshes.Where(m => m.gameObject.activeInHierarchy))
			Console.WriteLine($"  [{m.gameObject.name}] {m.text}");
	}

	static void LoadScene()
	{
		// Engine.Reset sets requestedLevel back to null, so the name of the scene asked for has to
		// be read before it.
		string level = Application.requestedLevel;
		Engine.Reset();
		Console.WriteLine($"--- scene: {level}");
	}

	static tk2dTextMesh OnlineScoreText(string url)
	{
		var online = Make<tk2dTextMesh>("online score");
		// The mesh and OnlineScore share one object, and the mesh is returned so its text can be
		// printed once the reply has come.
		online.gameObject.AddComponent<OnlineScore>().url = url;
		return online;
	}

	static void Main()
	{
		using var server = new ScoreServer();
		Console.WriteLine("--- boot");
		// NeverSleep's Start only runs on the next Step, so the prices and cash are not written
		// until after it.
		new GameObject("boot").AddComponent<NeverSleep>();
		Engine.Step();
		Console.WriteLine($"  dog costs {PlayerPrefs.GetInt("dog-unlocked-cost")}, coins {PlayerPrefs.GetFloat("AFF_TOTAL")}");

		Engine.Reset();
		Console.WriteLine("--- naming");
		// With a dog selected and no name stored, the first Step shows the input and the dog; the
		// click stores the name, and the extra scene is asked for about a second later, which is
		// why 1.1 s is run.
		PlayerPrefs.SetString("selectedAnimal", "dog");
		var input = Make<tk2dTextMesh>("name input");
		input.gameObject.SetActive(false);
		var naming = Make<NameDog>("naming");
		naming.textInput = input;
		naming.loadObjects = new[] { input.gameObject };
		naming.animals = new[] { new GameObject("dog"), new GameObject("cat") };
		foreach (GameObject a in naming.animals) a.SetActive(false);
		naming.playButton = Make<tk2dUIItem>("play");
		Engine.Step();
		input.text = "Rex";
		naming.playButton.Click();
		Engine.Run(1.1f);

		LoadScene();
		var menu = Make<ShowMessage>("menu");
		menu.url = server.url;
		menu.name = Make<tk2dTextMesh>("name");
		menu.highscore = Make<tk2dTextMesh>("highscore");
		menu.playButton = Make<tk2dUIItem>("play");
		tk2dTextMesh onlineBefore = OnlineScoreText(server.url);
		// A tenth of a second lets each Start run and the score request complete before the texts
		// are printed.
		Engine.Run(0.1f);
		Show(menu.name, menu.highscore, onlineBefore);
		menu.playButton.Click();

		LoadScene();
		// GetComponent gives the first of the five sources, so only that one is playing.
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		for (int i = 0; i < 5; i++) camera.AddComponent<AudioSource>();
		camera.GetComponent<AudioSource>().Play();
		Prefab("prefab/Points1Obj", "Untagged", typeof(Rigidbody), typeof(ShowValue));
		Prefab("prefab/Points2Obj", "Untagged", typeof(Rigidbody), typeof(ShowValue));
		Prefab("prefab/hurt", "Untagged");
		Prefab("prefab/flamedObj", "Untagged");
		Prefab("prefab/powerObj", "powerup", typeof(Rigidbody), typeof(Collider), typeof(Renderer), typeof(KillBox));
		GameObject apple = Prefab("apple", "Untagged", typeof(Rigidbody), typeof(Collider), typeof(Renderer), typeof(KillBox));
		GameObject tire = Prefab("tire", "bad", typeof(Rigidbody), typeof(Collider), typeof(Renderer), typeof(KillBox));
		GameObject coin = Prefab("coin", "Untagged", typeof(Rigidbody), typeof(Collider));

		var score = Make<tk2dTextMesh>("score", new Vector3(0, 10, 0));
		score.gameObject.tag = "progress";
		var game = score.gameObject.AddComponent<ShowMessage>();
		game.text = score;
		game.url = server.url;
		game.name = Make<tk2dTextMesh>("name");
		game.highscore = Make<tk2dTextMesh>("highscore");
		game.winning = Make<tk2dTextMesh>("winning");
		game.gameOverObject = new GameObject("game over");
		game.highscoreObject = new GameObject("new highscore");
		game.onlinescoreObject = new GameObject("new online record");
		foreach (GameObject g in new[] { game.winning.gameObject, game.gameOverObject, game.highscoreObject, game.onlinescoreObject })
			g.SetActive(false);
		game.quitButton = Make<tk2dUIItem>("quit");
		var coins = Make<GenerateFallingObjects>("Generator", new Vector3(0, 12, 0), score.transform);
		coins.objects = new[] { coin.transform };
		coins.positions = coins.gameObject;
		coins.genTimer = 5;
		coins.gameObject.SetActive(false);

		var spawner = Make<GenerateFallingObjects>("spawner", default, new GameObject("Generators").transform);
		spawner.positions = new GameObject("positions");
		spawner.positions.transform.position = new Vector3(0, 12, 0);
		spawner.objects = new[] { apple.transform, apple.transform, apple.transform, tire.transform };
		spawner.randomObject = true;
		spawner.genTimer = 40;
		spawner.delayTimer = 1;
		spawner.maxSpawns = 200;

		var healthbar = Make<ProgressMove>("healthbar");
		healthbar.gameObject.tag = "healthbar";
		healthbar.progressBar = healthbar.gameObject.AddComponent<tk2dUIProgressBar>();
		// The ground's box spans x -20 to 20 and y -5.5 to -4.5, and the dog's box spans x -1 to 1
		// and y -3.5 to -2.5, so they don't start out touching.
		Make<Collider>("ground", new Vector3(0, -5, 0)).transform.localScale = new Vector3(40, 1, 1);

		var dog = Make<SimpleControllerCS>("dog", new Vector3(0, -3, 0));
		dog.transform.localScale = new Vector3(2, 1, 1);
		foreach (Type t in new[] { typeof(Rigidbody), typeof(Collider), typeof(Renderer) }) dog.gameObject.AddComponent(t);
		dog.animator = dog.gameObject.AddComponent<tk2dSpriteAnimator>();
		dog.groundCheck = new GameObject("groundCheck").transform;
		dog.dead = Make<SpriteRenderer>("dead", default, dog.transform);
		dog.dead.enabled = false;
		// Placed at the dog's own position, the hitbox has a local offset of zero and moves with
		// the dog.
		var hit = Make<KillByBox>("hitbox", new Vector3(0, -3, 0), dog.transform);
		hit.gameObject.AddComponent<Collider>();
		hit.dog = dog.gameObject;
		hit.dead = dog.dead;
		hit.game = game.gameObject;
		hit.effects = new GameObject[0];
		hit.knockOut = new GameObject("knock out");
		hit.knockOut.SetActive(false);
		var power = Make<ProgressMove>("power");
		power.progressBar = power.gameObject.AddComponent<tk2dUIProgressBar>();
		power.gameObject.SetActive(false);
		hit.power = power.gameObject;
		hit.powerup = new[] { Make<ParticleSystem>("sparks") };

		var kid = Make<KidRunning>("kid", new Vector3(12, -3, 0));
		kid.gameObject.AddComponent<Rigidbody>();
		kid.randomRunningRange = new[] { 2, 6 };
		kid.throwPowerUps = true;

		while (!game.gameOverObject.activeSelf && Time.time < 120)
		{
			// Each frame the dog steers toward the lowest KillBox object tagged Untagged that has
			// an enabled collider and is still above y -3. Clones keep their source's tag, so
			// apples count, while tires ("bad") and power-ups ("powerup") are left out.
			GameObject lowest = GameObject.FindGameObjectsWithTag("Untagged")
				.Where(g => g.GetComponent<KillBox>() != null && g.GetComponent<Collider>().enabled && g.transform.position.y > -3)
				.OrderBy(g => g.transform.position.y).FirstOrDefault();
			float offset = lowest == null ? 0 : lowest.transform.position.x - dog.transform.position.x;
			// The offset becomes the horizontal axis, clamped to [-1, 1] with a dead zone of 0.2:
			// an apple 2.5 to the right gives 1, and one 0.1 away gives 0.
			Input.axes["Horizontal"] = Math.Abs(offset) < 0.2f ? 0 : Math.Clamp(offset, -1, 1);
			Engine.Step();
		}
		Console.WriteLine($"  {(game.gameOverObject.activeSelf ? "game over" : "time up")} at {Time.time:0.0} s");
		Engine.Run(0.5f);
		while (game.winning.gameObject.activeSelf) Engine.Step();
		Show(score, game.name, game.highscore);
		game.quitButton.Click();

		LoadScene();
		// A fresh reader is made after the game against the same server, so the printout can
		// compare the worldwide best before and after.
		tk2dTextMesh onlineAfter = OnlineScoreText(server.url);
		Engine.Run(0.1f);
		Console.WriteLine($"score {score.text}; {game.highscore.text}; generation {PlayerPrefs.GetInt("dogGeneration")}; " +
			$"coins {PlayerPrefs.GetFloat("AFF_TOTAL")}; online before \"{onlineBefore.text}\", after \"{onlineAfter.text}\"");
	}
}
