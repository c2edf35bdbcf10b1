using UnityEngine;

/// <summary>
/// Static progress store kept in PlayerPrefs under a shared key prefix. Modes 0 to 3 map to
/// GameMode, and each of the five difficulties has a score equal to its number of cleared levels.
/// The selected mode, difficulty and level live in static fields that the menu cells set before
/// scene changes. Wins raise the stored score and report totals to Google Play Games leaderboards
/// through Appd. Block mode keeps a best score instead of level progress. Hints, the rating flag
/// and a play counter are also stored here.
/// </summary>
public struct playdata
{
	static readonly string keyprefix = "pzdomdat.";
	enum GameMode {
		Fill, OneLine, NumberLink, Block
	}
	static int smode;
	public static int sdiff, sgame;

	public static void testMode(){
		// A missing key reads as 0, which selects Fill.
		smode = PlayerPrefs.GetInt(keyprefix+"getMode");
	}

	public static int getMode(){
		return smode;
	}

	public static void setMode(int mode){
		// Writes and saves only when the mode actually changes.
		if(smode != mode){
			smode = mode;
			PlayerPrefs.SetInt(keyprefix+"getMode",mode);
			PlayerPrefs.Save();
		}
	}

	public static string getTitle(int mode){
		string key="";
		switch((GameMode)mode) {
		case GameMode.NumberLink:
			key = "Connect";
			break;
		case GameMode.Block:
			key = "1010!";
			break;
		case GameMode.Fill:
			key = "Fill";
			break;
		case GameMode.OneLine:
			key = "One Line";
			break;
		}
		return Locale.getTranslation(key);
	}

	public static bool isScoreGame(int mode){
		return mode == (int)GameMode.Block;
	}

	public static string getScoreString(int mode){
		// Block shows its comma-formatted best score; other modes show cleared/total across all
		// difficulties.
		return isScoreGame (mode)?getBestScore(mode).commaSeperatedString():getTotalScore(mode).ToString ()+"/"+getTotalGame(mode).ToString ();
	}
	public static int getBestScore(int mode){
		return PlayerPrefs.GetInt(keyprefix+"getBestScore"+mode.ToString());
	}
	public static void blockwin(int score){
		// Only a new best is saved and reported.
		if(score > getBestScore((int)GameMode.Block)) {
			PlayerPrefs.SetInt(keyprefix+"getBestScore"+(int)GameMode.Block,score);
			PlayerPrefs.Save();   
			Appd.reportScore(macros.gcid_block,score);
		}   
	}
	public static int getTotalScore(int mode){
		int rt = 0;
		for(int i=0;i<getDiffs(mode);i++){
			rt += getScore(mode,i);
		}
		return rt;
	}
	public static int getTotalGame(int mode){
		int rt = 0;
		for(int i=0;i<getDiffs(mode);i++){
			rt += getTotal(mode,i);
		}
		return rt;
	}
	public static int getDiffs(int mode){
		return 5;
	}

	public static string getDiffTitle(int mode,int diff){
		return Locale.getTranslation("d"+diff);
	}
	public static int getScore(int mode,int diff){
		// Key is prefix, "getScore", mode and difficulty joined, so mode 1, difficulty 2 reads
		// "pzdomdat.getScore12".
		return PlayerPrefs.GetInt(keyprefix+"getScore"+mode+diff);
	}
	public static bool gamewin(){
		// Progress advances only when the played level is at or past the stored count: with score
		// 4, clearing level 4 stores 5 and returns true, while replaying level 2 returns false.
		if(sgame >= getScore(getMode(),sdiff)) {
			PlayerPrefs.SetInt(keyprefix+"getScore"+smode+sdiff, sgame+1);
			PlayerPrefs.Save();
			string bk;
			switch ((GameMode)smode) {
			case GameMode.Fill: bk = macros.gcid_fill; break;
			case GameMode.NumberLink: bk = macros.gcid_nlink; break;
			// Any mode other than Fill and NumberLink reports to the oneline leaderboard.
			default: bk = macros.gcid_oneline; break;
			}
			Appd.reportScore(bk,getTotalScore(smode));
			return true;
		}   
		return false;
	}
	public static int getTotal(int mode,int diff){
		// Fill has 500 levels in difficulties 0 to 3 and 50 in difficulty 4; NumberLink has 250 in
		// difficulty 0 and 400 elsewhere; other modes have 240.
		switch((GameMode)mode) {
		case GameMode.Fill:
			return diff < 4?500:50;
		case GameMode.NumberLink:
			return diff == 0?250:400;
		default:
			return 240;
		}
	}

	public static int getAllScore(){
		int rt = 0;
		// Sums progress over modes 0 to 3, skipping Block.
		for(int i=0;i<=(int)GameMode.Block;i++){
			if(!isScoreGame(i)) {
				rt += getTotalScore(i);
			}
		}
		return rt;
	}

	public static int getHints(){
		// New players start with 10 hints.
		return PlayerPrefs.GetInt(keyprefix+"getHints",10);
	}

	public static void addHints(int mod){
		int hints = getHints();
		hints = hints + mod;
		PlayerPrefs.SetInt(keyprefix+"getHints",hints);
		PlayerPrefs.Save ();
	}

	public static bool ispraised(){
		return PlayerPrefs.GetString (keyprefix+"ispraised").Length > 0;
	}

	public static void setpraised(){
		// No Save here; the Save inside addHints writes this flag as well.
		PlayerPrefs.SetString (keyprefix+"ispraised","true");
		addHints (50);   
	}

	public static int onNewGame(){
		// Returns the count before incrementing, so the first call returns 0.
		int newgame = PlayerPrefs.GetInt(keyprefix+"onNewGame");
		PlayerPrefs.SetInt(keyprefix+"onNewGame", newgame+1);
		PlayerPrefs.Save();
		return newgame;
	}
}
