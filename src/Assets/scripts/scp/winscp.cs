/*
 * Win popup for both game kinds. Start pauses the music and plays the win sound. For score games
 * it shows a full-screen ad and stops there. For levels it titles the finished level and either
 * offers the next number or, on the last level, hides next and the score and marks the popup
 * finished. Update handles peeking and, when an emitter is set, bursts of fading dots every 3.5
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class winscp : MonoBehaviour
{
    public Text score;
    public Text title;
    public Text next;
    private bool finished;
    public GameObject pfwatch;
    public GameObject pfdot;
    /// <summary>
    /// Static, so it counts wins across popups. The ad is tried from the sixth win on, and the
    /// count resets only when an ad shows.
    /// </summary>
    private static int adcount;
    /// <summary>
    /// Starts at 3.3 so the first burst comes about 0.2 seconds after the popup opens.
    /// </summary>
    private float emtimer = 3.3f;
    public Transform emitter;

    public void setScore(int score) {
        this.score.text = utString.commaSeperatedString(score);
        playdata.blockwin(score);
    }

    public void homeAct() {
        Audio.pauseMusic(false);
        Audio.playButtonSound();
        Appd.nextScene("start");
    }

    public void nextgame() {
        if(finished) {
            Audio.pauseMusic(false);
            Audio.playButtonSound();
            Appd.nextScene("level");
            return;
        }
        // Moves to the next level of the difficulty before gevent_nextgame restarts the game
        // screen.
        ++playdata.sgame;
        Audio.pauseMusic(false);
        Audio.playButtonSound();
        utEvent.dispatchEvent(macros.gevent_nextgame);
        Destroy(gameObject);
    }

    public void nextAct() {
        Audio.pauseMusic(false);
        Audio.playButtonSound();
        // Unlike nextgame, this leaves sgame unchanged, so the same level starts again.
        utEvent.dispatchEvent(macros.gevent_nextgame);
        Destroy(gameObject);
    }

    public void shareAct() {
        Appd.tryShare();
    }

    public void eyeAct(bool touch) {
        if(touch) {
            // Moves the popup off screen while held so the board behind it can be seen.
            transform.localPosition = new Vector3(9999, 9999);
        } else {
            transform.localPosition = Vector3.zero;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        Audio.pauseMusic(true);
        Audio.playSound("win");
        if(playdata.isScoreGame(playdata.getMode())) {
            Ads.showFSA();
            return;
        }
        // mysg is the one-based number of the finished level; reaching the total means this was
        // the last level.
        int mysg = playdata.sgame + 1;
        int mysd = playdata.sdiff;
        title.text = playdata.getDiffTitle(playdata.getMode(), playdata.sdiff) + " - " + mysg;
        if(mysg >= playdata.getTotal(playdata.getMode(), mysd)) {
            next.gameObject.SetActive(false);
            score.gameObject.SetActive(false);
            finished = true;
        } else {
            // Shows the number of the next level.
            score.text = (mysg + 1).ToString();
        }
        ++adcount;
        if(adcount >= 6 && Ads.showFSA()) {
            adcount = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.touchCount <= 0) {
            eyeAct(false);
        }
        if(emitter) {
            emtimer += Time.deltaTime;
            if(emtimer > 3.5f) {
                // Drops whole periods so one long frame gives only one burst: 7.2 becomes 0.2.
                emtimer -= 3.5f * Mathf.FloorToInt(emtimer / 3.5f);
                emit();
            }
        }
    }

    private void emit() {
        // The integer Range excludes its maximum, giving 10 to 13 dots.
        int count = Random.Range(10, 14);
        Color color = Color.white;
        for(int i = 0; i < count; i++) {
            GameObject go = Instantiate(pfdot, emitter, false);
            float angle = Random.Range(0, Mathf.PI * 2);
            // Each dot starts on a circle of radius 440 and moves outward along the same angle by
            // a further 40 to 259 units while fading over 3 seconds.
            go.transform.localPosition = randomDest(440, angle);
            go.transform.localScale = Vector3.one * Random.Range(0.25f, 0.5f);
            color.a = Random.Range(110 / 255f, 250 / 255f);
            go.GetComponent<Image>().color = color;
            actionManager.run(go, skGroup.create(
                skMove.by(1.5f, randomDest(Random.Range(40, 260), angle)).setEasing(skActionInterval.EaseType.expoEaseOut),
                skFade.to(3, color.a, 0)
            )).removeOnFinish = true;
        }
    }

    /// <summary>
    /// Sine gives x and cosine gives y, so angle 0 points straight up.
    /// </summary>
    private Vector3 randomDest(float dist, float dir) {
        return new Vector3(dist * Mathf.Sin(dir), dist * Mathf.Cos(dir));
    }
}
