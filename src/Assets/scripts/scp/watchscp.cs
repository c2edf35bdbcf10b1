/*
 * Popup offering a video in exchange for a reward. The opener calls setBlock, setHint or setGift
 * right after instantiating it to set the text and icon. okAct tries to show the video. Success
 * arrives through gevent_adreward, whose listener raises watch_ok and closes the popup, while
 * failure shows an alert and hides the popup until pop_restore. exitAct raises watch_exit before
 * closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class watchscp : MonoBehaviour
{
    public Text title;
    public Text message;
    public GameObject pfalert;
    public GameObject h1, h2;
    public Image icon;
    public Image okbt;
    public Sprite hicon;
    public Sprite gift;

    public void setBlock() {
        title.fontSize = 80;
        title.text = Locale.getTranslation("Continue to play the game");
        message.text = Locale.getTranslation("Watch a video and we will##clear some of your blocks!");
    }

    public void setHint() {
        title.text = Locale.getTranslation("Watch video");
        icon.sprite = hicon;
        message.transform.localPosition = new Vector3(0, -63);
        message.text = Locale.getTranslation("Watch a video and##get 5 Free hints?");
    }

    public void setGift() {
        title.text = Locale.getTranslation("Get hints for FREE!");
        icon.transform.localPosition = new Vector3(28, 148);
        icon.sprite = gift;
        icon.SetNativeSize();
        message.text = Locale.getTranslation("Only for now!##Watch a video and get##x2 hints!");
        h1.SetActive(true);
        h2.SetActive(true);
    }

    public void exitAct() {
        // In the score game watch_exit starts the win sequence, so declining the video ends the
        // round.
        utEvent.dispatchEvent(macros.watch_exit);
        Audio.playButtonSound();
        dismiss();
    }

    public void okAct() {
        if(! Ads.showVideo()) {
            Audio.playButtonSound();
            GameObject go = Instantiate(pfalert, transform.parent, false);
            go.GetComponent<alertscp>().setAlert("Network error");
            transform.localScale = Vector3.zero;
        }
    }

    void Start()
    {
        // Registered in Start, so it replaces any listener another script attached under
        // gevent_adreward.
        utEvent.attachEvent(macros.gevent_adreward, delegate(){
            utEvent.dispatchEvent(macros.watch_ok);
            dismiss();
        });
        utEvent.attachEvent(macros.pop_restore, delegate(){
            transform.localScale = Vector3.one;
        });
        actionManager.run(okbt.gameObject, skRepeatForever.getScaling(okbt.transform));
    }

    private void dismiss() {
        // Listeners are removed before destruction so later events never reach this object.
        utEvent.removeListener(macros.gevent_adreward);
        utEvent.removeListener(macros.pop_restore);
        utEvent.dispatchEvent(macros.gevent_shadoff);
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
