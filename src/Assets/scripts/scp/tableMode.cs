/*
 * Data source for diffscp in mode view: one 400 unit row per difficulty of the current mode, each
 * built from a recycled or new cell set to its index.
 */
using UnityEngine;
using UnityEngine.UI;

public class tableMode : MonoBehaviour, tableData
{
    public GameObject pfcell;

    int tableData.numberOfCells {
        get {
            return playdata.getDiffs(playdata.getMode());
        }
    }

    float tableData.cellSize {
        get {
            return 400;
        }
    }

    public int numberOfCellsPerLine {
        get {
            return 1;
        }
    }

    public GameObject cellForIndex(diffscp table, int idx) {
        GameObject go = table.dequeueCell();
        if(go == null) {
            go = Instantiate(pfcell, table.scroll.content.transform, false);
        }
        go.GetComponent<modecell>().setIdx(idx);
        return go;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
