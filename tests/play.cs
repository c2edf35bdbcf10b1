using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

// Each test: a fresh player (own data folder, nothing kept from another test), the game started by the host.
public abstract class play : IDisposable
{
    /// <summary>
    /// This test's own data folder, removed in Dispose.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "brainzzz-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// The real console, put back in Dispose.
    /// </summary>
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter printed = new StringWriter();

    protected play()
    {
        // Clears whatever a previous test left in the engine.
        Engine.reset();
        Social.reset();
        // Set before boot, so everything saved goes to this test's folder.
        Application.persistentDataPath = folder;
        // A fixed seed, so random shapes come out the same on each run.
        UnityEngine.Random.InitState(7);
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;   // English, whatever the machine's language
        // Set before boot, so what the boot prints is captured too.
        Console.SetOut(printed);
        host.boot();
    }

    // as the menus would: the mode chosen, then the scene loaded and its fade done (diff -1: the difficulty list)
    protected void open(string scene, int mode = 3, int diff = 0, int game = 0)
    {
        playdata.setMode(mode);
        // Diff -1 keeps sdiff at 0 and only clears isdiff.
        playdata.sdiff = System.Math.Max(diff, 0);
        playdata.sgame = game;
        diffscp.isdiff = diff >= 0;
        Appd.nextScene(scene);
        // 40 frames for the scene to load and fade in.
        host.frames(40);
    }

    protected static T find<T>() where T : Component
    {
        T found = null;
        // The last match in engine order wins.
        foreach (var go in Engine.objects()) if (go.GetComponent<T>() != null) found = go.GetComponent<T>();
        return found;
    }

    // the screen positions of the visible objects of that name, in drawing order
    protected static List<Vector3> where(string name)
    {
        var list = new List<Vector3>();
        foreach (var go in Engine.objects()) if (go.name == name) list.Add(host.center(go));
        return list;
    }

    // the host's commands; what the screen shows after them
    protected static string run(params string[] lines)
    {
        string shown = "";
        foreach (var line in lines) shown += host.run(line);
        return shown + host.show(true);
    }

    // a finger pressed on the first point, moved through the others, lifted on the last
    protected static void trace(IList<Vector3> points)
    {
        host.run("down " + points[0].x + " " + points[0].y);
        // The first drag is on the press point itself.
        foreach (var p in points) host.run("drag " + p.x + " " + p.y);
        host.run("up " + points[points.Count - 1].x + " " + points[points.Count - 1].y);
    }

    // one pointer event straight at a point, without the points between
    protected static void jump(Vector3 at)
    {
        Input.mousePosition = at;
        // onMove reads Input.mousePosition, set just before.
        find<levelgame>().onMove();
    }

    protected static string level(string file, int index)
        => utString.decode(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", file + ".txt"))[index]);

    // a script's private state, where the screen does not tell it
    protected static object field(object owner, string name)
    {
        // The owner may be a Type, for static fields; base types are searched for inherited
        // private ones.
        for (var t = owner as Type ?? owner.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            if (f != null) return f.GetValue(owner is Type ? null : owner);
        }
        throw new MissingFieldException(name);
    }

    protected static int count(object owner, string name) => ((ICollection)field(owner, name)).Count;

    public void Dispose()
    {
        Engine.reset();
        Console.SetOut(console);
        // After the reset, the folder is removed with everything saved in it.
        Directory.Delete(folder, true);
    }
}
