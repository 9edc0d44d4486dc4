// Starts the game: the levels below stand in for the Unity scenes, and each line read is the player's input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Play {

	/// <summary>
	/// Registers one builder per level name; Engine.Frame clears GameObject.level and runs the
	/// builder on the frame after Application.LoadLevel names it.
	/// </summary>
	public static void Levels() {
		Engine.levels["Title"] = () => new GameObject("GameControler").AddComponent<GameControler>();
		Engine.levels["Main"] = MainLevel;
		Engine.levels["GameOver"] = () => {
			new GameObject("GameOverControler").AddComponent<GameOverControler>();
			new GameObject("TXT_NumberOfImps").AddComponent<Text>();
		};
	}

	static void MainLevel() {
		// Eight points ringing the origin, named Position1 to Position8 in array order, so
		// Position6 is (0, -3), where the tests expect the girl to start.
		float[] x = { -4, 0, 4, 5, 4, 0, -4, -5 }, y = { 2, 3, 2, 0, -2, -3, -2, 0 };
		for (int i = 0; i < 8; i++) new GameObject("Position" + (i + 1)).transform.position = new Vector3(x[i], y[i]);

		var girlObject = new GameObject("Girl");
		var girl = girlObject.AddComponent<Girl>();
		girlObject.AddComponent<Animator>();
		girlObject.AddComponent<AudioSource>();
		girlObject.AddComponent<BoxCollider2D>();
		girlObject.AddComponent<Rigidbody2D>();
		girlObject.transform.position = GameObject.Find("Position" + girl.position).transform.position;

		var impRef = new GameObject("Imp");
		// Taken back out of the level list, so the engine never updates, draws, collides or clicks
		// this template; RespawnControler gets it as the prototype.
		GameObject.level.Remove(impRef);
		var imp = impRef.AddComponent<Imp>();
		imp.expurgeSound = new AudioClip { name = "expurge" };
		imp.develingSound = new AudioClip { name = "develing" };
		// The empty name matches the Animator's initial clip, so the first running frame of each
		// copy sends respawned; the expurge and develing triggers both send expurrge.
		impRef.AddComponent<Animator>().events = new() { [""] = "respawned", ["expurge"] = "expurrge", ["develing"] = "expurrge" };
		impRef.AddComponent<AudioSource>();
		impRef.AddComponent<BoxCollider2D>();

		var respawn = new GameObject("RespawnControler").AddComponent<RespawnControler>();
		respawn.impRef = impRef;
		respawn.girl = girl;

		var bar = new GameObject("DevilPower");
		var power = bar.AddComponent<DevilPower>();
		power.girl = girl;
		power.sprites = Enumerable.Range(1, 5).Select(i => new Sprite { name = "power " + i }).ToArray();
		bar.AddComponent<Animator>();
		bar.AddComponent<AudioSource>();
		bar.AddComponent<Image>().sprite = power.sprites[girl.devilPower - 1];

		var hud = new GameObject("TXT_HUD_NumberOfImps");
		hud.AddComponent<Text>().text = "0";
		hud.AddComponent<Animator>();

		var pausedModal = new GameObject("PausedModal");
		pausedModal.AddComponent<Image>();
		pausedModal.SetActive(false);
		new GameObject("GameControler").AddComponent<GameControler>().pausedModal = pausedModal;
	}

	/// <summary>
	/// Spaces are checked first so wait and click may take decimal numbers; otherwise a line with
	/// exactly one dot is Name.Method for the first active object of that name, and anything else
	/// is ignored.
	/// </summary>
	public static void Command(string line) {
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words is ["wait", var seconds]) Engine.Run(float.Parse(seconds));
		else if (words is ["click", var x, var y]) Engine.Click(float.Parse(x), float.Parse(y));
		else if (line.Split('.') is [var name, var method]) GameObject.Find(name)?.SendMessage(method);
	}

	static void Main(string[] args) {
		Levels();
		Application.LoadLevel("Title");
		// Starting from an empty line runs one frame that loads Title before any input is read.
		for (var line = ""; line != null; line = Console.ReadLine()) {
			Command(line);
			Engine.Run(0);
			Console.WriteLine(Engine.Draw());
		}
	}
}
