// The host's typed commands. Program feeds them from standard input; tests call Start and Run the same way.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Keeps pointer state between calls: mouseHeld and mousePos survive from one Run to the next, so
/// Start must run before the first command to reset them along with the engine.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Returned by `help` and appended to the reply for any unknown command word.
    /// </summary>
    public const string Help =
        "commands: tap NAME | wait SECONDS | press X Y | move X Y | release | key K | drag NAME DX DY | show | quit";

    /// <summary>Frames a `move` takes (0.1 s): the pointer travels there in even steps.</summary>
    public const int MoveFrames = 6;

    /// <summary>
    /// Set by `press`, cleared by `release`, and passed to every step of `move`, so a move made
    /// while this is true drags.
    /// </summary>
    static bool mouseHeld;
    /// <summary>
    /// Last pointer position in screen pixels; `move` starts its glide here, and `release` and
    /// `tap` reuse it.
    /// </summary>
    static Vector3 mousePos;

    /// <summary>Clears the engine, registers scene 0 (menu) and 1 (gameplay), loads scene 0 and runs one frame.</summary>
    public static void Start()
    {
        Engine.Reset();
        mouseHeld = false;
        mousePos = Vector3.zero;
        // Scene builders are registered before LoadScene so that index 0 can resolve to
        // MenuScene.Build; a later load of index 1 runs GameScene.Build.
        Engine.RegisterScene(0, MenuScene.Build);
        Engine.RegisterScene(1, GameScene.Build);
        SceneManager.LoadScene(0);
        Engine.Step();
    }

    /// <summary>Runs one command line and returns what it prints (without a trailing newline; "" when nothing).</summary>
    public static string Run(string line)
    {
        // A null line counts as empty, and splitting on null separators breaks at any whitespace
        // while dropping empty pieces, so "  tap   BtnPlay " gives ["tap", "BtnPlay"].
        string[] words = (line ?? "").Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines whose first word starts with '#' print nothing, so scripts can
        // carry comment lines.
        if (words.Length == 0 || words[0].StartsWith("#")) return "";
        // Only the command word is lowered; arguments keep their case because object names are
        // compared ordinally.
        string cmd = words[0].ToLowerInvariant();
        // An exception from a command, or from game code stepped during it, becomes the reply
        // text, so the caller's loop keeps reading lines.
        try
        {
            switch (cmd)
            {
                case "tap":
                    if (words.Length < 2) return "usage: tap NAME";
                    // The remaining words are joined back with single spaces, so a name with a
                    // space can be tapped, though runs of spaces in it collapse to one.
                    return Tap(string.Join(" ", words.Skip(1)));
                case "wait":
                    // Negative or unparsable durations are refused; "wait 0" passes 0 to
                    // Engine.Run.
                    if (words.Length < 2 || !TryFloat(words[1], out float seconds) || seconds < 0) return "usage: wait SECONDS";
                    Engine.Run(seconds);
                    return "";
                case "press":
                case "move":
                    if (words.Length < 3 || !TryFloat(words[1], out float x) || !TryFloat(words[2], out float y))
                        return "usage: " + cmd + " X Y (screen pixels)";
                    // Coordinates are screen pixels with z fixed at 0.
                    Vector3 to = new Vector3(x, y, 0);
                    if (cmd == "press")
                    {
                        // The finger lands and rests one frame, as a person's does, before any drag.
                        mouseHeld = true;
                        mousePos = to;
                        Input.SetMouse(true, mousePos);
                        Engine.Step();
                        Engine.Step();
                    }
                    else
                    {
                        // The pointer glides there over MoveFrames frames (a drag when held).
                        Vector3 from = mousePos;
                        // Each step lands on an even fraction of the way. From (0,0) to (60,30)
                        // with 6 frames, step 1 is (10,5), step 3 is (30,15), and step 6 is
                        // exactly (60,30), so mousePos ends on the target.
                        for (int i = 1; i <= MoveFrames; i++)
                        {
                            mousePos = Vector3.Lerp(from, to, (float)i / MoveFrames);
                            Input.SetMouse(mouseHeld, mousePos);
                            Engine.Step();
                        }
                    }
                    return "";
                case "drag":
                    // The name is only words[1], so drag targets cannot contain spaces, unlike tap
                    // names.
                    if (words.Length < 4 || !TryFloat(words[2], out float dx) || !TryFloat(words[3], out float dy))
                        return "usage: drag NAME DX DY (screen pixels)";
                    return Drag(words[1], new Vector2(dx, dy));
                case "release":
                    mouseHeld = false;
                    // The pointer lifts where it last was; mousePos itself is unchanged.
                    Input.SetMouse(false, mousePos);
                    Engine.Step();
                    return "";
                case "key":
                    // Enum.TryParse with ignoreCase accepts "a" as well as "A", and also accepts a
                    // numeric string as the enum value.
                    if (words.Length < 2 || !Enum.TryParse(words[1], true, out KeyCode key)) return "usage: key K (a KeyCode, e.g. A)";
                    Input.PressKey(key);
                    Engine.Step();
                    return "";
                case "show":
                    return Show();
                case "quit":
                case "exit":
                    // Only replies; the caller decides to stop, using IsQuit.
                    return "bye";
                case "help":
                    return Help;
                default:
                    // Echoes the word as typed, not lowered.
                    return "unknown command '" + words[0] + "'; " + Help;
            }
        }
        catch (Exception e)
        {
            // Exception.ToString includes the type, message and stack trace.
            return "exception: " + e;
        }
    }

    public static bool IsQuit(string line)
    {
        // Compares the whole trimmed line, so only a bare "quit" or "exit", in any case, counts
        // here.
        string w = (line ?? "").Trim().ToLowerInvariant();
        return w == "quit" || w == "exit";
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same on every machine locale; NumberStyles.Float
    /// also allows a sign, an exponent and surrounding spaces.
    /// </summary>
    static bool TryFloat(string s, out float v) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);

    // ---- tap ----

    /// <summary>Clicks the Button of the active object whose name is NAME or whose path ends with /NAME.</summary>
    static string Tap(string name)
    {
        // The candidates are narrowed in three stages (matching name, then active, then with a
        // Button) so the failure message can give the nearest reason.
        List<GameObject> named = Engine.AllObjects.Where(g => g != null && Matches(g, name)).ToList();
        List<GameObject> active = named.Where(g => g.activeInHierarchy).ToList();
        List<Button> buttons = active.Select(g => g.GetComponent<Button>()).Where(b => b != null).ToList();
        if (buttons.Count == 0)
        {
            if (active.Count > 0) return "'" + name + "' has no Button: " + Path(active[0]);
            // At most five paths are listed for inactive matches.
            if (named.Count > 0) return "'" + name + "' is not shown: " + string.Join(", ", named.Take(5).Select(Path));
            return "no object named '" + name + "'";
        }
        if (buttons.Count > 1)
            return "'" + name + "' is ambiguous, say which: " + string.Join(", ", buttons.Select(b => Path(b.gameObject)));
        Button button = buttons[0];
        string path = Path(button.gameObject);
        // A disabled component is reported before a non-interactable button; either way no event
        // is sent.
        if (!button.enabled) return path + " is disabled";
        if (!button.interactable) return path + " is not interactable";

        // A click as the EventSystem delivers it: press, release, click, on every handler of the object.
        EventSystem es = EventSystem.current;
        // The event carries the last pointer position, not the button's own position.
        PointerEventData data = new PointerEventData(es) { position = mousePos, pressPosition = mousePos };
        // The flag stays true across the three events and the frame after them, and is lowered
        // only after that Step.
        if (es != null) es.PointerOverUI = true;
        ExecuteEvents.Execute(button.gameObject, data, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(button.gameObject, data, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.Execute(button.gameObject, data, ExecuteEvents.pointerClickHandler);
        // One frame runs so that whatever the click started has taken effect before the reply.
        Engine.Step();
        if (es != null) es.PointerOverUI = false;
        return "tapped " + path;
    }

    /// <summary>Drags across the UI object NAME (a scroll) by DX DY pixels over MoveFrames frames: begin, drag, end.</summary>
    static string Drag(string name, Vector2 by)
    {
        List<GameObject> targets = Engine.AllObjects
            .Where(g => g != null && g.activeInHierarchy && Matches(g, name) && g.GetComponent<IBeginDragHandler>() != null).ToList();
        if (targets.Count == 0) return "no shown object named '" + name + "' takes a drag";
        if (targets.Count > 1) return "'" + name + "' is ambiguous, say which: " + string.Join(", ", targets.Select(Path));
        GameObject target = targets[0];
        EventSystem es = EventSystem.current;
        // Every drag starts at the screen centre, whatever mousePos holds.
        Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
        PointerEventData data = new PointerEventData(es) { position = start, pressPosition = start };
        ExecuteEvents.Execute(target, data, ExecuteEvents.beginDragHandler);
        for (int i = 1; i <= MoveFrames; i++)
        {
            // With by = (-300, 0) and 6 frames, each step moves 50 pixels left: step 1 gives p =
            // start + (-50, 0), and delta is worked out from the old position before position is
            // updated.
            Vector2 p = start + by * ((float)i / MoveFrames);
            data.delta = p - data.position;
            data.position = p;
            ExecuteEvents.Execute(target, data, ExecuteEvents.dragHandler);
            Engine.Step();
        }
        // The end event carries the final position, start + by.
        ExecuteEvents.Execute(target, data, ExecuteEvents.endDragHandler);
        Engine.Step();
        return "dragged " + Path(target);
    }

    static bool Matches(GameObject g, string name)
    {
        if (g.name == name) return true;
        // A name without '/' matches only an exact object name. With a slash, the path must end in
        // it at a segment boundary: prefixing both sides with "/" makes "Menu/BtnPlay" match
        // "Canvas/Menu/BtnPlay" but not "Canvas/SubMenu/BtnPlay", and lets a full path match too.
        return name.Contains('/') && ("/" + Path(g)).EndsWith("/" + name, StringComparison.Ordinal);
    }

    public static string Path(GameObject g)
    {
        StringBuilder sb = new StringBuilder(g.name);
        // Ancestor names are prepended one by one, so the root appears first and there is no
        // leading slash.
        for (Transform p = g.transform.parent; p != null; p = p.parent) sb.Insert(0, p.name + "/");
        return sb.ToString();
    }

    // ---- show ----

    /// <summary>What a person would see: scene, panels and popups, texts, filled bars, and in gameplay the craft and enemies.</summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        int scene = SceneManager.GetActiveScene().buildIndex;
        sb.Append("scene ").Append(scene).Append(scene == 0 ? " (menu)" : scene == 1 ? " (gameplay)" : "")
          .Append("  time ").Append(F(Time.time)).Append(Time.timeScale == 1 ? "" : "  timeScale " + F(Time.timeScale)).AppendLine();

        // Active objects are collected once and reused by every section below, including
        // ShowButtons and ShowGameplay.
        List<GameObject> all = Engine.AllObjects.Where(g => g != null && g.activeInHierarchy).ToList();

        // Panels are listed only when MainMenuCs.Ins and its LstScene are set.
        if (MainMenuCs.Ins != null && MainMenuCs.Ins.LstScene != null)
        {
            List<string> panels = MainMenuCs.Ins.LstScene.Where(p => p != null && p.activeInHierarchy).Select(p => p.name).ToList();
            sb.Append("panels: ").AppendLine(panels.Count > 0 ? string.Join(", ", panels) : "-");
        }
        sb.Append("banner: ").AppendLine(Advertisements.Instance.IsBannerShown ? "shown" : "hidden");
        // Any active object whose name begins with "Popup" counts, which is why GameScene names
        // PopupManager "Overlays".
        List<string> popups = all.Where(g => g.name.StartsWith("Popup")).Select(Path).ToList();
        sb.Append("popups: ").AppendLine(popups.Count > 0 ? string.Join(", ", popups) : "-");

        foreach (GameObject g in all)
        {
            Text t = g.GetComponent<Text>();
            // Labels sitting on a Button are left out here; ShowButtons prints them with that
            // button.
            if (OnButton(t) == null && Visible(t)) sb.Append("  ").Append(Path(g)).Append(": \"").Append(t.text).AppendLine("\"");
        }
        foreach (GameObject g in all)
        {
            Image img = g.GetComponent<Image>();
            // An image is listed if Make.FilledImages holds it, even when full, or if it is partly
            // filled.
            if (img != null && (Make.FilledImages.Contains(img) || img.fillAmount < 1f))
                sb.Append("  ").Append(Path(g)).Append(" fill ").AppendLine(F(img.fillAmount));
        }

        foreach (GameObject g in all)
        {
            HorizontalScroll hs = g.GetComponent<HorizontalScroll>();
            if (hs != null && hs._containRectTrans != null)
                sb.Append("scroll ").Append(Path(g)).Append(": page ").Append(hs._currentPage + 1).Append("/").Append(hs._pages)
                  .Append(", content x ").AppendLine(F(hs._containRectTrans.anchoredPosition.x));
        }
        ShowButtons(sb, all);
        ShowSound(sb);
        if (scene == 1) ShowGameplay(sb, all);
        // Dropping the trailing newline keeps Run's contract of no newline at the end.
        return sb.ToString().TrimEnd();
    }

    /// <summary>The buttons one could tap (shortest unique name) and, where art would differ, the sprite they show.</summary>
    static void ShowButtons(StringBuilder sb, List<GameObject> all)
    {
        List<Button> buttons = all.Select(g => g.GetComponent<Button>()).Where(b => b != null).ToList();
        if (buttons.Count == 0) return;
        List<string> names = new List<string>();
        foreach (Button b in buttons)
        {
            // Short names are computed among buttons only, so a button can go by a shorter name
            // than it would need among all objects.
            string name = ShortName(b.gameObject, buttons.Select(x => x.gameObject).ToList());
            Image img = b.image;
            // An object named BtnMusic showing sprite MusicOff prints as BtnMusic[MusicOff]; a
            // sprite named after its object is left out.
            if (img != null && img.sprite != null && img.sprite.name != b.gameObject.name) name += "[" + img.sprite.name + "]";
            foreach (Text t in all.Select(o => o.GetComponent<Text>()).Where(t => OnButton(t) == b && Visible(t)))
                name += "\"" + t.text + "\"";
            foreach (Transform c in Children(b.transform))
            {
                Image icon = c.GetComponent<Image>();
                // Visible child images with no Button of their own are appended as "+name", with
                // "(dim)" when the red channel is below 1.
                if (c.gameObject.activeInHierarchy && icon != null && icon.enabled && icon.color.a > 0 && c.GetComponent<Button>() == null)
                    name += "+" + c.name + (icon.color.r < 1 ? "(dim)" : "");
            }
            // "(off)" marks the buttons that tap would refuse.
            if (!b.enabled || !b.interactable) name += "(off)";
            names.Add(name);
        }
        sb.Append("buttons: ").AppendLine(string.Join(" ", names));
        // Other pictures whose art the code chose (the sprite no longer the blank one named after the object).
        List<Image> images = all.Where(g => g.GetComponent<Button>() == null)
            .Select(g => g.GetComponent<Image>())
            .Where(i => i != null && i.enabled && i.color.a > 0 && i.sprite != null && i.sprite.name != i.gameObject.name).ToList();
        List<GameObject> imageObjects = images.Select(i => i.gameObject).ToList();
        List<string> pictures = images.Select(i => ShortName(i.gameObject, imageObjects) + "[" + i.sprite.name + "]").ToList();
        if (pictures.Count > 0) sb.Append("images: ").AppendLine(string.Join(" ", pictures));
        // Names the parent of each active ImgEquiped marker.
        List<string> marks = all.Where(g => g.name == "ImgEquiped" && g.transform.parent != null).Select(g => g.transform.parent.name).ToList();
        if (marks.Count > 0) sb.Append("equipped: ").AppendLine(string.Join(", ", marks));
    }

    static IEnumerable<Transform> Children(Transform t)
    {
        for (int i = 0; i < t.childCount; i++) yield return t.GetChild(i);
    }

    static bool Visible(Text t) => t != null && t.enabled && t.color.a > 0;

    /// <summary>The button that a label sits on (its parent's), shown with the button rather than on its own.</summary>
    static Button OnButton(Text t)
    {
        // Only the label's direct parent is checked; a Button further up the hierarchy does not
        // claim the label.
        Transform parent = t != null ? t.transform.parent : null;
        return parent != null ? parent.GetComponent<Button>() : null;
    }

    /// <summary>The shortest path suffix that names only this object among the shown ones (what `tap` accepts).</summary>
    static string ShortName(GameObject g, List<GameObject> among)
    {
        string path = Path(g);
        string[] parts = path.Split('/');
        // Suffixes grow one segment at a time. For "Canvas/Shop/BtnBuy", with "Canvas/Pets/BtnBuy"
        // also present, "BtnBuy" matches two objects, then "Shop/BtnBuy" matches one and is
        // returned.
        for (int n = 1; n <= parts.Length; n++)
        {
            string suffix = string.Join("/", parts.Skip(parts.Length - n));
            if (among.Count(o => Matches(o, suffix)) == 1) return suffix;
        }
        // Reached only when even the full path is shared by several objects.
        return path;
    }

    static void ShowSound(StringBuilder sb)
    {
        SoundController sc = SoundController.Ins;
        // With no SoundController, nothing is printed about sound.
        if (sc == null) return;
        AudioSource m = sc.Backgound;
        if (m != null)
            sb.Append("music: ").Append(m.clip != null ? m.clip.name : "none").Append(m.isPlaying ? " playing" : " stopped")
              .Append(" volume ").AppendLine(F(m.volume));
        // Only playing sources with a clip are named, and volume is added when it is not 1; the
        // count in brackets includes every source.
        List<string> sounds = sc.Sources.Where(s => s != null && s.isPlaying && s.clip != null)
            .Select(s => s.clip.name + (s.volume == 1 ? "" : " (volume " + F(s.volume) + ")")).ToList();
        sb.Append("sounds: ").Append(sounds.Count > 0 ? string.Join(", ", sounds) : "-")
          .Append("  (").Append(sc.Sources.Count).AppendLine(" sources)");
    }

    static void ShowGameplay(StringBuilder sb, List<GameObject> all)
    {
        PlayerControl p = PlayerControl.Ins;
        if (p != null && p.gameObject.activeInHierarchy)
            sb.Append("player at ").Append(V(p.transform.position)).Append(" health ").Append(F(p.CurHealth))
              .Append("/").AppendLine(F(p.MaxHealth));
        else
            sb.AppendLine("player: not on the field");
        int n = 0;
        foreach (GameObject g in all)
        {
            Enemy e = g.GetComponent<Enemy>();
            // Pooled enemies that are inactive were already dropped from `all`; here enemies whose
            // component is disabled are skipped too.
            if (e == null || !e.enabled) continue;
            n++;
            sb.Append("  enemy ").Append(e.GetType().Name).Append(" at ").Append(V(e.transform.position))
              .Append(" health ").Append(F(EnemyHealth(e))).AppendLine(e is Miniboss8 m8 && m8.Laser.activeSelf ? " laser on" : "");
        }
        if (n == 0) sb.AppendLine("  no enemies");
    }

    static float EnemyHealth(Enemy e) => e.Hp;

    /// <summary>
    /// Prints at most two decimals with a dot: 2 gives "2", 1.5 gives "1.5", 0.333 gives "0.33".
    /// </summary>
    static string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);
    /// <summary>
    /// Drops z, which is not shown for positions.
    /// </summary>
    static string V(Vector3 v) => "(" + F(v.x) + ", " + F(v.y) + ")";
}
