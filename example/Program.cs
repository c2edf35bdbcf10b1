/*
 * Runs the game's scripts from a text script: Main boots the start scene, then turns each input
 * line into one command and prints what it returns. Commands share one simulated finger. press
 * stores the EventTrigger under the point in pressed, drag sends that trigger drag events, and
 * release clears it and clicks only if the finger is still over it. Commands advance the engine
 * through frames, which also print the music and sounds played in each frame.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The host: does Unity's part for the game's scripts. Reads one command a line from standard input:
//   tap NAME | tap X Y | down X Y | drag X Y | up X Y | scroll Y | wait S | show [all] | signin on|off
// Points are screen pixels, origin bottom left (Input.mousePosition); the screen is 1242x2208.
public static class host
{
    public const float width = 1242, height = 2208;
    /// <summary>
    /// The trigger the finger went down on, shared by press, drag and release. It is null when the
    /// press landed on nothing, and the release then sends no events.
    /// </summary>
    static EventTrigger pressed;

    public static void Main()
    {
        boot();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines and lines starting with # get no echo and no frames.
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            Console.Write(run(line));
        }
        PlayerPrefs.Save();   // as Unity does when the player quits
    }

    public static void boot()
    {
        scenes.register();
        Engine.loadScene("start");
        frames(1);
    }

    // runs one command, at least one frame; returns what it shows
    public static string run(string line)
    {
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        var numbers = new float[words.Length];
        bool numeric = true;
        // numeric stays true only if every word after the command parses as an invariant-culture
        // float; numbers[0] stays zero. "tap 100 200" gives 100 and 200, while "tap ok" sets
        // numeric false.
        for (int i = 1; i < words.Length; i++) numeric &= float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i]);
        float number(int i) => numbers[i];
        switch (words.Length > 0 ? words[0] : "")
        {
            // Three numeric words tap at a point; with two words even "tap 5" is looked up as a
            // name.
            case "tap" when words.Length == 3 && numeric:
                tap(new Vector3(number(1), number(2)));
                break;
            case "tap" when words.Length == 2:
                var button = find(words[1]);
                // The button counts as covered when the raycast at its centre returns another
                // trigger or none, as under a shown shadow or popup; this returns before any frame
                // runs.
                if (button && hit(center(button.gameObject)) != button) return words[1] + " is covered\n";
                // Without such a button, any visible object of that name is tapped at its centre,
                // reaching whatever trigger hit finds there.
                if (button) tap(center(button.gameObject));
                else if (named(words[1])) tap(center(named(words[1])));
                else return "nothing named " + words[1] + " on screen\n";
                break;
            case "down" when words.Length == 3 && numeric:
                var at = new Vector3(number(1), number(2));
                press(hit(at), at);
                frames(1);
                break;
            case "drag" when words.Length == 3 && numeric:
                drag(new Vector3(number(1), number(2)));
                break;
            case "up" when words.Length == 3 && numeric:
                release(new Vector3(number(1), number(2)));
                frames(1);
                break;
            case "scroll" when words.Length == 2 && numeric:
                scroll(number(1));
                break;
            case "wait" when words.Length == 2 && numeric:
                // Seconds become frames at 60 a second, rounded, with at least one: wait 0.5 runs
                // 30 frames and wait 0 runs 1.
                frames(Math.Max(1, (int)Math.Round(number(1) * 60)));
                break;
            case "signin" when words.Length == 2 && (words[1] == "on" || words[1] == "off"):
                Social.refuseSignIn(words[1] == "off");
                frames(1);
                break;
            case "show" when words.Length == 1 || words.Length == 2 && words[1] == "all":
                frames(1);
                return show(words.Length == 2);
            default:
                return "unknown command: " + line.Trim() + "\n";
        }
        return "";
    }

    public static void frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.frame();
            var audio = Audio.sintance;
            if (!audio) continue;
            foreach (var player in new[] { audio.player, audio.soundplayer })
            {
                // played gathers what each source started during the frame. Printing it with its
                // tag and then clearing it keeps each printed line to one frame.
                if (player.played.Count > 0) Console.WriteLine((player == audio.player ? "[music] " : "[sound] ") + string.Join(", ", player.played));
                player.played.Clear();
            }
        }
    }

    static void tap(Vector3 at)
    {
        press(hit(at), at);
        frames(1);
        release(at);
        frames(1);
    }

    static void press(EventTrigger receiver, Vector3 at)
    {
        Input.mousePosition = at;
        Input.touchCount = 1;
        pressed = receiver;
        if (receiver) receiver.invoke(receiver.pointerDown);
    }

    // a finger moves on through the points between, a drag event and a frame every 40 pixels
    static void drag(Vector3 to)
    {
        Vector3 from = Input.mousePosition;
        // steps = ceil(distance / 40), at least 1. From (100,100) to (100,200) is 100 pixels,
        // giving three moves to y 133.3, 166.7 and 200; a zero distance still gives one step.
        int steps = Math.Max(1, (int)Math.Ceiling(Vector3.Distance(from, to) / 40));
        for (int i = 1; i <= steps; i++)
        {
            Input.mousePosition = from + (to - from) * ((float)i / steps);
            if (pressed) pressed.invoke(pressed.drag);
            frames(1);
        }
    }

    // a click where the finger is lifted over what it pressed
    static void release(Vector3 at)
    {
        Input.mousePosition = at;
        Input.touchCount = 0;
        var receiver = pressed;
        pressed = null;
        if (!receiver) return;
        receiver.invoke(receiver.pointerUp);
        // pointerUp may hide or destroy the receiver, so it is tested again. The click follows
        // only while the receiver is active and still the trigger under the release point, so
        // lifting elsewhere cancels it.
        if (receiver && receiver.gameObject.activeInHierarchy && hit(at) == receiver)
            receiver.invoke(receiver.pointerClick);
    }

    // moves the list's content, as dragging a ScrollRect does, within its length
    static void scroll(float dy)
    {
        ScrollRect list = null;
        // The last ScrollRect found is the one scrolled; with none, no frame runs.
        foreach (var go in Engine.objects()) if (go.GetComponent<ScrollRect>()) list = go.GetComponent<ScrollRect>();
        if (!list) return;
        var view = ((RectTransform)list.transform).rect.height;
        var content = list.content;
        // Content 3000 high in an 1800 view allows y from 0 to 1200, so y 1100 plus 300 becomes
        // 1200; content shorter than the view pins y at 0.
        float y = Math.Clamp(content.localPosition.y + dy, 0, Math.Max(0, content.sizeDelta.y - view));
        content.localPosition = new Vector3(content.localPosition.x, y);
        list.GetComponent<EventTrigger>()?.invoke(list.GetComponent<EventTrigger>().drag);
        frames(1);
    }

    // the top-most raycast target under the point, and the first trigger from it up its parents
    public static EventTrigger hit(Vector3 at)
    {
        GameObject top = null;
        foreach (var go in Engine.objects())
        {
            var graphic = go.GetComponent<Graphic>();
            // Later objects overwrite top, so the last raycast target in Engine.objects() that
            // contains the point wins.
            if (graphic && graphic.raycastTarget && RectTransformUtility.RectangleContainsScreenPoint((RectTransform)go.transform, at)) top = go;
        }
        // Climbing the parents lets a hit on a button's child text or icon reach the button. A top
        // object with no trigger above it yields null, so it still blocks what lies beneath.
        for (var t = top ? top.transform : null; t != null; t = t.parent)
        {
            var trigger = t.GetComponent<EventTrigger>();
            if (trigger) return trigger;
        }
        return null;
    }

    // the top-most visible button of that name
    public static EventTrigger find(string name)
    {
        EventTrigger found = null;
        foreach (var go in Engine.objects())
        {
            if (go.name == name && go.GetComponent<EventTrigger>() && visible(go)) found = go.GetComponent<EventTrigger>();
        }
        return found;
    }

    // the top-most visible object of that name, for a tap at its centre
    static GameObject named(string name)
    {
        GameObject found = null;
        foreach (var go in Engine.objects()) if (go.name == name && visible(go)) found = go;
        return found;
    }

    public static Vector3 center(GameObject go)
    {
        var rect = ((RectTransform)go.transform).rect;
        var p = go.transform.TransformPoint(new Vector3(rect.x + rect.width / 2, rect.y + rect.height / 2));
        return new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y));
    }

    static bool visible(GameObject go)
    {
        var p = center(go);
        // unit is the screen length of one local unit, so an object scaled to zero counts as
        // hidden even inside the screen.
        var unit = go.transform.TransformPoint(Vector3.right) - go.transform.TransformPoint(Vector3.zero);
        return p.x >= 0 && p.x <= width && p.y >= 0 && p.y <= height && unit.sqrMagnitude > 1e-6f;
    }

    // each active text and button on screen with its position; with all, each visible image and its colour too
    public static string show(bool all)
    {
        var screen = new StringBuilder();
        foreach (var go in Engine.objects())
        {
            // Section headers come before the visibility test, so a root that is off screen is
            // still named.
            if (go.transform.parent == null && go.name != "app") screen.Append("--- ").Append(go.name).Append(" ---\n");
            if (!visible(go)) continue;
            var p = center(go);
            string where = " (" + p.x + ", " + p.y + ")";
            var text = go.GetComponent<Text>();
            var graphic = go.GetComponent<Graphic>();
            if (text && text.text.Length > 0) screen.Append("text \"").Append(text.text.Replace("\n", " / ")).Append('"').Append(where).Append('\n');
            var trigger = go.GetComponent<EventTrigger>();
            // Colours appear only with all, and only for non-text graphics that are not fully
            // transparent, so clear pointer areas show none.
            string colour = all && graphic && !text && graphic.color.a > 0 ? " " + graphic.color : "";
            // A trigger with a click handler is listed as button, and any other trigger as area.
            if (trigger) screen.Append(trigger.pointerClick != null ? "button " : "area ").Append(go.name).Append(where).Append(colour).Append('\n');
            else if (colour.Length > 0) screen.Append("image ").Append(go.name).Append(where).Append(colour).Append('\n');
        }
        return screen.ToString();
    }
}
