using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reference-counted backdrop: each shadon raises the count and each shadoff lowers it, so stacked
/// popups keep the shadow until the last one closes.
/// </summary>
public class shadow : MonoBehaviour {
	public GameObject shad;
	int scount;
	void Start () {
		utEvent.attachEvent (macros.gevent_shadon, new utEvent.eventListener (() => {
			scount++;
			if(scount > 0)shad.SetActive (true);
		}));
		utEvent.attachEvent (macros.gevent_shadoff, new utEvent.eventListener (() => {
			scount--;
			if(scount <= 0)shad.SetActive (false);
		}));
	}
	
	void Update () {
	}
}
