// The start: does the Unity player's part. Sets the resources folder, makes the boot object with Game, runs the
// player loop, and stands in for screen and touch with typed commands.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

static class Program
{
    const string Help = "commands: run [N] | show | tap PATH[#N] | type PATH[#N] TEXT | quit";

    static int Main(string[] args)
    {
        if (args.Length > 0)
        {
            Resources.Root = args[0];
        }
        // the servers the code names are reached on this machine unless a setting says otherwise
        foreach (string[] srv in new[] { new[] { "GAME_LOGIN_SERVER", "127.0.0.1:9201" }, new[] { "GAME_LOGIC_SERVER", "127.0.0.1:9620" }, new[] { "GAME_UPDATE_SERVER", "127.0.0.1:9209" } })
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(srv[0])))
            {
                Environment.SetEnvironmentVariable(srv[0], srv[1]);
            }
        }
        new GameObject("Game").AddComponent<Game>();
        PlayerLoop.RunFrames(10);
        Console.WriteLine(Help);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            // Split into at most three parts, so TEXT keeps its spaces: "type /UI/Name a b" gives
            // w[2] = "a b".
            string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
            {
                continue;
            }
            switch (w[0])
            {
                case "run":
                    // frames at the player's pace (60 a second), so the servers' answers arrive as they would
                    int frames = 1;
                    // A count that doesn't parse prints the help and runs nothing; zero or a
                    // negative count also runs no frame.
                    if (w.Length > 1 && !int.TryParse(w[1], out frames))
                    {
                        Console.WriteLine(Help);
                        break;
                    }
                    for (int n = frames; n > 0; n--)
                    {
                        PlayerLoop.RunFrame(1f / 60f);
                        System.Threading.Thread.Sleep(16);
                    }
                    break;
                case "show":
                    Walk(Show);
                    break;
                case "tap":
                    // With no PATH nothing is printed, and with an unmatched PATH Find prints why;
                    // either way one frame still runs.
                    tk2dUIItem item = w.Length > 1 ? Find<tk2dUIItem>(w[1]) : null;
                    try
                    {
                        if (item != null && !item.SimulateClick())
                        {
                            Console.WriteLine("not tappable: " + w[1]);
                        }
                    }
                    catch (Exception e)
                    {
                        // as the player does, an exception in a tap's handlers is logged and the program goes on
                        Debug.LogException(e);
                    }
                    PlayerLoop.RunFrames(1);
                    break;
                case "type":
                    tk2dUITextInput input = w.Length > 1 ? Find<tk2dUITextInput>(w[1]) : null;
                    if (input != null)
                    {
                        input.SimulateTyping(w.Length > 2 ? w[2] : "");
                    }
                    PlayerLoop.RunFrames(1);
                    break;
                case "quit":
                    PlayerLoop.Quit();
                    return 0;
                default:
                    Console.WriteLine(Help);
                    break;
            }
        }
        return 0;
    }

    // PATH#N: the Nth active object at PATH in show's order; PATH alone is the first
    static T Find<T>(string path) where T : Component
    {
        // "#1" is dropped because Walk gives the first object no suffix, and leading slashes
        // become exactly one, so "UI/Btn#1" and "/UI/Btn" both look for "/UI/Btn".
        string want = "/" + (path.EndsWith("#1") ? path.Substring(0, path.Length - 2) : path).TrimStart('/');
        GameObject go = null;
        // Walk visits every object; only the first match is kept.
        Walk((p, t) => { if (go == null && p == want) go = t.gameObject; });
        T c = go == null ? null : go.GetComponent<T>();
        if (c == null)
        {
            Console.WriteLine("no active " + typeof(T).Name + " at " + path);
        }
        return c;
    }

    // the active objects in show's order with their paths; from the second object at one path on, the path ends in #N
    static void Walk(Action<string, Transform> visit)
    {
        Dictionary<string, int> seen = new Dictionary<string, int>();
        foreach (Transform root in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
        {
            if (root.parent == null && root.gameObject.activeInHierarchy)
            {
                Walk(root, "", seen, visit);
            }
        }
    }

    static void Walk(Transform t, string path, Dictionary<string, int> seen, Action<string, Transform> visit)
    {
        path += "/" + t.name;
        // n stays 0 for a new path, so the first object gets no suffix and the second gets "#2".
        // The suffix isn't passed on: the children of both "/A/B" objects share "/A/B/C" and are
        // numbered in turn.
        seen[path] = seen.TryGetValue(path, out int n) ? n + 1 : 1;
        visit(n > 0 ? path + "#" + (n + 1) : path, t);
        for (int i = 0; i < t.childCount; i++)
        {
            // An inactive child hides its whole subtree, as activeInHierarchy does for the roots.
            if (t.GetChild(i).gameObject.activeSelf)
            {
                Walk(t.GetChild(i), path, seen, visit);
            }
        }
    }

    /// <summary>
    /// One line per object: the path, then each label, text, sprite and input it has; [tap] marks
    /// what tap can find.
    /// </summary>
    static void Show(string path, Transform t)
    {
        StringBuilder sb = new StringBuilder(path);
        foreach (tk2dUILabel l in t.GetComponents<tk2dUILabel>()) sb.Append(" label=\"" + l.text + "\"");
        foreach (tk2dTextMesh l in t.GetComponents<tk2dTextMesh>()) sb.Append(" text=\"" + l.text + "\"");
        foreach (tk2dBaseSprite s in t.GetComponents<tk2dBaseSprite>()) sb.Append(" sprite=" + s.spriteName);
        if (t.GetComponent<tk2dUIItem>() != null) sb.Append(" [tap]");
        foreach (tk2dUITextInput i in t.GetComponents<tk2dUITextInput>()) sb.Append(" [type] text=\"" + i.Text + "\"");
        Console.WriteLine(sb);
    }
}
