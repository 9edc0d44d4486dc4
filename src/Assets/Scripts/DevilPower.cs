using UnityEngine;

public class DevilPower : MonoBehaviour {

	public Girl girl;
	public Sprite[] sprites;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	void changeBar() {
		GetComponent<Animator> ().SetTrigger ("changing");
		GetComponent<AudioSource>().Play();
		// devilPower stays between 1 and 5, so this index needs five sprites.
		GetComponent<UnityEngine.UI.Image>().sprite = sprites [girl.devilPower - 1];
	}
}
