using System;
using System.IO;
using UnityEngine;

// Each test: a fresh player (own data folder, nothing kept from another test), the game started by the host.
public abstract class play : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "brainzzz-" + Guid.NewGuid().ToString("N"));

    protected play()
    {
        Engine.reset();
        Social.reset();
        Application.persistentDataPath = folder;
        UnityEngine.Random.InitState(7);
        host.boot();
    }

    // as the menus would: the mode chosen, then the scene loaded and its fade done
    protected void open(string scene, int mode = 3, int diff = 0, int game = 0)
    {
        playdata.setMode(mode);
        playdata.sdiff = diff;
        playdata.sgame = game;
        diffscp.isdiff = scene == "level" && diff >= 0;
        Appd.nextScene(scene);
        host.frames(40);
    }

    protected static T find<T>() where T : Component
    {
        T found = null;
        foreach (var go in Engine.objects()) if (go.GetComponent<T>() != null) found = go.GetComponent<T>();
        return found;
    }

    // the host's commands; what the screen shows after them
    protected static string run(params string[] lines)
    {
        string shown = "";
        foreach (var line in lines) shown = host.run(line);
        return shown + host.show(true);
    }

    public void Dispose()
    {
        Engine.reset();
        Directory.Delete(folder, true);
    }
}
