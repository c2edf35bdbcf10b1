/*
 * Persistent bootstrap object that outlives scene loads. Awake keeps the first instance and sets
 * up locale and frame rate; Start then starts analytics, music, Google Play Games sign-in and both
 * ad providers. Static helpers let other scripts report scores, open the leaderboard, share a
 * localized image, open the store page and change scenes. Scene changes run through one fade
 * coroutine that draws a full-screen white quad, fading in, loading the scene and fading out, with
 * infade blocking overlapping requests.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using System;
public class Appd : MonoBehaviour {
	public Font efont;
	public Ads ad;
	public Admob admob;
	public static Appd sinstance;
	static bool infade;
	Color fcolor = Color.white;
	static string nextName;
	public Material material;
	void Awake(){
		// The first instance survives scene loads; copies created when a scene is reloaded are
		// destroyed.
		if(sinstance == null){
			sinstance = this;
			DontDestroyOnLoad(gameObject);
			// The font must be set before any Locale component's Start asks for it.
			Locale.enfont = efont;
			Locale.testLang ();
			Application.targetFrameRate = 60;
		}else{
			Destroy (gameObject);
		}
	}
	void Start(){
		// Guard so setup runs only on the kept instance.
		if (sinstance == this) {
			Debug.unityLogger.logEnabled = false;
			FlurryAgent.init ("YOUR_FLURRY_API_KEY", false); 
			Debug.Log ("fps:" + Application.targetFrameRate);
			Input.multiTouchEnabled = false;
			// Audio's static methods do nothing while sintance is unset, so it is assigned before
			// playMusic.
			Audio.sintance = GetComponent<Audio> ();
			Audio.playMusic ();
			gcsignin ();
			Social.localUser.Authenticate (delegate(bool obj) {
				Debug.Log ("sign " + obj);
			});
			ad.initads ();
			ad.load ();
			admob.initad ();
		}
	}
	public void gcsignin(){
		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
		GooglePlayGames.PlayGamesPlatform.Activate ();
	}

	public static bool showLeaderboard(){
		// When not signed in, starts authentication and returns false so the caller can try again
		// later.
		if(Social.localUser.authenticated){
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI ();
			return true;
		}else{
			Social.localUser.Authenticate (delegate(bool obj) {
				Debug.Log ("sign " + obj);
			});
		}
		return false;
	}
	public static void reportScore(string name,int score){
		if(Social.localUser.authenticated){
			Social.ReportScore(score,name,delegate(bool obj) {
			});
		}
	}

	public static void tryShare(){
		sinstance.StartCoroutine (sinstance.doShare ());
	}

	/// <summary>
	/// Picks an image by language, writes it as a PNG to the temp cache on first use only, then
	/// shares it; any exception is logged and swallowed.
	/// </summary>
	IEnumerator doShare(){
		yield return new WaitForEndOfFrame ();
		Debug.Log ("tryShare");
		try{
			string rname = "sus";
			switch(Locale.getLang()){
			case 1: rname = "stw";break;
			case 2: rname = "sko";break;
			}
			string filePath=Path.Combine(Application.temporaryCachePath,rname+".png");
			if(!File.Exists(filePath)){
				Texture2D photo = Resources.Load<Texture2D> (rname);
				File.WriteAllBytes(filePath, photo.EncodeToPNG());
			}
			new NativeShare()
				.SetSubject( "Share to" )
				.SetText( "Play Brainzzz play.google.com/store/apps/details?id="+Application.identifier )
				.AddFile(filePath)
				.Share();
		}catch(Exception e){
			Debug.Log ("not share"+e);
		}
	}
	/// <summary>
	/// Opens the store page through an Android intent; on other platforms or on failure the
	/// exception is only logged.
	/// </summary>
	public static void tryPraise(){
		try{
			AndroidJavaObject parsedUri = new AndroidJavaClass("android.content.Intent").CallStatic<AndroidJavaObject>("parseUri", "market://details?id="+Application.identifier, 0);
			parsedUri.Call<AndroidJavaObject>("setPackage", "com.android.vending");
			new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call("startActivity",parsedUri);
		}catch(Exception e){
			Debug.Log (e);
		}
	}
	void Update () {
	}
	public static void nextScene(string name) {
		// infade blocks a second transition until the running fade completes.
		if(sinstance && !infade) {
			utEvent.clearEvents ();
			infade = true;
			nextName = name;
			sinstance.loadLevel ();
		}
	}
	void loadLevel(){
		StartCoroutine (Fade ());
	}

	/// <summary>
	/// Fades to white over 0.25 seconds; at 60 fps each frame adds about 0.067 to alpha, so roughly
	/// 15 frames. It then loads the scene, fades back out and clears infade.
	/// </summary>
	IEnumerator Fade() { 
		for(float t=0.0f; t<1.0f; ) { 
			yield return new WaitForEndOfFrame(); 
			t = Mathf.Clamp01(t + Time.deltaTime / 0.25f);
			DrawQuad(fcolor, t);
		}
		SceneManager.LoadScene(nextName);
		for(float t=1.0f; t>0.0f; ) { 
			yield return new WaitForEndOfFrame(); 
			t = Mathf.Clamp01(t - Time.deltaTime / 0.25f);
			DrawQuad(fcolor, t); 
		}
		infade = false;
	}

	/// <summary>
	/// Draws a quad covering the screen in normalized orthographic coordinates, tinted with the
	/// given alpha; called after WaitForEndOfFrame so it lies over the rendered frame.
	/// </summary>
	void DrawQuad(Color aColor, float aAlpha) {
		aColor.a = aAlpha; 
		material.SetPass(0); 

		GL.PushMatrix();
		GL.LoadOrtho(); 

		GL.Begin(GL.QUADS); 
		GL.Color(aColor); 
		GL.Vertex3(0f, 0f, -1f); 
		GL.Vertex3(0f, 1f, -1f); 
		GL.Vertex3(1f, 1f, -1f); 
		GL.Vertex3(1f, 0f, -1f); 
		GL.End();

		GL.PopMatrix(); 
	}
}
