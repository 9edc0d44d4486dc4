/*
 * Moves an imp toward the Girl object each frame while neither its own paused flag nor the game
 * pause is set. A click expurges it and counts it on GameControler, and touching the girl raises
 * her devil power. Both paths disable the collider, so the imp stops taking clicks and collisions.
 */
using UnityEngine;

public class Imp : MonoBehaviour {

	GameObject girl;
	public int velocity = 50;
	/// <summary>
	/// Starts as true, so the imp stays still until respawned clears it.
	/// </summary>
	public bool paused = true;
	bool gamePaused = false;

	public AudioClip expurgeSound;
	public AudioClip develingSound;

	// Use this for initialization
	void Start () {
		girl = GameObject.Find ("Girl");
	}
	
	// Update is called once per frame
	void Update () {
		followGirl ();
	}

	void OnMouseDown() {
		if (!gamePaused) {
			hit ();
		}
	}

	void OnCollisionStay2D(Collision2D coll) {
		girl.SendMessage ("upDevilPower");
		GetComponent<Animator> ().SetTrigger ("develing");
		GetComponent<BoxCollider2D> ().enabled = false;
		GetComponent<AudioSource>().clip = develingSound;
		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().Play ();
	}

	void hit () {
		paused = true;
		GetComponent<BoxCollider2D> ().enabled = false;
		GetComponent<Animator> ().SetTrigger ("expurge");
		GameObject.Find ("GameControler").SendMessage ("upNumberOfImps");
		GetComponent<AudioSource>().clip = expurgeSound;
		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().Play ();
	}

	void followGirl () {
		if (!paused && !gamePaused) {
			// Uses the same step rule as the girl, 1/velocity units per frame, which is 0.02 with
			// velocity 50.
			gameObject.transform.position = Vector3.Lerp (gameObject.transform.position, girl.transform.position, 1 / (velocity * Vector3.Distance (gameObject.transform.position, girl.transform.position)));
		}
	}	

	public void expurrge() {
		Destroy (gameObject);
	}

	public void respawned() {
		paused = false;
	}

	void OnPauseGame() {
		gamePaused = true;
	}

	void OnUnpauseGame() {
		gamePaused = false;
	}
}
