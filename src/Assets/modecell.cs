using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Difficulty card on the mode screen. It colours itself from cs by difficulty, loads its icon from
/// a resource named after mode and difficulty, and shows cleared/total. Tapping it stores the
/// difficulty and opens the level scene.
/// </summary>
public class modecell : MonoBehaviour {
	public RawImage icon,bg;
	public Text title,score;
	int idx;
	/// <summary>
	/// Five colours, one per difficulty index, since getDiffs returns 5; diffcell uses it too.
	/// </summary>
	public static Color[] cs = new Color[] {new Color(1,0.7019608f,0.11764706f) , new Color(0.26666668f,0.6392157f,0.9843137f), new Color(0.9529412f , 0.3372549f, 0.3254902f ) , new Color(0.33333334f , 0.7882353f, 0.36862746f ) , new Color(1,0.5372549f,0.30980393f)};
	void Start () {
	}
	
	void Update () {
	}

	public void setIdx(int idx){
		this.idx = idx;
		bg.color = cs [idx];
		// For example mode 1, difficulty 3 loads resource "m13".
		icon.texture = Resources.Load ("m" + playdata.getMode () + idx) as Texture;
		icon.SetNativeSize ();
		title.font = Locale.getCustomFont ();   
		title.text = playdata.getDiffTitle (playdata.getMode (), idx);
		score.text = playdata.getScore (playdata.getMode (), idx) + "/" + playdata.getTotal (playdata.getMode (), idx);
	}

	public void onCell(){
		Audio.playButtonSound ();
		diffscp.isdiff = true;
		playdata.sdiff = idx;
		Appd.nextScene ("level");
	}
}
