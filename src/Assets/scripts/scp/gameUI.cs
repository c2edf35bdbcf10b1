/*
 * HUD and event hub of the score game. Start begins a game and registers its listeners. Game over
 * drops a banner and then raises watch_exit, while a board with no moves drops the same banner and
 * then offers a video through the watch popup. watch_exit waits for the board's prepareWin time
 * before opening the win popup with a scaled copy of the board. Because utEvent keeps one listener
 * per name, these handlers replace any earlier ones registered under the same names.
 */
using UnityEngine;
using UnityEngine.UI;

public class gameUI : MonoBehaviour
{
    public GameObject pfpause;
    public GameObject pfnomove;
    public GameObject pfwatch;
    public GameObject pfwin;
    public Text score;
    public Text best;
    public blocks game;

    public void pauseAct() {
        if(!game.allowAction) {
            return;
        }
        Audio.playButtonSound();
        Instantiate(pfpause, transform, false);
    }

    // Start is called before the first frame update
    void Start()
    {
        newgame();
        utEvent.attachEvent(macros.gevent_score, setScore);
        utEvent.attachEvent(macros.bevent_gover, delegate(){
            GameObject go = Instantiate(pfnomove, transform, false);
            // The banner starts 1360 units above its place and drops back in half a second with a
            // back-out overshoot, then holds for two seconds.
            go.transform.localPosition = new Vector3(0, 1360);
            actionManager.run(go, skSequence.create(
                skMove.by(0.5f, new Vector3(0, -1360)).setEasing(skActionInterval.EaseType.backOut),
                skDelay.wait(2),
                skCallfunc.create(delegate(){
                // Sends game over down the same path the watch popup takes when the video is
                // declined.
                utEvent.dispatchEvent(macros.watch_exit);
                })
            )).removeOnFinish = true;
        });
        utEvent.attachEvent(macros.bevent_nomove, delegate(){
            GameObject go = Instantiate(pfnomove, transform, false);
            go.transform.localPosition = new Vector3(0, 1360);
            actionManager.run(go, skSequence.create(
                skMove.by(0.5f, new Vector3(0, -1360)).setEasing(skActionInterval.EaseType.backOut),
                skDelay.wait(2),
                skCallfunc.create(delegate(){
                Instantiate(pfwatch, transform, false).GetComponent<watchscp>().setBlock();
                Audio.playSound("blockui");
                })
            )).removeOnFinish = true;
        });
        utEvent.attachEvent(macros.watch_exit, delegate(){
            // prepareWin returns how long its animation runs, and the win popup opens 0.02 seconds
            // after that.
            float time = game.prepareWin();
            actionManager.run(gameObject, skSequence.create(skDelay.wait(time + 0.02f), skCallfunc.create(delegate(){
                winscp scp = Instantiate(pfwin, transform, false).GetComponent<winscp>();
                scp.setScore(game.score);
                Transform copy = game.clone(scp.transform);
                copy.localScale = Vector3.one * 0.6f;
                copy.localPosition = new Vector3(-179, 542);
                // Moves the shadow overlay last among its siblings so it draws above the other
                // children.
                transform.GetComponent<shadow>().shad.transform.SetAsLastSibling();
            })));
        });
        // The watch popup raises watch_ok after an ad reward, which lets the board clear blocks.
        utEvent.attachEvent(macros.watch_ok, game.cleanse);
        utEvent.attachEvent(macros.gevent_nextgame, newgame);
        utEvent.attachEvent(macros.gevent_restart, delegate(){
            gameBoard.deleteSave();
            newgame();
            Ads.showFSA();
        });
    }

    private void newgame() {
        game.newgame();
        best.text = utString.commaSeperatedString(playdata.getBestScore(playdata.getMode()));
        setScore();
    }

    private void setScore() {
        score.text = utString.commaSeperatedString(game.score);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
