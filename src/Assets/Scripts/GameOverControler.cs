/*
 * Shows the imp count saved under "imps" by the main game, and goes back to Title on restart.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverControler : MonoBehaviour { 	

	void Start () {
		GameObject.Find ("TXT_NumberOfImps").GetComponent<Text>().text = PlayerPrefs.GetInt("imps").ToString();
	}   
	
	void Update (){

	}

	public void restart() {
		Application.LoadLevel ("Title");
	}  
}
