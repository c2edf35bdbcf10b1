using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stats row showing one mode's title, a label chosen by scoring type and the score string, for the
/// mode set in index.
/// </summary>
public class statcell : MonoBehaviour {
	public Text title,score,label;
	public int index;

	void setIndex(int idx){
		title.text = playdata.getTitle(idx);
		label.text = Locale.getTranslation(playdata.isScoreGame(idx)?"Best score":"Level clear");
		score.text = playdata.getScoreString(idx);
	}

	void Start () {
		setIndex (index);
	}
	
	void Update () {
	}
}
