/*
 * Holds shared string constants: two error texts, four games-service IDs (one each for the block,
 * fill, oneline and nlink modes), and a set of event and popup names whose values equal their
 * field names.
 */
using UnityEngine;
using UnityEngine.UI;

public class macros
{
	public static readonly string err_gc = "GCERR";
	public static readonly string err_net = "Network error";
	
	/// <summary>
	/// One identifier per game mode, kept as plain strings so they can be set here without touching
	/// the callers.
	/// </summary>
	public static readonly string gcid_block = "YOUR_GAMES_SERVICE_ID_BLOCK";
	public static readonly string gcid_fill = "YOUR_GAMES_SERVICE_ID_FILL";
	public static readonly string gcid_oneline = "YOUR_GAMES_SERVICE_ID_ONELINE";
	public static readonly string gcid_nlink = "YOUR_GAMES_SERVICE_ID_NLINK";

	/// <summary>
	/// Each name's value is the same as the field name, so a change to the value must keep any code
	/// that compares against it in line.
	/// </summary>
	public static readonly string gevent_shadon = "gevent_shadon";
	public static readonly string gevent_shadoff = "gevent_shadoff";
	public static readonly string gevent_adreward = "gevent_adreward";
	public static readonly string gevent_langset = "gevent_langset";
	public static readonly string gevent_score = "gevent_score";
	public static readonly string gevent_hints = "gevent_hints";
	public static readonly string gevent_restart = "gevent_restart";
	public static readonly string gevent_nextgame = "gevent_nextgame";
	public static readonly string bevent_nomove = "bevent_nomove";
	public static readonly string bevent_gover = "bevent_gover";
	public static readonly string watch_exit = "watch_exit";
	public static readonly string watch_ok = "watch_ok";
	public static readonly string pop_restore = "pop_restore";
}
