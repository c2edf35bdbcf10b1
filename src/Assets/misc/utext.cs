/*
 * Provides List extensions for swapping and shuffling with Unity's random source, a row and column
 * point struct with a sentinel value, and fixed 8x8 board geometry that maps cells to local
 * positions.
 */
using System.Collections.Generic;
using UnityEngine;

public static class utList
{
    public static void Swap<T>(this List<T> list, int i, int j)
    {
        if (i == j)
            return;
        var temp = list[i];
        list[i] = list[j];
        list[j] = temp;
    }
    /// <summary>
    /// Fisher–Yates shuffle: Random.Range with int bounds excludes the upper one, so position i
    /// swaps with a random index from i to the end, itself included, which keeps every order
    /// equally likely.
    /// </summary>
    public static void Shuffle<T>(this List<T> list)
    {
        for (int i = 0; i < list.Count - 1; i++)
            list.Swap(i, UnityEngine.Random.Range(i, list.Count));
    }
}
public struct intPoint
{
    /// <summary>
    /// Sentinel point (99,99), which lies outside the 8x8 board, so gamedef.isValid rejects it.
    /// </summary>
    public static intPoint nopt = new intPoint(99,99);
    public int row;
    public int column;
    public intPoint(int rr, int cc){
        row = rr;
        column = cc;
    }
    public bool isEqual(intPoint rhs){
        return row==rhs.row && column==rhs.column;
    }

}
public struct gamedef{
    const int baseDimension = 8;
    public const int rows = 8;
    public const int columns = 8;
    public const float midrow = 3.5f;
    public const float midcol = 3.5f;
    public const float gridWidth = 118;
    public const float gridHeight = 118;
    public static bool isValid(intPoint pt){
        return isValid(pt.row,pt.column);
    }
    public static bool isValid(int row, int column){
        return row>=0 && row<rows && column>=0 && column<columns;
    }
    /// <summary>
    /// Centres the board on 3.5 and raises it by 60; cell (0,0) maps to (-413, -353).
    /// </summary>
    public static Vector3 grid2pos(int row, int column){
        return new Vector3((column - midcol) * gridWidth, (row - midrow) * gridHeight + 60);
    }
    public static Vector3 grid2pos(intPoint pt){
        return grid2pos(pt.row,pt.column);
    }
    public static Vector3 modifiedpos(intPoint pt){
        return grid2pos(pt);
    }
    
}
