/*
 * Settings popup for music, sound and language. reload rebuilds the labels and button sprites from
 * the current audio state and moves the language marker, and each action changes one setting and
 * then calls reload. A language change also reloads the Locale texts and raises gevent_langset so
 * the scene behind refreshes too.
 */
using UnityEngine;
using UnityEngine.UI;

public class setscp : MonoBehaviour
{
    public Text mtext;
    public Text stext;
    public Text title;
    public Image mbt;
    public Image sbt;
    public Image langbt;
    private Sprite on;
    private Sprite off;

    // Start is called before the first frame update
    void Start()
    {
        // Takes the on and off sprites from the two buttons as the prefab sets them, so the music
        // button must start with the on look and the sound button with the off look.
        on = mbt.sprite;
        off = sbt.sprite;
        reload();
    }

    private void reload() {
        mtext.text = Locale.getTranslation(Audio.isMuteMusic() ? "Music OFF" : "Music ON");
        stext.text = Locale.getTranslation(Audio.isMute() ? "Sound OFF" : "Sound ON");
        mbt.sprite = Audio.isMuteMusic() ? off : on;
        sbt.sprite = Audio.isMute() ? off : on;
        // The language button is optional, and the check skips it when it is unset.
        if(langbt) {
            // The marker's x is -334, 0 or 334 for languages 0, 1 and 2.
            langbt.transform.localPosition = new Vector3(-334 + 334 * Locale.getLang(), -290);
        }
    }

    public void repAct() {
        Audio.playButtonSound();
        utEvent.dispatchEvent(macros.gevent_restart);
        utEvent.dispatchEvent(macros.gevent_shadoff);
        Destroy(gameObject);
    }

    public void homeAct() {
        Audio.playButtonSound();
        Appd.nextScene("start");
    }

    public void sAct() {
        Audio.mute();
        reload();
        Audio.playButtonSound();
    }

    public void mAct() {
        Audio.muteMusic();
        reload();
        Audio.playButtonSound();
        // Starts or stops playback to match the music state just toggled.
        if(Audio.isMuteMusic()) {
            Audio.stopMusic();
        } else {
            Audio.playMusic();
        }
    }

    public void langAct(int lang) {
        if(lang != Locale.getLang()) {
            Locale.setLang(lang);
            Audio.playButtonSound();
            mtext.GetComponent<Locale>().loadText();
            stext.GetComponent<Locale>().loadText();
            title.GetComponent<Locale>().loadText();
            reload();
            utEvent.dispatchEvent(macros.gevent_langset);
        }
    }
}
