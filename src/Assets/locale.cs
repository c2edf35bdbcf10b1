/*
 * Localization helper supporting three language indexes, 0 to 2, each with its own font. The
 * language comes from the saved preference, otherwise from the system language. Translations are
 * parsed from a Resources text file the first time each language is used and cached. As a
 * component, it also sets the font and translated text of the Text on its own object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Locale : MonoBehaviour {
	public string text;
	public static Font enfont;
	static Font cnfont,kofont;

	/// <summary>
	/// Four file names, but the language index never exceeds 2.
	/// </summary>
	static string[] files = new string[]{"lang0","lang1","lang2","lang3"};
	private static Dictionary<string,string>[] translator = new Dictionary<string,string>[4];
	static int mlang;

	void Start () {
		loadText ();
	}

	public void loadText(){
		Text txt = GetComponent<Text> ();
		if(txt){
			txt.font = getCustomFont();
			// An empty key leaves the Text's existing string in place.
			if(text != null && text.Length > 0) txt.text = getTranslation(text);
		}
	}

	public static Font getCustomFont(){
		switch (getLang ()) {
		case 1:
			if(cnfont == null){
				cnfont = Resources.Load("tw",typeof(Font)) as Font;
			}
			return cnfont;
		case 2:
			if(kofont == null){
				kofont = Resources.Load("ko",typeof(Font)) as Font;
			}
			return kofont;
		default:
			return enfont;
		}
	}

	public static int getLang(){
		return mlang;
	}
	public static void setLang(int lang){
		// Stores the raw value but keeps it reduced modulo 3; setLang(4) uses language 1, and
		// testLang reduces the saved 4 the same way.
		mlang = Mathf.Abs (lang) % 3;
		PlayerPrefs.SetInt ("pduserlang", lang);
		PlayerPrefs.Save ();
	}
	public static void testLang(){
		if(PlayerPrefs.HasKey("pduserlang")){
			mlang = Mathf.Abs (PlayerPrefs.GetInt ("pduserlang")) % 3;
			return;
		}
		SystemLanguage language = Application.systemLanguage;
		switch(language) {
		case SystemLanguage.Korean:
			mlang = 2; break;
		case SystemLanguage.Chinese:
		case SystemLanguage.ChineseSimplified:
		case SystemLanguage.ChineseTraditional:
			mlang = 1; break;
		default:
			mlang = 0; break;
		}
	}

	/// <summary>
	/// Each line starting with a quote is split on quotes: the line "a","b" gives parts empty, a,
	/// comma, b, empty, so part 1 is the key and part 3 the value. "##" becomes a newline, and a
	/// missing key is returned with the same replacement.
	/// </summary>
	public static string getTranslation(string key) {
		Dictionary<string,string> dic = translator [getLang()];
		if(dic == null) {
			dic = new Dictionary<string,string>();
			TextAsset tas = Resources.Load (getLangFile(), typeof(TextAsset)) as TextAsset;
			string[] ss = tas.text.Split ('\n');
			for(int i=0;i < ss.Length;i++) {
				string entry = ss[i];
				if (entry.Length > 0 && entry[0] == '"') {
					string[] sub = entry.Split ('"');
					if(sub.Length >= 4) {
						dic[sub[1]] = sub[3].Replace("##","\n");
					}
				}
			}
			translator[getLang()] = dic;
		}
		if(dic.ContainsKey(key)) return dic[key];        
		return key.Replace("##","\n");
	}
	static string getLangFile(){
		return files[getLang()];
	}
}
