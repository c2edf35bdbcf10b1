/*
 * Popup asking the player to praise the app. Offline, okAct shows an alert and hides the popup by
 * scaling it to zero until a pop_restore event scales it back. Online, it records the praise,
 * calls Appd.tryPraise and closes a tenth of a second later after raising gevent_hints. dismiss
 * drops the pop_restore listener so later dispatches never reach the destroyed object.
 */
using UnityEngine;
using UnityEngine.UI;

public class freescp : MonoBehaviour
{
    public GameObject pfalert;
    public Sprite ensp;
    public Sprite cnsp;
    public Sprite kosp;
    public Image encr;
    public Image okbt;
    /// <summary>
    /// Set once the praise starts, so further taps on either button are ignored while the delayed
    /// close is pending.
    /// </summary>
    private bool inaction;

    public void exitAct() {
        if(inaction) {
            return;
        }
        Audio.playButtonSound();
        dismiss();
    }

    public void okAct() {
        if(inaction) {
            return;
        }
        if(Application.internetReachability == NetworkReachability.NotReachable) {
            Audio.playButtonSound();
            GameObject go = Instantiate(pfalert, transform.parent, false);
            go.GetComponent<alertscp>().setAlert("Network error");
            transform.localScale = Vector3.zero;
            return;
        }
        inaction = true;
        playdata.setpraised();
        Appd.tryPraise();
        actionManager.run(gameObject, skSequence.create(skDelay.wait(0.1f), skCallfunc.create(delegate(){
            utEvent.dispatchEvent(macros.gevent_hints);
            dismiss();
        })));
    }

    // Start is called before the first frame update
    void Start()
    {
        // Language 0 uses ensp, 1 uses cnsp and any other value kosp.
        encr.sprite = Locale.getLang() == 0 ? ensp : Locale.getLang() == 1 ? cnsp : kosp;
        encr.SetNativeSize();
        utEvent.attachEvent(macros.pop_restore, delegate(){
            transform.localScale = Vector3.one;
        });
        actionManager.run(okbt.gameObject, skRepeatForever.getScaling(okbt.transform));
    }

    private void dismiss() {
        utEvent.removeListener(macros.pop_restore);
        utEvent.dispatchEvent(macros.gevent_shadoff);
        Destroy(gameObject);
    }
}
