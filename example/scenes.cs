/*
 * Builds the four scenes in code and registers each builder in Engine.scenes under its scene name.
 * Small helpers stack up: node makes a sized object, image and text add graphics, trigger attaches
 * handler names, and button and area combine these into tappable parts. Each scene makes an
 * inactive canvas and an inactive prefabs holder, wires every script field to the objects it
 * needs, and activates the canvas last. Handler names are plain strings, some carrying an argument
 * after a colon.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The four scenes and their prefabs, built in code as the scene files would hold them: every field a script reads
// is wired, every handler a player can reach has a button or pointer area. Screen 1242x2208, the canvas centred on it.
public static class scenes
{
    /// <summary>
    /// clear is white at zero alpha: pointer areas and the level scroll use it to catch hits while
    /// drawing nothing, and show all lists no colour for them. grey fills the buttons and panel
    /// fills the popups.
    /// </summary>
    static readonly Color clear = new Color(1, 1, 1, 0), grey = new Color(0.87f, 0.88f, 0.89f), panel = new Color(0.98f, 0.98f, 0.98f);

    public static void register()
    {
        Engine.scenes["start"] = start;
        Engine.scenes["level"] = level;
        Engine.scenes["game1"] = game1;
        Engine.scenes["game2"] = game2;
    }

    // ---- building blocks

    static GameObject node(string name, Transform parent, float x, float y, float w, float h)
    {
        var go = new GameObject(name);
        // A null parent leaves a root object, as canvas relies on; the position set next is
        // relative to the parent.
        if (parent) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        ((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
        return go;
    }

    static Image image(string name, Transform parent, float x, float y, float w, float h, Color color, bool raycast = true)
    {
        var img = node(name, parent, x, y, w, h).AddComponent<Image>();
        img.color = color;
        // Passing raycast false marks decoration such as icons and marks, which hit then looks
        // through to whatever lies below.
        img.raycastTarget = raycast;
        return img;
    }

    static Text text(string name, Transform parent, float x, float y, string value, string key = null)
    {
        // Every text is 900 by 110 and never a raycast target, so labels laid over buttons never
        // take their taps. A non-null key adds a Locale component that stores it.
        var txt = node(name, parent, x, y, 900, 110).AddComponent<Text>();
        txt.text = value;
        txt.raycastTarget = false;
        if (key != null) txt.gameObject.AddComponent<Locale>().text = key;
        return txt;
    }

    static EventTrigger trigger(GameObject go, MonoBehaviour target, string click)
    {
        var t = go.AddComponent<EventTrigger>();
        t.target = target;
        // click is stored as written; null leaves the trigger without a click handler, which show
        // then lists as area.
        t.pointerClick = click;
        return t;
    }

    static Image button(string name, Transform parent, float x, float y, MonoBehaviour target, string click)
    {
        // Every button is a 220 by 160 grey image that is a raycast target.
        var img = image(name, parent, x, y, 220, 160, grey);
        trigger(img.gameObject, target, click);
        return img;
    }

    // a full-screen pointer area: press, move and release go to target
    static GameObject area(string name, Transform parent, float x, float y, float w, float h, MonoBehaviour target, string down, string drag, string up)
    {
        // The clear image makes the whole rect a raycast target with nothing visible. With no
        // click handler, only press, move and release reach target.
        var go = image(name, parent, x, y, w, h, clear).gameObject;
        var t = trigger(go, target, null);
        t.pointerDown = down;
        t.drag = drag;
        t.pointerUp = up;
        return go;
    }

    static Sprite sprite(string name) => Sprite.Create(new Texture2D(160, 160) { name = name }, new Rect(0, 0, 160, 160), new Vector2(0.5f, 0.5f));

    // built inactive, so that Awake runs once everything is wired, as when a scene loads
    static GameObject canvas(string name)
    {
        // Placed at (621, 1104), half of 1242 by 2208, and given the screen's size, the canvas
        // covers the screen exactly. A child at (0, -850) therefore lands at screen point (621,
        // 254).
        var go = node(name, null, 621, 1104, 1242, 2208);
        go.SetActive(false);
        return go;
    }

    static Transform prefabs()
    {
        var go = new GameObject("prefabs");
        // The holder is inactive, so templates built under it stay hidden and their scripts do not
        // wake while they sit there.
        go.SetActive(false);
        return go.transform;
    }

    static GameObject shadow(Transform parent, shadow owner)
    {
        // The half-black shadow fills the screen and is a raycast target. It is made after the
        // scene's buttons and has no trigger above it, so once shown it wins hit and yields null:
        // taps beneath do nothing, and tap by name reports covered.
        owner.shad = image("shadow", parent, 0, 0, 1242, 2208, new Color(0, 0, 0, 0.5f)).gameObject;
        owner.shad.SetActive(false);
        return owner.shad;
    }

    // ---- prefabs

    static GameObject alert(Transform prefabs)
    {
        var go = image("alert", prefabs, 0, 0, 1000, 600, panel).gameObject;
        var scp = go.AddComponent<alertscp>();
        var pop = go.AddComponent<popup>();
        scp.text = text("message", go.transform, 0, 80, "");
        // The ok button targets the popup component rather than alertscp; the close buttons of
        // settings and stats do the same.
        button("ok", go.transform, 0, -180, pop, "exitAct");
        return go;
    }

    static GameObject watch(Transform prefabs, GameObject pfalert)
    {
        var go = image("watch", prefabs, 0, 0, 1000, 1200, panel).gameObject;
        var scp = go.AddComponent<watchscp>();
        go.AddComponent<popup>();
        scp.pfalert = pfalert;
        scp.title = text("title", go.transform, 0, 450, "");
        scp.icon = image("icon", go.transform, 0, 150, 300, 300, Color.white, false);
        scp.message = text("message", go.transform, 0, -150, "");
        scp.h1 = image("h1", go.transform, -300, 150, 120, 120, Color.white, false).gameObject;
        scp.h2 = image("h2", go.transform, 300, 150, 120, 120, Color.white, false).gameObject;
        scp.h1.SetActive(false);
        scp.h2.SetActive(false);
        scp.hicon = sprite("hint");
        scp.gift = sprite("gift");
        // Both watch buttons target watchscp itself, unlike the alert, whose ok goes to popup.
        scp.okbt = button("watchvideo", go.transform, 0, -420, scp, "okAct");
        button("close", go.transform, 420, 520, scp, "exitAct");
        return go;
    }

    static GameObject free(Transform prefabs, GameObject pfalert)
    {
        var go = image("free", prefabs, 0, 0, 1000, 1200, panel).gameObject;
        var scp = go.AddComponent<freescp>();
        go.AddComponent<popup>();
        scp.pfalert = pfalert;
        text("title", go.transform, 0, 450, "", "Get hints for FREE!");
        scp.encr = image("banner", go.transform, 0, 150, 600, 300, Color.white, false);
        scp.ensp = sprite("rate_en");
        scp.cnsp = sprite("rate_tw");
        scp.kosp = sprite("rate_ko");
        text("message", go.transform, 0, -150, "", "Rate us and get 50 hints!");
        scp.okbt = button("rate", go.transform, 0, -420, scp, "okAct");
        button("close", go.transform, 420, 520, scp, "exitAct");
        return go;
    }

    static GameObject win(Transform prefabs, GameObject pfwatch, bool blockGame)
    {
        var go = image("win", prefabs, 0, 0, 1242, 2208, panel).gameObject;
        var scp = go.AddComponent<winscp>();
        scp.pfwatch = pfwatch;
        // The spark template goes under prefabs rather than the win panel, so it stays inactive
        // with the other templates. emitter is an empty point 400 above the centre.
        scp.pfdot = image("spark", prefabs, 0, 0, 40, 40, Color.white, false).gameObject;
        scp.emitter = node("emitter", go.transform, 0, 400, 0, 0).transform;
        scp.title = text("title", go.transform, 0, 750, "");
        scp.score = text("score", go.transform, 0, 400, "");
        button("home", go.transform, -300, -600, scp, "homeAct");
        // With blockGame, as in game2, next is a plain new button calling nextAct. Otherwise it is
        // the Next text, made a raycast target and given its own trigger, so the label itself
        // takes the tap and calls nextgame.
        if (blockGame) {
            button("new", go.transform, 300, -600, scp, "nextAct");
        } else {
            scp.next = text("next", go.transform, 300, -600, "", "Next");
            scp.next.raycastTarget = true;
            trigger(scp.next.gameObject, scp, "nextgame");
        }
        button("share", go.transform, 0, -850, scp, "shareAct");
        // eye has no click handler, so show lists it as area. A press sends eyeAct:true and the
        // release sends eyeAct:false, so the true state lasts while the finger is down.
        var eye = button("eye", go.transform, 500, 950, scp, null).GetComponent<EventTrigger>();
        eye.pointerDown = "eyeAct:true";
        eye.pointerUp = "eyeAct:false";
        return go;
    }

    static GameObject settings(Transform prefabs, bool pause)
    {
        // One builder serves two popups: pause gets home and restart buttons, while settings gets
        // three language buttons and a mark beneath them.
        var go = image(pause ? "pause" : "settings", prefabs, 0, 0, 1000, 1300, panel).gameObject;
        var scp = go.AddComponent<setscp>();
        var pop = go.AddComponent<popup>();
        scp.title = text("title", go.transform, 0, 500, "", pause ? "Pause" : "Settings");
        scp.mbt = button("music", go.transform, -300, 250, scp, "mAct");
        scp.mbt.sprite = sprite("on");
        scp.mtext = text("musictext", go.transform, 150, 250, "", "");
        scp.sbt = button("sound", go.transform, -300, 50, scp, "sAct");
        scp.sbt.sprite = sprite("off");
        scp.stext = text("soundtext", go.transform, 150, 50, "", "");
        if (pause) {
            button("home", go.transform, -250, -300, scp, "homeAct");
            button("restart", go.transform, 250, -300, scp, "repAct");
        } else {
            // The language buttons sit 334 apart, at x -334, 0 and 334, with the arguments 0, 1
            // and 2. langmark starts under the first, at x -334.
            button("english", go.transform, -334, -200, scp, "langAct:0");
            button("chinese", go.transform, 0, -200, scp, "langAct:1");
            button("korean", go.transform, 334, -200, scp, "langAct:2");
            scp.langbt = image("langmark", go.transform, -334, -290, 200, 20, new Color(1, 0.7f, 0.12f), false);
        }
        button("close", go.transform, 420, 580, pop, "exitAct");
        return go;
    }

    static GameObject stats(Transform prefabs)
    {
        var go = image("stats", prefabs, 0, 0, 1000, 1400, panel).gameObject;
        go.AddComponent<statscp>();
        var pop = go.AddComponent<popup>();
        for (int i = 0; i < 4; i++) {
            // Four cells stack 300 apart from y 450, at 450, 150, -150 and -450; each gets its
            // index and three texts.
            var cell = node("stat" + i, go.transform, 0, 450 - 300 * i, 900, 260).AddComponent<statcell>();
            cell.index = i;
            cell.title = text("title", cell.transform, -250, 50, "");
            cell.label = text("label", cell.transform, -250, -50, "");
            cell.score = text("score", cell.transform, 250, 0, "");
        }
        button("close", go.transform, 420, 630, pop, "exitAct");
        return go;
    }

    // ---- scenes

    static void start()
    {
        // app stays inactive while Appd, Audio and their parts are added, and it is activated
        // before the canvas, so its scripts wake first.
        var app = new GameObject("app");
        app.SetActive(false);
        var appd = app.AddComponent<Appd>();
        var audio = app.AddComponent<Audio>();
        // Of the two AudioSources, host.frames reports player as [music] and soundplayer as
        // [sound].
        audio.player = app.AddComponent<AudioSource>();
        audio.soundplayer = app.AddComponent<AudioSource>();
        appd.ad = app.AddComponent<Ads>();
        appd.admob = app.AddComponent<Admob>();
        appd.efont = new Font { name = "en" };
        appd.material = new Material();

        var root = canvas("start");
        var pf = prefabs();
        var menu = node("menu", root.transform, 0, 0, 1242, 2208);
        var select = menu.AddComponent<gameSelect>();
        var clicks = menu.AddComponent<clicks>();
        var shade = menu.AddComponent<shadow>();
        // The full-screen swipe area is made first, so every button made later lies above it for
        // hit. A tap on empty space reaches the swipe handlers, while a tap on a button goes to
        // that button.
        area("swipe", menu.transform, 0, 0, 1242, 2208, select, "onTouchBegin", null, "onTouchEnd");
        select.title = text("title", menu.transform, 0, 750, "", "");
        select.score = text("score", menu.transform, 0, 620, "");
        select.icons = new GameObject[4];
        // The four mode icons overlap at one spot, each coloured by modecell.cs[i]; the bar takes
        // cs[4], so that array needs at least five colours.
        for (int i = 0; i < 4; i++) select.icons[i] = image("icon" + i, menu.transform, 0, 136, 500, 500, modecell.cs[i], false).gameObject;
        select.bar = (RectTransform)image("bar", menu.transform, 0, -500, 800, 180, modecell.cs[4], false).transform;
        select.play = text("play", menu.transform, 0, -500, "", "Play");
        button("prev", menu.transform, -560, 136, select, "slideAct:false");
        button("next", menu.transform, 560, 136, select, "slideAct:true");
        button("leaderboard", menu.transform, -400, -850, select, "gcAct");
        button("stats", menu.transform, 0, -850, clicks, "statAct");
        button("settings", menu.transform, 400, -850, clicks, "setAct");
        // The shadow comes after the menu buttons so that, when shown, it lies above them.
        shadow(menu.transform, shade);
        // The three popups are templates under pf: select holds the alert, and clicks holds the
        // stats and settings panels.
        select.pfalert = alert(pf);
        clicks.pfstat = stats(pf);
        clicks.pfset = settings(pf, false);

        app.SetActive(true);
        root.SetActive(true);
    }

    static void level()
    {
        var root = canvas("level");
        var pf = prefabs();
        // The scroll view is 1800 high with its pivot at the top, and its content starts 0 high.
        // host.scroll limits movement to content height minus 1800, so nothing moves until the
        // content grows past the view.
        var scroll = node("scroll", root.transform, 0, 850, 1242, 1800);
        ((RectTransform)scroll.transform).pivot = new Vector2(0.5f, 1);
        var rect = scroll.AddComponent<ScrollRect>();
        rect.content = (RectTransform)node("content", scroll.transform, 0, 0, 1242, 0).transform;
        rect.content.pivot = new Vector2(0.5f, 1);
        var title = text("title", root.transform, 0, 980, "", "Difficulty");
        var list = node("list", root.transform, 0, 0, 0, 0);
        var scp = list.AddComponent<diffscp>();
        scp.title = title;
        scp.scroll = rect;
        scp.tmode = list.AddComponent<tableMode>();
        scp.tdiff = list.AddComponent<tableDiff>();
        // A clear Image makes the scroll area a raycast target, and its trigger sends drag to
        // onScroll; host.scroll also sends this drag after moving the content.
        var pointer = scroll.AddComponent<Image>();
        pointer.color = clear;
        trigger(scroll, scp, null).drag = "onScroll";
        button("back", root.transform, -520, 980, scp, "backAct");

        var mode = node("modecell", pf, 0, 0, 1100, 380);
        var mc = mode.AddComponent<modecell>();
        // Each mode cell is itself the button and calls onCell. Its RawImage background stays a
        // raycast target, so a tap on it climbs to the cell's trigger, while the icon never takes
        // a hit.
        trigger(mode, mc, "onCell");
        mc.bg = node("bg", mode.transform, 0, 0, 1100, 380).AddComponent<RawImage>();
        mc.icon = node("icon", mode.transform, -380, 0, 300, 300).AddComponent<RawImage>();
        mc.icon.raycastTarget = false;
        mc.title = text("title", mode.transform, 150, 60, "");
        mc.score = text("score", mode.transform, 150, -60, "");
        scp.tmode.pfcell = mode;

        var diff = node("diffcell", pf, 0, 0, 1100, 380);
        var dc = diff.AddComponent<diffcell>();
        dc.bgs = new Image[3];
        dc.locks = new Image[3];
        dc.games = new Text[3];
        dc.clears = new Text[3];
        for (int i = 0; i < 3; i++) {
            // Three level squares sit 360 apart, at x -360, 0 and 360, each its own trigger
            // calling onCell with its index; the lock and the texts on each square never take a
            // hit.
            dc.bgs[i] = image("level", diff.transform, (i - 1) * 360, 0, 330, 330, Color.white);
            trigger(dc.bgs[i].gameObject, dc, "onCell:" + i);
            dc.locks[i] = image("lock", dc.bgs[i].transform, 0, 0, 100, 100, grey, false);
            dc.games[i] = text("number", dc.bgs[i].transform, 0, 30, "");
            dc.clears[i] = text("clear", dc.bgs[i].transform, 0, -90, "");
        }
        scp.tdiff.pfcell = diff;
        root.SetActive(true);
    }

    static void game1()
    {
        var root = canvas("game1");
        var pf = prefabs();
        var game = node("game", root.transform, 0, 0, 1242, 2208);
        var scp = game.AddComponent<levelgame>();
        var shade = game.AddComponent<shadow>();
        // The board is a pointer area: press, move and release go to levelgame as onTouch, onMove
        // and onEnd, and the board becomes levelgame's gnode.
        var board = area("board", game.transform, 0, -50, 1100, 1400, scp, "onTouch", "onMove", "onEnd");
        scp.gnode = board;
        var light = image("light", board.transform, 0, 0, 160, 160, new Color(1, 1, 1, 0.3f), false);
        light.gameObject.SetActive(false);
        var empty = node("empty", pf, 0, 0, 0, 0);
        var dot = image("dot", pf, 0, 0, 170, 170, grey, false).gameObject;
        var path = image("path", pf, 0, 0, 190, 40, new Color(1, 0.7f, 0.12f), false).gameObject;
        var num = text("num", pf, 0, 0, "");
        var tutor = image("tutor", pf, 0, 0, 100, 100, Color.white, false).gameObject;
        // fillGame, lineGame and linkGame sit on the same board and share the empty, dot, path and
        // light objects. Only fillGame gets the tutor template, and only linkGame gets the number
        // text.
        var fill = board.AddComponent<fillGame>();
        fill.empty = empty; fill.lightNode = light; fill.pfdot = dot; fill.pfpath = path; fill.pftutor = tutor;
        var line = board.AddComponent<lineGame>();
        line.empty = empty; line.lightNode = light; line.pfdot = dot; line.pfpath = path;
        var link = board.AddComponent<linkGame>();
        link.empty = empty; link.lightNode = light; link.pfdot = dot; link.pfpath = path; link.pfnum = num.gameObject;

        scp.title = text("title", game.transform, 0, 980, "");
        scp.hints = text("hints", game.transform, 300, 830, "");
        button("back", game.transform, -520, 980, scp, "backAct");
        button("watch", game.transform, 520, 830, scp, "watchAct");
        button("undo", game.transform, -330, -880, scp, "undoAct");
        button("restart", game.transform, 0, -880, scp, "redoAct");
        button("hint", game.transform, 330, -880, scp, "hintAct");
        shadow(game.transform, shade);
        scp.pfalert = alert(pf);
        scp.pfwatch = watch(pf, scp.pfalert);
        scp.pffree = free(pf, scp.pfalert);
        // The win panel is built without blockGame, so it offers the tappable Next text.
        scp.win1 = win(pf, scp.pfwatch, false);
        root.SetActive(true);
    }

    static void game2()
    {
        var root = canvas("game2");
        var pf = prefabs();
        var game = node("game", root.transform, 0, 0, 1242, 2208);
        var ui = game.AddComponent<gameUI>();
        game.AddComponent<shadow>();
        // The board starts with a null target because blocks is added to it only afterwards. The
        // target is then set to that component, so touches go to blocks rather than gameUI.
        var board = area("board", game.transform, 0, 0, 1242, 2208, null, "onTouch", "onMove", "onEnd");
        ui.game = board.AddComponent<blocks>();
        board.GetComponent<EventTrigger>().target = ui.game;
        var grid = board.AddComponent<gameBoard>();
        ui.game.board = grid;
        grid.pftrigon = image("trigon", pf, 0, 0, 110, 110, Color.white, false).gameObject;
        grid.pfshape = node("shape", pf, 0, 0, 0, 0);
        grid.board_day = new Color(0.9f, 0.9f, 0.91f);
        grid.nights = new[] {
            new Color(0.99f, 0.46f, 0.73f), new Color(0.99f, 0.7f, 0.21f), new Color(0.13f, 0.79f, 0.79f), new Color(0.65f, 0.47f, 0.73f),
            new Color(0.47f, 0.5f, 0.75f), new Color(0.33f, 0.79f, 0.37f), new Color(0.95f, 0.34f, 0.33f),
        };
        ui.score = text("score", game.transform, 0, 880, "");
        ui.best = text("best", game.transform, 0, 760, "");
        button("pause", game.transform, -520, 980, ui, "pauseAct");
        // The shadow component added above is fetched again here so it can be given its image.
        shadow(game.transform, game.GetComponent<shadow>());
        // This alert is used only through the watch popup; gameUI itself keeps the pause, watch,
        // win and nomove templates.
        var pfalert = alert(pf);
        ui.pfpause = settings(pf, true);
        ui.pfwatch = watch(pf, pfalert);
        ui.pfwin = win(pf, ui.pfwatch, true);
        // nomove is a red band 300 high holding a text keyed No more moves.
        ui.pfnomove = image("nomove", pf, 0, 0, 1242, 300, new Color(0.95f, 0.34f, 0.33f), false).gameObject;
        text("message", ui.pfnomove.transform, 0, 0, "", "No more moves");
        root.SetActive(true);
    }
}
