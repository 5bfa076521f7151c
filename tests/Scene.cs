/*
 * Shared fixture for the play tests. The base constructor resets the engine, clears PlayerPrefs
 * and selects a desktop device, and static helpers build GameObjects with components, tags,
 * positions and parents. Prefab registers an object under a Resources path so scripts can load it
 * by that path, Play assembles the score object with its displays switched off, and Dog builds the
 * player with a hit box wired to the "progress" object from Play. Test parallelization is turned
 * off for the assembly because all helpers work on shared static state.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds its scene on the engine stand-in, as the game's scenes join the scripts.
public abstract class Scene
{
	/// <summary>
	/// xUnit creates a new instance for each test, so this reset runs before every test.
	/// </summary>
	protected Scene()
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		SystemInfo.deviceType = DeviceType.Desktop;
	}

	/// <summary>
	/// The default position is the origin, and a null parent leaves the object at the root; the
	/// caller gets the added component back.
	/// </summary>
	protected static T Make<T>(string name, float x = 0, float y = 0, Transform parent = null) where T : Component
	{
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		g.transform.parent = parent;
		return g.AddComponent<T>();
	}

	protected static GameObject Prefab(string path, string tag, params Type[] components)
	{
		// The name is the resource path, so an object made from it shows up as the path followed
		// by "(Clone)".
		var g = new GameObject(path) { tag = tag };
		foreach (Type t in components) g.AddComponent(t);
		Resources.Register(path, g);
		return g;
	}

	protected static GameObject Item(string tag, float x, float y) =>
		Make<Rigidbody>(tag, x, y).gameObject.With(typeof(Collider), typeof(Renderer), typeof(KillBox)).Tagged(tag);

	protected static string Logged(Action action)
	{
		TextWriter console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		// The finally block restores the console even when the action throws.
		try { action(); } finally { Console.SetOut(console); }
		return log.ToString();
	}

	// The play scene's camera, prefabs and score text, with the score's "Generator" and the
	// "Generators" that game over stops.
	protected static ShowMessage Play(string url = "")
	{
		var camera = new GameObject("camera") { tag = "MainCamera" };
		// Scripts reach these sources by index, and the catch test reads index 1.
		for (int i = 0; i < 5; i++) camera.AddComponent<AudioSource>();
		Prefab("prefab/Points1Obj", "Untagged", typeof(Rigidbody), typeof(ShowValue));
		Prefab("prefab/Points2Obj", "Untagged", typeof(Rigidbody), typeof(ShowValue));
		Prefab("prefab/hurt", "Untagged");
		Prefab("prefab/flamedObj", "Untagged");
		var game = Make<ShowMessage>("score");
		game.gameObject.tag = "progress";
		game.url = url;
		game.text = game.gameObject.AddComponent<tk2dTextMesh>();
		game.name = Make<tk2dTextMesh>("name");
		game.highscore = Make<tk2dTextMesh>("highscore");
		game.winning = Make<tk2dTextMesh>("winning");
		game.gameOverObject = new GameObject("game over");
		game.highscoreObject = new GameObject("highscore object");
		game.onlinescoreObject = new GameObject("online object");
		var coins = Make<GenerateFallingObjects>("Generator", 0, 0, game.transform);
		coins.objects = new[] { Prefab("coin", "Untagged", typeof(Rigidbody), typeof(Collider)).transform };
		coins.positions = coins.gameObject;
		// These start inactive, so tests can assert that a script switched them on.
		foreach (GameObject g in new[] { game.winning.gameObject, game.gameOverObject, game.highscoreObject, game.onlinescoreObject, coins.gameObject })
			g.SetActive(false);
		// The game-over test finds this spawner by name and expects it deactivated.
		Make<Renderer>("spawner", 0, 0, new GameObject("Generators").transform);
		return game;
	}

	// The player: the dog with its controller, and the hit box with KillByBox, a knock-out object, a
	// power object and a health bar.
	protected static KillByBox Dog()
	{
		var dog = Make<SimpleControllerCS>("dog");
		dog.gameObject.With(typeof(Rigidbody), typeof(Collider), typeof(Renderer));
		dog.animator = dog.gameObject.AddComponent<tk2dSpriteAnimator>();
		dog.groundCheck = dog.transform;
		dog.dead = Make<SpriteRenderer>("dead");
		dog.dead.enabled = false;
		// As a child of the dog at the origin, the hit box overlaps the bodies that Hit makes.
		var hit = Make<KillByBox>("hitbox", 0, 0, dog.transform);
		hit.gameObject.AddComponent<Collider>();
		hit.dog = dog.gameObject;
		hit.dead = dog.dead;
		// This lookup finds nothing unless Play has already run.
		hit.game = GameObject.FindWithTag("progress");
		hit.effects = new GameObject[0];
		hit.knockOut = new GameObject("knock out");
		hit.knockOut.SetActive(false);
		var power = Make<ProgressMove>("power");
		power.progressBar = power.gameObject.AddComponent<tk2dUIProgressBar>();
		// The power bar starts hidden; a power-up hit is expected to show it.
		power.gameObject.SetActive(false);
		hit.power = power.gameObject;
		hit.powerup = new[] { Make<ParticleSystem>("sparks") };
		var health = Make<ProgressMove>("health");
		health.gameObject.tag = "healthbar";
		health.progressBar = health.gameObject.AddComponent<tk2dUIProgressBar>();
		return hit;
	}
}

static class SceneExtensions
{
	/// <summary>
	/// Returns the same object so calls can be chained.
	/// </summary>
	public static GameObject With(this GameObject g, params Type[] components)
	{
		foreach (Type t in components) g.AddComponent(t);
		return g;
	}

	public static GameObject Tagged(this GameObject g, string tag)
	{
		g.tag = tag;
		return g;
	}
}
