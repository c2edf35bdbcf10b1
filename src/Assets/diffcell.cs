/*
 * One row of three level buttons on the level screen. Row idx covers levels idx*3 to idx*3+2 of
 * the selected mode and difficulty. The stored score is the number of cleared levels, so it is
 * also the index of the next playable level.
 */
using UnityEngine;
using UnityEngine.UI;

public class diffcell : MonoBehaviour {
	int idx;
	public Image[] bgs,locks;
	public Text[] games,clears;

	void Start () {
	}
	
	void Update () {
	}

	public void setIdx(int idx){
		this.idx = idx;
		// Example: idx 2, slot 1 gives level 7; with score 7 it is playable with no Clear label,
		// with score 9 it is marked Clear, and with score 5 it is locked.
		int score = playdata.getScore (playdata.getMode (), playdata.sdiff);
		int total = playdata.getTotal (playdata.getMode (), playdata.sdiff);
		for(int i=0;i<3;i++){
			bgs [i].gameObject.SetActive (false);
			locks [i].gameObject.SetActive (false);
			games [i].gameObject.SetActive (false);
			clears [i].gameObject.SetActive (false);
			int gmode = idx * 3 + i;
			// Slots past the difficulty's total stay hidden, which trims the final row.
			if(gmode < total){
				bgs [i].gameObject.SetActive (true);
				if(gmode > score){
					bgs[i].color = new Color (0.9490196f, 0.9490196f, 0.9490196f);
					locks [i].gameObject.SetActive (true);
				}else{
					bgs [i].color = modecell.cs [playdata.sdiff];
					games [i].gameObject.SetActive (true);
					games [i].text = (gmode + 1).ToString ();
					if(gmode != score) {
						clears [i].gameObject.SetActive (true);
						clears [i].font = Locale.getCustomFont ();   
						clears [i].text = Locale.getTranslation("Clear");
					}
				}
			}
		}
	}

	public void onCell(int button){
		int gmode = idx * 3 + button;
		// Only cleared levels and the next unlocked one start a game.
		if(gmode <= playdata.getScore(playdata.getMode(),playdata.sdiff)){
			Audio.playButtonSound ();            
			playdata.sgame = gmode;
			Appd.nextScene ("game1");
		}
	}
}
