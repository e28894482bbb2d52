// The engine's part: builds each scene's objects in code and runs frames from typed commands, then
// prints what the last frame drew.
using System;
using System.Linq;
using System.Reflection;
using Batch;
using UnityEngine;

public static class Host {
	/// <summary>
	/// Order matters because Engine.levels is this array, so Application.loadedLevel and
	/// LoadLevel(int) index it: MainMenu is 0, Level1 to Level20 are 1 to 20, Shootout_01 is 21,
	/// and "1" to "3" are 22 to 24.
	/// </summary>
	public static readonly string[] Scenes = new[] { "MainMenu" }
		.Concat(Enumerable.Range(1, 20).Select(n => "Level" + n))
		.Concat(new[] { "Shootout_01", "1", "2", "3" }).ToArray();

	static void Main(string[] args) {
		// The first argument names the starting scene. After that, each non-blank input line runs
		// as one command and the screen is printed after it, until input ends.
		Start(args.Length > 0 ? args[0] : "MainMenu");
		Print();
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (line.Trim().Length > 0) {
				Run(line);
				Print();
			}
		}
	}

	/// <summary>
	/// Loads the scene and runs its first frame.
	/// </summary>
	public static void Start(string scene) {
		// Both must be set before Load, which calls Engine.build to create the scene's objects.
		Engine.levels = Scenes;
		Engine.build = Build;
		Engine.Load(scene);
		Engine.Frame();
	}

	public static void Run(string line) {
		// The line must hold at least one word, and Main skips blank lines before calling this.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words[0]) {
		case "tap":
			float x = float.Parse(words[1]), y = float.Parse(words[2]);
			// Touches count pixels from the bottom left and the GUI from the top left, so y is
			// flipped: tap 100 16 on the 816-pixel screen gives touch y 800 and click y 16.
			Input.touches.Add(new Touch { position = new Vector2(x, Screen.height - y), phase = TouchPhase.Began });
			GUI.click = new Vector2(x, y);
			Engine.Frame();
			break;
		case "key":
			// Sets the Escape flag for one frame, whatever word follows.
			Input.escape = true;
			Engine.Frame();
			break;
		case "wait":
			// Each frame is 0.1 s, so wait 1.5 runs 15 frames. Math.Round rounds halves to even,
			// so wait 0.25 runs 2.
			for (int i = 0; i < Math.Round(float.Parse(words[1]) * 10); i++) {
				Engine.Frame();
			}
			break;
		case "hit":
		case "enter":
		case "stay":
			GameObject a = Named(words[1]), b = Named(words[2]);
			if (a == null || b == null) {
				Console.WriteLine("no such object");
				return;
			}
			// hit hands A a Collision naming B. enter and stay hand A the Collider on B, and add
			// one to B if it has none.
			object with = words[0] == "hit" ? new Collision { gameObject = b } : b.GetComponent<Collider>() ?? b.AddComponent<Collider>();
			string message = words[0] == "hit" ? "OnCollisionEnter" : words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerStay";
			// The message goes out in the frame's physics step, after Start and before Update.
			Engine.Frame(() => a.SendMessage(message, with));
			break;
		case "objects":
			foreach (GameObject o in Engine.objects) {
				TextMesh text = o.GetComponent<TextMesh>();
				Console.WriteLine(o.name + " [" + o.tag + "]" + (o.activeInHierarchy ? "" : " inactive") + (text != null ? " \"" + text.text + "\"" : ""));
			}
			break;
		default:
			Console.WriteLine("commands: tap X Y, key escape, wait S, hit A B, enter A B, stay A B, objects");
			break;
		}
	}

	public static void Print() {
		Console.WriteLine("-- screen at " + Time.time.ToString("0.0") + " s");
		foreach (var item in GUI.drawn) {
			Console.WriteLine("   " + item.kind + " " + item.text.Replace("\n", " ") + " " + item.rect);
		}
	}

	/// <summary>
	/// The newest active object with that name or tag.
	/// </summary>
	static GameObject Named(string name) {
		// New objects are appended to Engine.objects, so LastOrDefault favours the latest clone.
		return Engine.objects.LastOrDefault(o => (o.name == name || o.tag == name) && o.activeInHierarchy);
	}

	static void Build(string scene) {
		// Engine.Load runs this with loading set, so the enabled = false lines below raise no
		// OnDisable.
		Console.WriteLine("-- scene " + scene);
		GameObject camera = Make(null, "Main Camera", "MainCamera", 0, 50, 0);
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		Add<LoadingGUI>(camera).enabled = false;
		Add<StoreGUI>(camera).enabled = false;
		Add<AdmobBannerAd>(Make(null, "AdmobBannerObject", "Untagged", 0, 0, 0));
		if (scene == "MainMenu") {
			Add<MainMenuGUI>(camera);
			GameObject batch = Make(null, "BatchObject", "Untagged", 0, 0, 0);
			Add<BatchInit>(batch).BatchPlugin = Add<BatchPlugin>(batch);
			Add<AdmobInterstitialAd>(Make(null, "AdmobInterstitialObject", "Untagged", 0, 0, 0));
			return;
		}

		// Prefabs are kept out of Engine.objects, so they get no frames and Named and
		// GameObject.Find miss them. Instantiate clones them into the scene.
		GameObject blast = Prefab("Blast");
		GameObject playerBullet = Prefab("PlayerBullet");
		Add<PlayerBullet>(playerBullet).bulletBlast = blast;
		GameObject enemyBullet = Prefab("EnemyBullet");
		Add<EnemyBullet>(enemyBullet).bulletBlast = blast;

		GameObject player = Make(null, "Player", "Player", 0, 0, 0);
		// The bullet is the Rigidbody on the prefab, so Instantiate given it returns the clone's
		// Rigidbody.
		Add<TankController>(player).bullet = playerBullet.AddComponent<Rigidbody>();
		player.AddComponent<Animation>();
		Make(Make(player, "PlayerTurret", "Untagged", 0, 0, 0), "playerGunPoint", "Untagged", 0, 0, 2);
		GameObject shield = Make(player, "Shield", "Shield", 0, 0, 0);
		TextMesh shieldText = shield.AddComponent<TextMesh>();
		// The shield starts inactive, and the game controller below gets both it and its TextMesh.
		shield.SetActive(false);

		Rigidbody enemyBulletBody = enemyBullet.AddComponent<Rigidbody>();
		for (int i = 1; i <= 3; i++) {
			// i * 20 - 40 places the three enemies at x -20, 0 and 20, each 30 units ahead on z.
			GameObject enemy = Make(null, "Enemy" + i, "Enemy", i * 20 - 40, 0, 30);
			EnemyController enemyController = Add<EnemyController>(enemy);
			enemyController.bullet = enemyBulletBody;
			enemyController.turret = Make(enemy, "EnemyTurret", "Untagged", 0, 1, 0).transform;
			enemyController.gunpoint = Make(enemyController.turret.gameObject, "enemyGunPoint", "Untagged", 0, 0, 2).transform;
			// Aims each turret from its world position, 1 unit above its enemy, at the player at
			// the origin.
			enemyController.turret.LookAt(player.transform.position);
		}
		Make(null, "Wall", "Wall", 0, 0, -20);

		// Level scenes get the level controller and screens. Shootout_01 and the Defend scenes 1
		// to 3 get the timer ones, and only the Defend scenes get a Tower.
		if (scene.StartsWith("Level")) {
			LevelGameController levelGameController = Add<LevelGameController>(camera);
			levelGameController.shield = shield;
			levelGameController.shieldText = shieldText;
			Add<LevelGameplayGUI>(camera);
			Add<LevelGameOverGUI>(camera).enabled = false;
			return;
		}
		TimerGameController timerGameController = Add<TimerGameController>(camera);
		timerGameController.shield = shield;
		timerGameController.shieldText = shieldText;
		Add<TimerGameplayGUI>(camera);
		Add<TimerGameOverGUI>(camera).enabled = false;
		if (scene != "Shootout_01") {
			Make(null, "Tower", "Tower", 0, 0, -10);
		}
	}

	static GameObject Make(GameObject parent, string name, string tag, float x, float y, float z) {
		GameObject gameObject = new GameObject(name) { tag = tag };
		if (parent != null) {
			gameObject.transform.SetParent(parent.transform);
		}
		gameObject.transform.localPosition = new Vector3(x, y, z);
		return gameObject;
	}

	/// <summary>
	/// Prefabs live outside the scene.
	/// </summary>
	static GameObject Prefab(string name) {
		GameObject prefab = new GameObject(name);
		// The GameObject constructor already added it to the scene, so this takes it back out.
		Engine.objects.Remove(prefab);
		return prefab;
	}

	/// <summary>
	/// Adds the component and fills its public Texture2D, AudioClip and GUISkin fields with
	/// placeholders named after the fields.
	/// </summary>
	static T Add<T>(GameObject gameObject) where T : Component, new() {
		T component = gameObject.AddComponent<T>();
		foreach (FieldInfo field in typeof(T).GetFields()) {
			if (field.FieldType == typeof(Texture2D) || field.FieldType == typeof(AudioClip) || field.FieldType == typeof(GUISkin)) {
				UnityEngine.Object placeholder = (UnityEngine.Object) Activator.CreateInstance(field.FieldType);
				placeholder.name = field.Name;
				field.SetValue(component, placeholder);
			}
		}
		return component;
	}
}
