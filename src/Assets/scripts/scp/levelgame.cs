/*
 * Screen for one puzzle level. Start chooses the game component by mode (1 line, 2 link, anything
 * else fill), starts the level and wires events for the hint count, the next level, the level end
 * and the video reward. Button actions run only while game.allowAction is true. Touches reach the
 * game only after its onTouch accepts them, and Update cancels a touch that vanishes without an
 * end event.
 */
using UnityEngine;
using UnityEngine.UI;

public class levelgame : MonoBehaviour
{
    public Text title;
    public Text hints;
    public GameObject pfalert;

    public GameObject win1;
    public GameObject pfwatch;
    public GameObject pffree;

    public GameObject gnode;
    private gameNode game;
    /// <summary>
    /// True when the watch popup was opened as the gift offer, so its reward gives 10 hints instead
    /// of 5.
    /// </summary>
    private bool doubled;

    private bool inTouch;


    public void backAct() {
        if(!game.allowAction) {
            return;
        }
        Audio.playButtonSound();
        Appd.nextScene("level");
    }

    public void undoAct() {
        if(!game.allowAction) {
            return;
        }
        Audio.playSound("undo");
        game.stepback();
    }

    public void redoAct() {
        if(!game.allowAction) {
            return;
        }
        Audio.playSound("restart");
        game.replay();
    }

    public void hintAct() {
        if(!game.allowAction) {
            return;
        }
        int cost = game.tipcost();
        if(playdata.getHints() >= cost) {
            // Hints are charged only when showtip actually shows a tip and the cost is positive.
            if(game.showtip()) {
                Audio.playSound("hints");
                if(cost > 0) {
                    playdata.addHints(-cost);
                    utEvent.dispatchEvent(macros.gevent_hints);
                }
            }
        } else {
            Audio.playButtonSound();
            doubled = false;
            GameObject go = Instantiate(pfwatch, transform, false);
            go.GetComponent<watchscp>().setHint();
        }
    }

    public void watchAct() {
        if(!game.allowAction) {
            return;
        }
        // Replaces any earlier gevent_adreward listener, so the next reward adds 5 hints.
        utEvent.attachEvent(macros.gevent_adreward, delegate() {
            playdata.addHints(5);
            utEvent.dispatchEvent(macros.gevent_hints);
        });
        if(! Ads.showVideo()) {
            Audio.playButtonSound();
            GameObject go = Instantiate(pfalert, transform, false);
            go.GetComponent<alertscp>().setAlert("Network error");
        }
    }

    private void setHints() {
        hints.text = Locale.getTranslation("Hints (%d)").Replace("%d", playdata.getHints().ToString());
    }

    // Start is called before the first frame update
    void Start()
    {
        switch(playdata.getMode()) {
            case 1:
            game = gnode.GetComponent<lineGame>();
            break;
            case 2:
            game = gnode.GetComponent<linkGame>();
            break;
            default:
            game = gnode.GetComponent<fillGame>();
            break;
        }
        newgame();
        setHints();
        utEvent.attachEvent(macros.gevent_hints, setHints);
        utEvent.attachEvent(macros.gevent_nextgame, newgame);
        utEvent.attachEvent(macros.bevent_gover, delegate(){
            // gamewin's result decides whether the gift check runs; the win overlay appears either
            // way.
            bool sucend = playdata.gamewin();
            Instantiate(win1, transform, false);
            GetComponent<shadow>().shad.transform.SetAsLastSibling();
            if(!sucend) {
                return;
            }
            int sport = playdata.getAllScore();
            int sgap = 10;
            // Subtracts gaps of 10, 15, 20 and so on, and the gift appears only when the total
            // lands exactly on a boundary: 10, 25, 45, 70. Example: 25 leaves 15 after the first
            // step, which equals the next gap of 15.
            while(sport > sgap) {
                sport -= sgap;
                sgap += 5;
            }
            if(sport == sgap) {
                doubled = true;
                GameObject gopw = Instantiate(pfwatch, transform, false);
                gopw.GetComponent<watchscp>().setGift();
            }
        });
        utEvent.attachEvent(macros.watch_ok, delegate(){
            playdata.addHints(doubled ? 10 : 5);
            utEvent.dispatchEvent(macros.gevent_hints);
        });
    }

    private void newgame() {
        game.newgame();
        // sgame counts from zero, so the title shows it plus one.
        title.text = playdata.getDiffTitle(playdata.getMode(), playdata.sdiff) + " - " + (playdata.sgame + 1);
        // Because && short-circuits, onNewGame runs only when the total score is at least 30. The
        // popup then needs a result of 1, 21, 41 and so on modulo 20, and no earlier praise.
        if(playdata.getAllScore() >= 30 && playdata.onNewGame() % 20 == 1 && !playdata.ispraised()) {
            Instantiate(pffree, transform, false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Ends a drag whose touch disappeared without an end event.
        if(inTouch && Input.touchCount <= 0) {
            onCancel();
        }
    }

    public void onTouch() {
        // inTouch stays false when the game rejects the touch, so the move and end events that
        // follow are ignored.
        inTouch = false;
        if(game.onTouch()) {
            inTouch = true;
        }
    }

    public void onMove() {
        if(inTouch) {
            game.onDrag();
        }
    }

    public void onEnd() {
        if(inTouch) {
            game.onEnd();
        }
        inTouch = false;
    }

    public void onCancel() {
        if(inTouch) {
            game.onCancel();
        } 
        inTouch = false;
    }
}
