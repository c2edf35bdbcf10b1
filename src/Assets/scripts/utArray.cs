/// <summary>
/// bpoint pairs a row and a column with equality and a 4-neighbour test (Manhattan distance exactly
/// 1, so diagonals don't count); lineIndex holds two endpoint indices and compares them regardless
/// of order through min and max.
/// </summary>
struct bpoint
{
    public int row, column;
    public bpoint(int row, int column)
    {
        this.row = row; this.column = column;
    }

    public bool isEqual(bpoint rhs)
    {
        return row == rhs.row && column == rhs.column;
    }

    public bool isAdjacent(bpoint rhs)
    {
        return UnityEngine.Mathf.Abs(row-rhs.row) + UnityEngine.Mathf.Abs(column - rhs.column) == 1;
    }
}

/// <summary>
/// since struct of index and point conflicts.
/// </summary>
struct lineIndex
{
    public int min { get { return UnityEngine.Mathf.Min(prevpt, nextpt); } }
    public int max { get { return UnityEngine.Mathf.Max(prevpt, nextpt); } }
    public int prevpt, nextpt;
    public lineIndex(int prevpt, int nextpt)
    {
        this.prevpt = prevpt;
        this.nextpt = nextpt;
    }
    /// <summary>
    /// Orientation-free: (2, 5) equals (5, 2).
    /// </summary>
    public bool isEqual(lineIndex rhs)
    {
        return min == rhs.min && max == rhs.max;
    }
}
