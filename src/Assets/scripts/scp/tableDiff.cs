/*
 * Data source for diffscp in difficulty mode: rows of three level cells, each 400 units high,
 * counted from the total of the current mode and difficulty.
 */
using UnityEngine;

public class tableDiff : MonoBehaviour, tableData
{
    public GameObject pfcell;

    int tableData.numberOfCells {
        get {
            int total = playdata.getTotal(playdata.getMode(), playdata.sdiff);
            // Row counts round up: a total of 10 gives 3 full rows plus 1 partial row, 4 in all.
            return (total % numberOfCellsPerLine == 0 ? 0 : 1) + (total / numberOfCellsPerLine);
        }
    }

    float tableData.cellSize {
        get {
            return 400;
        }
    }

    public int numberOfCellsPerLine {
        get {
            return 3;
        }
    }

    public GameObject cellForIndex(diffscp table, int idx) {
        // Reuses a recycled cell when diffscp has one and otherwise instantiates under the scroll
        // content; setIdx receives the row index.
        GameObject go = table.dequeueCell();
        if(go == null) {
            go = Instantiate(pfcell, table.scroll.content.transform, false);
        }
        go.GetComponent<diffcell>().setIdx(idx);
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
