/*
 * Sets a label to the translation of the message it is given.
 */
using UnityEngine;
using UnityEngine.UI;

public class alertscp : MonoBehaviour {
	public Text text;
	void Start () {
	}
	
	void Update () {
	}

	public void setAlert(string message){
		text.text = Locale.getTranslation (message);
	}
}
