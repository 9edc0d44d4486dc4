/*
 * Each time waitingTime seconds pass, spawns a wave of imps under different random "PositionN"
 * objects, leaving out the girl's spot. waitingTime drops by 0.2 every NUM_RESPAWNS_TO_REDUCE_TIME
 * waves. Every NUM_RESPAWNS_TO_UP_MAX_IMPS waves, maxImps grows up to MAX_IMPS and the wait
 * resets.
 */
using UnityEngine;
using System.Collections;

public class RespawnControler : MonoBehaviour {

	public GameObject impRef;
	public Girl girl;
	public Canvas canvas;

	private float cooldownTimer = 0;
	private float waitingTime;
	private int respawns = 0;

	private int maxImps = 2;//Variavel
	public int MAX_IMPS = 5;
	
	public float INIT_WAITING_TIME = 2;
	public int NUM_RESPAWNS_TO_REDUCE_TIME = 10;
	public int NUM_RESPAWNS_TO_UP_MAX_IMPS = 30;

	/// <summary>
	/// Holds the spots used in the current wave. It is cleared after each wave, so searchPosition
	/// only avoids duplicates within one wave.
	/// </summary>
	public ArrayList positions = new ArrayList ();

	// Use this for initialization
	void Start () {
		initRespawn ();
	}
	
	// Update is called once per frame
	void Update () {
		respawnRoutine ();
	}

	void initRespawn () {
		waitingTime = INIT_WAITING_TIME;
	}

	void respawnImp() {
		int position = searchPosition();
		GameObject placeToInstantiate = GameObject.Find ("Position" + position);

		GameObject imp = Instantiate (impRef) as GameObject;

		imp.transform.SetParent (placeToInstantiate.transform, false);
		imp.transform.position = placeToInstantiate.transform.position;
		imp.transform.localRotation = placeToInstantiate.transform.rotation;

		positions.Add (position);
	}

	void respawnImpsBySameTime() {

		// The integer Range leaves out its top value, so a wave has maxImps-1 or maxImps imps;
		// with maxImps 2 that is one or two.
		int numImps = Random.Range (maxImps - 1, maxImps + 1);

		for(int i=0;i<numImps;i++){
			respawnImp();
		}

		positions.Clear ();
	}

	void respawnRoutine() {
		cooldownTimer += Time.deltaTime;

		if(cooldownTimer > waitingTime) {
			respawnImpsBySameTime();
			cooldownTimer = 0;
			respawns++;

			adjustRespawnTimeAndMaxImps ();
		}
	}

	void adjustRespawnTimeAndMaxImps () {
		// With the defaults 10 and 30, wave 30 first cuts the wait. The second check then restores
		// INIT_WAITING_TIME while maxImps is still below MAX_IMPS.
		if (respawns % NUM_RESPAWNS_TO_REDUCE_TIME == 0) {
			waitingTime -= 0.2f;
			Debug.Log("Tempo reduzido: " + waitingTime);
		}

		if (respawns % NUM_RESPAWNS_TO_UP_MAX_IMPS == 0 ) {

			if (maxImps < MAX_IMPS) {
				maxImps++;
				waitingTime = INIT_WAITING_TIME;
			}

			Debug.Log("Imps Aumentados: " + maxImps);
		}
	}

	int searchPosition() {
		int girlPosition = girl.position;
		int position = girlPosition;
		do {
			position = Random.Range(1, 9);
		} while(position == girlPosition || inPositions(position));

		return position;
	}

	bool inPositions(int position) {
		foreach (int p in positions) {
			if(p == position) {
				return true;
			}
		}
		
		return false;
	}
}
