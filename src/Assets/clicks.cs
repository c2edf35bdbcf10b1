/*
 * Button handlers that play the click sound and open the stats or settings prefab as a child of
 * this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class clicks : MonoBehaviour {
	public GameObject pfstat,pfset;
	void Start () {
		
	}
	
	void Update () {
		
	}

	public void statAct(){
		Audio.playButtonSound ();
		Instantiate (pfstat, transform, false);
	}

	public void setAct(){
		Audio.playButtonSound ();
		Instantiate (pfset, transform, false);
	}
}
