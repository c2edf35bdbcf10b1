/*
 * Popup that slides in from 1600 units above to its place over 0.5 seconds with a back-out ease
 * and raises the shared shadow. exitAct dispatches pop_restore, lowers the shadow and destroys the
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class popup : MonoBehaviour {

	void Start () {
		utEvent.dispatchEvent (macros.gevent_shadon);
		transform.localPosition = new Vector3 (0,1600);
		actionManager.run (gameObject, skMove.by(0.5f,new Vector3(0,-1600)).setEasing(skActionInterval.EaseType.backOut));
	}
	
	void Update () {
	}

	public void exitAct(){
		utEvent.dispatchEvent (macros.pop_restore);
		Audio.playButtonSound ();
		utEvent.dispatchEvent (macros.gevent_shadoff);
		Destroy (gameObject);
	}
}
