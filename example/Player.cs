// The player's side of the console: finds what is on screen and acts on it as a player would
// (nothing hidden or not interactable answers), runs a frame after each command and reports what changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Acts as the player on the live scene. It resolves text paths to objects by a full path or a
/// unique ending, and works out which objects lie behind a shown Cover panel. Buttons, toggles and
/// input fields respond only when active, interactable and not covered. Each action runs inside
/// Engine.Call and is followed by one or two frames. Screen reduces what is visible to sorted lines
/// keyed by path. Run takes a Screen before and after each command and prints only the difference
/// through Changes, while lookup and parse errors come back as messages rather than ending the
/// session.
/// </summary>
public static class Player
{
    public static List<GameObject> AllObjects()
    {
        List<GameObject> all = new List<GameObject>();
        foreach (GameObject root in Engine.Roots.ToArray())
        {
            all.AddRange(Kit.BreadthFirst(root));
        }
        return all;
    }

    // 路径：完整场景路径，或其唯一的结尾；可见的优先
    public static GameObject Find(string path)
    {
        int hash = path.LastIndexOf('#');
        // A trailing #n picks the n-th active object that shares the path found without the
        // suffix, which is the form Screen gives to duplicate keys. Requiring hash > 0 keeps a
        // path that starts with # from being split, and a suffix that is not a number leaves the
        // whole string as a path.
        if (hash > 0 && int.TryParse(path.Substring(hash + 1), out int n))
        {
            GameObject first = Find(path.Substring(0, hash));
            List<GameObject> same = AllObjects().FindAll(go => go.activeInHierarchy && Kit.PathOf(go) == Kit.PathOf(first));
            // n is 1-based; 0 or a number past the count throws.
            return n >= 1 && n <= same.Count ? same[n - 1] : throw new ArgumentException("no object at " + path);
        }
        List<GameObject> matches = AllObjects().FindAll(go =>
        {
            string full = Kit.PathOf(go);
            // An ending must start at a '/' boundary, so "Close" matches ".../bg/Close" but not
            // ".../NotClose".
            return full == path || full.EndsWith("/" + path);
        });
        List<GameObject> visible = matches.FindAll(go => go.activeInHierarchy);
        // Several visible matches that all share one full path are duplicate siblings, and the
        // first in traversal order is taken.
        if (visible.Count == 1 || visible.Count > 1 && visible.All(go => Kit.PathOf(go) == Kit.PathOf(visible[0])))
        {
            return visible[0];
        }
        // A hidden object is accepted only when nothing visible matches and it is the only match,
        // so Text and Visible can still read hidden objects.
        if (visible.Count == 0 && matches.Count == 1)
        {
            return matches[0];
        }
        if (visible.Count > 1 || visible.Count == 0 && matches.Count > 1)
        {
            visible = visible.Count > 0 ? visible : matches;
            // At most five candidates are listed, taken from the visible ones when there are any.
            throw new ArgumentException("ambiguous path: " + path + " (" + string.Join(", ", visible.Take(5).Select(Kit.PathOf)) + ")");
        }
        throw new ArgumentException("no object at " + path);
    }

    // 被遮住的：显示着的遮挡面板所盖的范围内，按层级先于它画出的物体
    public static Dictionary<GameObject, GameObject> Covered()
    {
        List<GameObject> drawn = new List<GameObject>();
        foreach (GameObject root in Engine.Roots.ToArray())
        {
            // Depth-first order is the hierarchy's drawing order, in which later objects are drawn
            // above earlier ones.
            DepthFirst(root.transform, drawn);
        }
        Dictionary<GameObject, GameObject> covered = new Dictionary<GameObject, GameObject>();
        for (int i = 0; i < drawn.Count; i++)
        {
            Cover cover = drawn[i].GetComponent<Cover>();
            if (cover != null && drawn[i].activeInHierarchy)
            {
                // Each active cover hides every object before it in drawing order that lies inside
                // over, including over itself and the cover's own ancestors. Its own children come
                // after it, so they stay usable.
                foreach (GameObject go in drawn.Take(i).Where(go => Under(go.transform, cover.over)))
                {
                    // A later cover overwrites the entry, so each covered object maps to the
                    // topmost panel over it.
                    covered[go] = drawn[i];
                }
            }
        }
        return covered;
    }

    private static bool Under(Transform t, Transform over)
    {
        // Walks up the parents until over or the top is reached. A null over is never reached, so
        // such a cover hides nothing.
        while (t != null && t != over)
        {
            t = t.parent;
        }
        return t != null;
    }

    private static void DepthFirst(Transform t, List<GameObject> drawn)
    {
        drawn.Add(t.gameObject);
        for (int i = 0; i < t.childCount; i++)
        {
            DepthFirst(t.GetChild(i), drawn);
        }
    }

    private static T Control<T>(string path) where T : Selectable
    {
        GameObject go = Find(path);
        T c = go.GetComponent<T>();
        // These failures and Find's ArgumentException are the exceptions Run turns into messages.
        if (c == null || !go.activeInHierarchy || !c.interactable)
        {
            throw new InvalidOperationException(path + " does not answer (hidden, not interactable or no " + typeof(T).Name + ")");
        }
        if (Covered().TryGetValue(go, out GameObject cover))
        {
            throw new InvalidOperationException(path + " is covered by " + Kit.PathOf(cover));
        }
        return c;
    }

    public static void Click(string path)
    {
        Button b = Control<Button>(path);
        Engine.Call(() => b.onClick.Invoke());
        Frame();
    }

    public static void Toggle(string path, bool? on = null)
    {
        Toggle t = Control<Toggle>(path);
        // With no state given, the toggle flips. Assigning the value it already has changes
        // nothing.
        Engine.Call(() => t.isOn = on ?? !t.isOn);
        Frame();
    }

    public static void Type(string path, string text)
    {
        InputField f = Control<InputField>(path);
        Engine.Call(() => f.text = text);
        Frame();
    }

    // 动作之后的一帧；换了场景就再一帧：新场景在 Start 之后才画出来
    private static void Frame()
    {
        // A change of the first root is treated as a scene change and earns the second frame.
        GameObject scene = Engine.Roots.FirstOrDefault();
        Engine.Frame();
        if (Engine.Roots.FirstOrDefault() != scene)
        {
            Engine.Frame();
        }
    }

    public static void Wait(float seconds)
    {
        Engine.Wait(seconds);
    }

    public static Text Text(string path)
    {
        // Returns null when the object has no Text component.
        return Find(path).GetComponent<Text>();
    }

    public static bool Visible(string path)
    {
        return Find(path).activeInHierarchy;
    }

    // 屏幕上（没被遮住）的内容：文字、图片、按钮、开关、输入框、滑动条
    public static SortedDictionary<string, string> Screen(string under = null)
    {
        // Ordinal ordering keeps the listing in the same order on every run, whatever the culture.
        SortedDictionary<string, string> lines = new SortedDictionary<string, string>(StringComparer.Ordinal);
        GameObject top = under == null ? null : Find(under);
        List<GameObject> objects = top == null ? AllObjects() : Kit.BreadthFirst(top);
        Dictionary<GameObject, GameObject> covered = Covered();
        foreach (GameObject go in objects)
        {
            // Inactive and covered objects are left out, and an object with none of the parts
            // below gets no line.
            if (!go.activeInHierarchy || covered.ContainsKey(go))
            {
                continue;
            }
            string path = Kit.PathOf(go);
            List<string> parts = new List<string>();
            Text text = go.GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(text.text))
            {
                // Line breaks are escaped so each entry stays on one output line.
                parts.Add("\"" + text.text.Replace("\r", "").Replace("\n", "\\n") + "\"");
            }
            Image image = go.GetComponent<Image>();
            if (image != null && image.sprite != null)
            {
                parts.Add("[image " + image.sprite.name + "]");
            }
            Button button = go.GetComponent<Button>();
            if (button != null)
            {
                parts.Add(button.interactable ? "[button]" : "[button, not interactable]");
            }
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null)
            {
                parts.Add((toggle.isOn ? "[toggle on" : "[toggle off") + (toggle.interactable ? "]" : ", not interactable]"));
            }
            InputField input = go.GetComponent<InputField>();
            if (input != null)
            {
                parts.Add("[input \"" + input.text + "\"]");
            }
            Slider slider = go.GetComponent<Slider>();
            if (slider != null)
            {
                // The invariant culture prints 0.5, never 0,5.
                parts.Add("[slider " + slider.value.ToString(CultureInfo.InvariantCulture) + "]");
            }
            if (parts.Count > 0)
            {
                string key = path;
                // A duplicate path gets #2, #3 and so on in traversal order.
                for (int i = 2; lines.ContainsKey(key); i++)
                {
                    key = path + "#" + i;
                }
                lines[key] = string.Join(" ", parts);
            }
        }
        return lines;
    }

    /// <summary>
    /// Lines that are new or changed come out with a + and their new value, and keys that vanished
    /// come out with a -. A changed value therefore shows only its + line.
    /// </summary>
    public static IEnumerable<string> Changes(SortedDictionary<string, string> before, SortedDictionary<string, string> after)
    {
        foreach (KeyValuePair<string, string> line in after)
        {
            if (!before.TryGetValue(line.Key, out string old) || old != line.Value)
            {
                yield return "+ " + line.Key + ": " + line.Value;
            }
        }
        foreach (KeyValuePair<string, string> line in before)
        {
            if (!after.ContainsKey(line.Key))
            {
                yield return "- " + line.Key;
            }
        }
    }

    // 执行一条命令；返回 false 表示退出
    public static bool Run(string command, Action<string> output)
    {
        string[] words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        string rest = words.Length > 1 ? words[1].Trim() : null;
        // quit is handled before the screen is captured and ends the loop.
        if (words[0] == "quit")
        {
            Engine.Call(Application.Quit);
            return false;
        }
        SortedDictionary<string, string> before = Screen();
        try
        {
            switch (words[0])
            {
                case "show":
                    foreach (KeyValuePair<string, string> line in Screen(rest))
                    {
                        output(line.Key + ": " + line.Value);
                    }
                    // show prints its lines directly and returns before any difference is
                    // computed.
                    return true;
                case "click":
                    Click(rest);
                    break;
                case "toggle":
                    string[] t = rest.Split(' ');
                    // A last word of on or off counts as the state only when there is more than
                    // one word. "toggle Tabs/WuQi on" sets path "Tabs/WuQi" on, while "toggle on"
                    // flips an object named on. With no argument rest is null, and the resulting
                    // NullReferenceException is reported as a message.
                    bool? on = t.Length > 1 && t[t.Length - 1] == "on" ? true : t.Length > 1 && t[t.Length - 1] == "off" ? false : (bool?)null;
                    Toggle(on == null ? rest : rest.Substring(0, rest.LastIndexOf(' ')), on);
                    break;
                case "type":
                    int space = rest.IndexOf(' ');
                    // The first word is the path and everything after the first space is the text,
                    // spaces included. A path alone types the empty string.
                    Type(space < 0 ? rest : rest.Substring(0, space), space < 0 ? "" : rest.Substring(space + 1));
                    break;
                case "wait":
                    Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                    break;
                default:
                    output("commands: show [path], click path, toggle path [on|off], type path text, wait seconds, quit");
                    return true;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is NullReferenceException || e is FormatException)
        {
            output(e.Message);
            return true;
        }
        foreach (string line in Changes(before, Screen()))
        {
            output(line);
        }
        // Returning false tells the caller to stop once the game has asked to quit.
        return !Engine.QuitRequested;
    }
}
