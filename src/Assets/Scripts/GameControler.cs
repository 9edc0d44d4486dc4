/*
 * Drives scene flow and the global pause. pauseTime freezes Time.timeScale and broadcasts
 * OnPauseGame to every GameObject, and unPauseGame restores the time scale and broadcasts
 * OnUnpauseGame. gameOver saves the imp count in PlayerPrefs under "imps" before it loads the
 * GameOver scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameControler : MonoBehaviour {

	public bool paused = false; 
	public GameObject gameOverModal;
	public GameObject pausedModal;

	private int numberOfImps = 0;

	// Use this for initialization
	void Start () {		
	}
	
	// Update is called once per frame
	void Update () {		
	}

	public void restart() {
		// Time.timeScale is global and survives scene loads, so it is reset here; otherwise Title
		// would open with time still frozen.
		unPauseGame ();
		Application.LoadLevel ("Title");
	}

	public void playGame() {
		Application.LoadLevel ("Main");
	}

	public void gameOver() {
		PlayerPrefs.SetInt ("imps", numberOfImps);
		Application.LoadLevel ("GameOver");
	}

	public void pauseGame() {
		pauseTime ();
		pausedModal.SetActive (true);
	}

	public void pauseTime() {
		Time.timeScale = 0;
		paused = true;

		object[] objectsInScene = FindObjectsOfType(typeof(GameObject));
		
		foreach (GameObject g in objectsInScene)
		{
			// DontRequireReceiver lets objects without an OnPauseGame handler ignore the message
			// instead of logging an error.
			g.SendMessage("OnPauseGame",SendMessageOptions.DontRequireReceiver);
		}

	}

	public void upNumberOfImps() {
		numberOfImps++;
		GameObject.Find ("TXT_HUD_NumberOfImps").GetComponent<Text>().text = numberOfImps.ToString();
		GameObject.Find ("TXT_HUD_NumberOfImps").GetComponent<Animator>().SetTrigger("animate");
	}

	public void unPauseGame() {
		Time.timeScale = 1;
		paused = false;
		pausedModal.SetActive (false);

		object[] objectsInScene = FindObjectsOfType(typeof(GameObject));		
		foreach (GameObject g in objectsInScene)
		{
			g.SendMessage("OnUnpauseGame",SendMessageOptions.DontRequireReceiver);
		}
	}
}
