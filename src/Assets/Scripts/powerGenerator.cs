/*
 * Spawns power-ups from two pools: index 0 for magnets and index 1 for speed. Each method takes an
 * object from its pool, moves it to the given position and activates it.
 */
using UnityEngine;

public class powerGenerator : MonoBehaviour {

	public objectPooler[] powerUpPool; //<-- initialize in inspector

	public void SpawnMagnetpowerUp (Vector3 StartPosition) {


		GameObject magnetObj = powerUpPool[0].GetPooledObject ();
		magnetObj.transform.position = StartPosition;
		magnetObj.SetActive (true);

	}
	public void SpawnSpeedpowerUp (Vector3 StartPosition) {


		GameObject spdObj = powerUpPool[1].GetPooledObject ();
		spdObj.transform.position = StartPosition;
		spdObj.SetActive (true);

	}
}
