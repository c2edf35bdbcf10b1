/*
 * Persists gamedata as Unity JsonUtility text in a single file under
 * Application.persistentDataPath. The board holds rows * columns ints with 0 for empty, and the
 * six candidate fields default to 99. save and erase log and swallow exceptions, and read falls
 * back to a fresh gamedata with a zeroed board when reading or parsing throws or yields null.
 */
using UnityEngine;
using System.IO;

[System.Serializable]
public class gamedata
{
    public int score;

    public int[] board;
    public bool cleansed;

    public int fshape = 99, fcolor = 99, sshape = 99, scolor = 99, tshape = 99, tcolor = 99;
}

/// <summary>
/// write gamedata to save file
/// </summary>
public class gameSave
{
    static string getSaveFile()
    {
        string directory = Application.persistentDataPath;
        // Adds a slash only when the path lacks one.
        if (!directory.EndsWith("/")) directory += "/";
        directory += "trigono.txt";

        return directory;
    }

    public static void save(gamedata data)
    {
        try
        {
            File.WriteAllText(getSaveFile(), JsonUtility.ToJson(data));
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }
    }

    public static gamedata read()
    {
        try
        {
            var res = JsonUtility.FromJson<gamedata>(File.ReadAllText(getSaveFile()));
            if (res != null)
                return res;
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }

        var dt = new gamedata();   // empty data
        dt.board = new int[gamedef.rows * gamedef.columns];
        return dt;
    }

    public static bool isSaveExist()
    {
        return File.Exists(getSaveFile());
    }

    public static void erase()  // delete exsited save
    {
        try
        {
            File.Delete(getSaveFile());
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }
    }
}
