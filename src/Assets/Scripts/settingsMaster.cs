/*
 * Stores the cloud control mode ("Touch" or "Tilt") in PlayerPrefs under "cloudinput", defaulting
 * to "Touch" on first run. Usegyro is true for any saved value other than "Touch". changeInput
 * switches between the two modes, updates the label and saves the choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class settingsMaster : MonoBehaviour {

	public Text cloudtext;
	public bool Usegyro;
	public string cloudInput = "Touch";

	// Use this for initialization
	void Start () {
		if (!PlayerPrefs.HasKey ("cloudinput")) {
			PlayerPrefs.SetString("cloudinput", "Touch");
		}

		cloudInput = PlayerPrefs.GetString ("cloudinput");

		if (cloudInput == "Touch") {
			Usegyro = false;
		}else{
			Usegyro = true;
		}

		cloudtext.text = cloudInput;

	}

	public void changeInput(){
		if (cloudInput == "Touch") {
			cloudInput = "Tilt";
			Usegyro = true;
		}else{
			cloudInput = "Touch";
			Usegyro = false;
		}
		cloudtext.text = cloudInput;
		PlayerPrefs.SetString ("cloudinput", cloudInput);
	}
}
