using UnityEngine;

public class platformDestroyer : MonoBehaviour {

	public GameObject platformDestroyerPoint;

	// Use this for initialization
	void Start () {
		platformDestroyerPoint = GameObject.Find ("PlatformDestructionPoint"); //<-- need to find the object on scene
	}
	
	// Update is called once per frame
	void Update () {
		// The platform is deactivated rather than destroyed, so its pool sees it as free and can
		// hand it out again.
		if (transform.position.x < platformDestroyerPoint.transform.position.x) {
			// we use <platformDestroyerPoint.position.x> to check if player has passed platforms.
			// we destroy old platform that player has passed in endless mode
			gameObject.SetActive (false);
		}
	}
}
