/*
 * Shows a scrolling list of level or difficulty cells and keeps only the visible rows alive. Start
 * picks the data source from the static isdiff flag and sizes the scroll content from that source.
 * In difficulty mode it also scrolls to the player's score. checkContent runs at start, on every
 * scroll and after a language change. It recycles rows that left the view and asks the source for
 * newly visible rows, whose cellForIndex takes recycled objects back through dequeueCell before
 * instantiating.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class diffscp : MonoBehaviour
{
    public Text title;

    /// <summary>
    /// Static so the previous scene can set it before this one loads; it chooses the difficulty
    /// table over the mode table.
    /// </summary>
    public static bool isdiff = false;

    public ScrollRect scroll;

    public tableDiff tdiff;

    public tableMode tmode;

    private tableData tdata;

    /// <summary>
    /// Maps a row index to its live cell; only rows inside the last computed visible range are
    /// kept.
    /// </summary>
    private Dictionary<int, GameObject> cells = new Dictionary<int, GameObject>();
    private List<GameObject> reusables = new List<GameObject>();

    private float border = 0;
    public float Border { get => border; }

    // Start is called before the first frame update
    void Start()
    {
        if(isdiff) {
            title.text = playdata.getDiffTitle(playdata.getMode(), playdata.sdiff);
            tdata = tdiff;
            border = 0;
        } else {
            tdata = tmode;
        }
        // Recycles every row and rebuilds, so each cell goes through setIdx again under the new
        // language.
        utEvent.attachEvent(macros.gevent_langset, delegate(){
            if(isdiff) {
                title.GetComponent<Locale>().loadText();
                title.text = playdata.getDiffTitle(playdata.getMode(), playdata.sdiff);
            }
            foreach(KeyValuePair<int, GameObject> kp in cells) {
                kp.Value.SetActive(false);
                reusables.Add(kp.Value);
            }
            cells.Clear();
            checkContent();
        });
        scroll.content.sizeDelta = new Vector2(0, tdata.numberOfCells * tdata.cellSize + Border * 2);
        if(isdiff) {
            // Centres the viewport on the row holding the current score, three entries per row as
            // tableDiff lays them out, then clamps so the view never starts past either end.
            float pos = (playdata.getScore(playdata.getMode(), playdata.sdiff) / 3 + 0.5f) * tdata.cellSize - scroll.GetComponent<RectTransform>().rect.height / 2;
            float maxpos = tdata.cellSize * tdata.numberOfCells - scroll.GetComponent<RectTransform>().rect.height;
            if(pos > maxpos) {
                pos = maxpos;
            }
            if(pos < 0) {
                pos = 0;
            }
            scroll.content.localPosition = new Vector3(0, pos);
        }
        checkContent();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void backAct() {
        Audio.playButtonSound();
        if(isdiff) {
            isdiff = false;
            Appd.nextScene("level");
        } else {
            Appd.nextScene("start");
        }
    }

    public void onScroll() {
        checkContent();
    }

    private void checkContent() {
        // Content y grows as the list scrolls down. Example with cellSize 400 and a 1200 high
        // viewport: y 900 gives rows 2 through 5, and row 5 may lie just below the bottom edge.
        float pos = scroll.content.localPosition.y - Border;
        int beginLinePos = (int)(pos / tdata.cellSize);
        beginLinePos = beginLinePos < 0 ? 0 : beginLinePos;
        int endLinePos = (int)((pos + scroll.GetComponent<RectTransform>().rect.height) / tdata.cellSize);
        endLinePos = endLinePos < 0 ? 0 : endLinePos;
        List<int> rm = new List<int>();
        foreach(KeyValuePair<int, GameObject> kp in cells) {
            // Keys are collected first and removed afterwards, because a Dictionary cannot change
            // while it is enumerated.
            if(kp.Key < beginLinePos || kp.Key > endLinePos) {
                rm.Add(kp.Key);
            }
        }
        foreach(int idx in rm) {
            GameObject go = cells[idx];
            go.SetActive(false);
            reusables.Add(go);
            cells.Remove(idx);
        }
        // Rows at or past numberOfCells are skipped, so an endLinePos beyond the data is harmless.
        for(int i = beginLinePos; i <= endLinePos && i < tdata.numberOfCells; ++i) {
            if(!cells.ContainsKey(i)) {
                GameObject go = tdata.cellForIndex(this, i);
                // Places the cell's centre half a row below its row's top edge, with rows growing
                // downward.
                go.transform.localPosition = new Vector3(0, -tdata.cellSize * (i + 0.5f) - Border);
                cells[i] = go;
            }
        }
    }

    /// <summary>
    /// Returns a recycled cell after reactivating it, or null when none wait so the caller
    /// instantiates one.
    /// </summary>
    public GameObject dequeueCell() {
        if(reusables.Count > 0) {
            GameObject go = reusables[0];
            go.SetActive(true);
            reusables.RemoveAt(0);
            return go;
        }
        return null;
    }
}
