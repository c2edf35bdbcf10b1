using UnityEngine;

// what diffscp asks of the table it shows: rows, their height and the cell of each row
public interface tableData
{
    int numberOfCells { get; }

    float cellSize { get; }

    GameObject cellForIndex(diffscp table, int idx);
}
