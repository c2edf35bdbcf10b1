/*
 * Static audio facade over one Audio component, assigned by Appd. Mute states live in PlayerPrefs,
 * where 1 means muted and a missing key reads as 0, meaning sound on. Every play method checks
 * both the mute flag and sintance first.
 */
using UnityEngine;
using UnityEngine.UI;

public class Audio : MonoBehaviour {
	public static Audio sintance;
	public AudioSource player,soundplayer;
	static AudioClip btsound;

	void Start () {
	}
	
	void Update () {
	}

	public static bool isMute(){
		return PlayerPrefs.GetInt ("isMute") == 1;
	}
	public static bool isMuteMusic(){
		return PlayerPrefs.GetInt ("isMuteMusic") == 1;
	}

	public static void mute(){
		// Toggles between 0 and 1 and saves at once.
		PlayerPrefs.SetInt ("isMute", isMute()?0:1);
		PlayerPrefs.Save ();
	}

	public static void muteMusic(){
		PlayerPrefs.SetInt ("isMuteMusic", isMuteMusic()?0:1);
		PlayerPrefs.Save ();
	}

	public static void playButtonSound(){
		if (!isMute () && sintance) {
			// Loaded once, then cached in the static field for later clicks.
			if (btsound == null) {
				btsound = Resources.Load ("ui") as AudioClip;
			}
			sintance.soundplayer.PlayOneShot (Audio.btsound);
		}
	}

	public static void playSound(string file){
		if (!isMute () && sintance) {
			// Loads the clip from Resources on every call.
			sintance.soundplayer.PlayOneShot (Resources.Load(file,typeof(AudioClip)) as AudioClip);
		}
	}

	public static void playMusic(){
		// muteMusic only flips the preference; music already playing is not stopped here.
		if(!isMuteMusic() && sintance) {
			sintance.player.clip = Resources.Load ("bgm",typeof(AudioClip)) as AudioClip;
			sintance.player.loop = true;
			sintance.player.Play ();
		}
	}

	public static void pauseMusic(bool pause){
		if (sintance) {
			if (pause)
				sintance.player.Pause ();
			else
				sintance.player.UnPause ();
		}
	}

	public static void stopMusic(){
		if (sintance) {
			sintance.player.Stop ();
		}
	}
}
