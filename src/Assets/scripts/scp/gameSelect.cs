/*
 * Mode select screen built as a horizontal carousel of icons, with the centre icon as the chosen
 * mode. Comparing touch begin and end positions separates a swipe, which slides the carousel one
 * step, from a tap on the play bar or on an icon. slide changes mymode at once, wraps far icons to
 * the other end and moves every icon by one spacing. It locks input through animating until the
 * move ends and reload refreshes the title and score. playAct saves the mode and opens the
 * matching scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class gameSelect : MonoBehaviour
{
    public GameObject pfalert;
    public Text title;
    public Text score;
    public Text play;
    public GameObject[] icons;
    public RectTransform bar;
    private int mymode;

    private Vector3 posbeg;

    public void onTouchBegin() {
        posbeg = Input.mousePosition;
    }

    public void onTouchEnd() {
        Vector3 posend = Input.mousePosition;
        Vector3 edst = transform.InverseTransformPoint(posend);
        Vector3 bdst = transform.InverseTransformPoint(posbeg);
        Vector3 difper = edst - bdst;
        // Only a horizontal move of more than 110 local units is a swipe. A finger moving right
        // goes back one mode and left goes forward; other moves fall through to the tap checks.
        if(difper.sqrMagnitude > 110) {
            if(difper.x > 110) {
                slide(false);
                return;
            } else if(difper.x < -110) {
                slide(true);
                return;
            }
        }
        // A tap counts only when both the start and end points lie inside the same rectangle.
        if(RectTransformUtility.RectangleContainsScreenPoint(bar, posbeg) && RectTransformUtility.RectangleContainsScreenPoint(bar, posend)) {
            playAct();
            return;
        }
        
        for(int i = 0; i < tmodes; ++i) {
            RectTransform rt = icons[i].transform as RectTransform;
            if(RectTransformUtility.RectangleContainsScreenPoint(rt, posbeg) && RectTransformUtility.RectangleContainsScreenPoint(rt, posend)) {
                modeAct(i);
                return;
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        playdata.testMode();
        mymode = playdata.getMode();
        reload();
        actionManager.run(play.gameObject, skRepeatForever.getScaling(play.transform));
        tmodes = icons.Length;
        for(int i = 0; i < tmodes; ++i) {
            // Puts the current mode at x 0, the next at +udist and the previous at -udist. Example
            // with 3 icons and mymode 0: icon 0 gets id 1 and x 0, icon 1 gets id 2 and x 750, and
            // icon 2 gets id 0 and x -750.
            int id = (i - mymode + tmodes + 1) % tmodes;
            icons[i].transform.localPosition = new Vector3(id * udist - udist, 136);
        }
        utEvent.attachEvent(macros.gevent_langset, delegate(){
            play.GetComponent<Locale>().loadText();
            title.GetComponent<Locale>().loadText();
            reload();
        });
    }

    private void reload() {
        title.text = playdata.getTitle(mymode);
        score.font = Locale.getCustomFont();
        score.text = (playdata.isScoreGame(mymode) ? Locale.getTranslation("Best") + " " : "") + playdata.getScoreString(mymode);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private const float udist = 750;
    private const float utime = 0.25f;
    /// <summary>
    /// Set in Start from icons.Length; onTouchEnd and slide both depend on it.
    /// </summary>
    private int tmodes;
    private bool animating;
    private void slide(bool toleft) {
        if(!animating) {
            float delta = toleft ? -udist : udist;
            if(toleft) {
                mymode = (mymode + 1) % tmodes; 
            } else {
                mymode = (mymode - 1 + tmodes) % tmodes;
            }
            foreach(GameObject go in icons) {
                if(toleft) {
                    // Before a left move, an icon more than one and a half steps left jumps tmodes
                    // steps right so it re-enters from the other side. Example with 3 icons: one
                    // at -1500 jumps to 750, then slides to 0.
                    if(go.transform.localPosition.x < -udist * 1.5) {
                        go.transform.localPosition += new Vector3(udist * tmodes, 0);
                    }
                } else {
                    if(go.transform.localPosition.x > udist * 1.5) {
                        go.transform.localPosition += new Vector3(-udist * tmodes, 0);
                    }
                }
                actionManager.run(go, skMove.by(utime, new Vector3(delta, 0)));
            }
            animating = true;
            // The lock clears only after the move time, and reload then shows the new mode's title
            // and score.
            actionManager.run(gameObject, skSequence.create(skDelay.wait(utime), skCallfunc.create(delegate(){
                animating = false;
                reload();
            })));
        }
    }

    public void slideAct(bool toleft) {
        if(!animating) {
            Audio.playButtonSound();
            slide(toleft);
        }
    }

    public void modeAct(int mode) {
        if(animating) {
            return;
        }
        if(mode == mymode) {
            playAct();
            return;
        }
        Audio.playButtonSound();
        // An icon right of centre makes the carousel step forward, otherwise back; a tap moves
        // only one step either way.
        if(icons[mode].transform.localPosition.x > udist / 2) {
            slide(true);
        } else {
            slide(false);
        }
    }



    public void playAct() {
        if(animating) {
            return;
        }
        playdata.setMode(mymode);
        Audio.playButtonSound();
        // Score games open their own scene; the others clear diffscp.isdiff before the level scene
        // loads.
        if(playdata.isScoreGame(mymode)) {
            Appd.nextScene("game2");
        } else {
            diffscp.isdiff = false;
            Appd.nextScene("level");
        }
    }

    public void gcAct() {
        // The alert appears only when Appd.showLeaderboard reports failure.
        if(!Appd.showLeaderboard()) {
            Audio.playButtonSound();
            GameObject go = Instantiate(pfalert, transform, false);
            go.GetComponent<alertscp>().setAlert(macros.err_gc);
        }
    }
}
