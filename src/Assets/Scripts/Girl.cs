/*
 * Moves the girl to a new random object from "Position1" to "Position8" each time waitingTime
 * seconds pass, and tracks devilPower between 1 and 5. Moves can lower it and upDevilPower raises
 * it. Reaching 5 sends gameOver to GameControler, and each change also refreshes the DevilPower
 * bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class Girl : MonoBehaviour {

	public int position = 6;
	public int velocity = 100;
	public float waitingTime = 70;

	public int NUMBER_OF_CHANGES_TO_EXORCISM = 5;

	private float cooldownTimer = 0;
	private int countChangePosition = 0;

	public GameObject positionGM;
	private bool changing = false;
	public bool paused = false;

	public int devilPower = 3;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		prepareChangePosition ();
		changePosition();
	}

	void prepareChangePosition() {

		if (canChange ()) {
			position = searchPosition();
			positionGM = GameObject.Find("Position" + position);
			changing = true;
			GetComponent<AudioSource>().Play();
			GetComponent<Animator>().SetBool ("walking", true);
			countChangePosition++;
			downDevilPower();
		}
	}

	int searchPosition() {
		int tempPosition = position;
		do {
			// The integer Random.Range leaves out its upper bound, so this picks 1 to 8 and draws
			// again until the spot differs from the current one.
			tempPosition = Random.Range(1, 9);
		} while(tempPosition == position);

		position = tempPosition;
		return position;
	}

	void changePosition() {
		if (changing && !paused) {
			GetComponent<BoxCollider2D>().isTrigger = true;
			// The Lerp factor 1/(velocity*distance) moves her a fixed 1/velocity units per frame,
			// which is 0.01 with velocity 100. Once the distance is below that, the factor goes
			// above 1 and is clamped, so she lands exactly on the target and the equality check
			// below succeeds.
			gameObject.transform.position = Vector3.Lerp (gameObject.transform.position, positionGM.transform.position, 1 / (velocity * Vector3.Distance (gameObject.transform.position, positionGM.transform.position)));

			if(gameObject.transform.position == positionGM.transform.position) {
				changing = false;
				GetComponent<Animator>().SetBool ("walking", false);
				GetComponent<BoxCollider2D>().isTrigger = false;
			}
		}
	}

	bool canChange() {
		cooldownTimer += Time.deltaTime;

		if(cooldownTimer > waitingTime) {
			cooldownTimer = 0;
			return true;
		}	

		return false;
	}

	public void upDevilPower() {
		if (this.devilPower < 5) {
			this.devilPower++;
			countChangePosition = 0;
		}

		if (this.devilPower == 5) {
			GameObject.Find ("GameControler").SendMessage("gameOver");
		}

		GameObject.Find("DevilPower").SendMessage("changeBar");
		changeAnimation ();
	}

	public void downDevilPower() {
		// The count goes up just before this call and is reset by upDevilPower. With 5 changes,
		// power drops on the 5th, 10th and later moves after the last rise, and never below 1.
		if (countChangePosition %  NUMBER_OF_CHANGES_TO_EXORCISM == 0 && this.devilPower > 1) {
			this.devilPower--;
			changeAnimation ();
			GameObject.Find("DevilPower").SendMessage("changeBar");
		}
	}

	void changeAnimation() {
		switch (this.devilPower) {		
		case 1:
			GetComponent<Animator> ().SetInteger ("devilPower", 1);
			break;
		case 2:
			GetComponent<Animator> ().SetInteger ("devilPower", 2);			
			break;
		case 3:
			GetComponent<Animator> ().SetInteger ("devilPower", 3);		
			break;
		case 4:
			GetComponent<Animator> ().SetInteger ("devilPower", 4);		
			break;
		}
	}

	void OnPauseGame() {
		paused = true;
	}
	
	void OnUnpauseGame() {
		paused = false;
	}
}
