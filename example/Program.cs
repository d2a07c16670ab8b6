// The host's start: builds the scene, loads it, runs frames in real time and takes the player's
// input from standard input, one command a line: click PATH, wait SECONDS, show [PATH], quit.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs everything on the main thread: the scene is built and loaded once, then one loop advances
/// frames and plays the commands in order.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        SceneBuilder.Build();
        EngineHost.LoadScene();
        var commands = new BlockingCollection<string>();
        // Console.ReadLine blocks, so input is read on its own thread and queued. CompleteAdding
        // at end of input lets the loop below stop once the queue is drained and any wait has run
        // out. IsBackground stops a reader that is still blocked from holding the process open
        // after quit.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) commands.Add(line);
            commands.CompleteAdding();
        }) { IsBackground = true }.Start();

        var clock = Stopwatch.StartNew();
        double last = 0, waitUntil = 0;
        while (true)
        {
            double now = clock.Elapsed.TotalSeconds;
            // Each step gets the real seconds since the previous pass, so frames keep running
            // while a wait is pending or no input arrives.
            EngineHost.Step((float)(now - last));
            last = now;
            // At most one command is taken per pass, and none before waitUntil. For example, "wait
            // 2" read at now = 5 sets waitUntil to 7, and the next queued command runs on the
            // first pass at or past 7.
            if (now >= waitUntil && commands.TryTake(out string command))
            {
                // Only the first space splits, so a path that contains spaces stays whole; a
                // command with no argument gets a null arg.
                string[] words = command.Trim().Split(' ', 2);
                string arg = words.Length > 1 ? words[1].Trim() : null;
                Console.WriteLine("> " + command);
                if (words[0] == "quit") break;
                if (words[0] == "wait") waitUntil = now + double.Parse(arg);
                if (words[0] == "click") Click(arg);
                if (words[0] == "show") Show(arg);
            }
            else if (commands.IsCompleted && now >= waitUntil) break;
            Thread.Sleep(15);
        }
    }

    /// <summary>Presses the active, interactable Button at path.</summary>
    static void Click(string path)
    {
        Button button = GameObject.Find(path)?.GetComponent<Button>();
        // A button that exists but is inactive, disabled or not interactable is reported and not
        // pressed.
        if (button == null || !button.isActiveAndEnabled || !button.interactable)
        {
            Console.WriteLine("cannot click " + path + ": no active, interactable button there");
            return;
        }
        EngineHost.Guard(() => button.OnPointerClick(null));
    }

    /// <summary>Prints each active object under path (every root when none) with its text.</summary>
    static void Show(string path)
    {
        // With a path, that one object is the only root, and a path that Find does not resolve
        // prints nothing.
        var roots = path == null
            ? UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)
            : new[] { GameObject.Find(path)?.transform }.Where(t => t != null);
        foreach (var root in roots) Print(root, path == null ? root.name : path);
    }

    /// <summary>
    /// Works depth first. Each line is the slash-joined path, followed by the Text in quotes when
    /// the object has one. A child whose own active flag is off is skipped together with its whole
    /// subtree.
    /// </summary>
    static void Print(Transform t, string path)
    {
        Text text = t.GetComponent<Text>();
        Console.WriteLine(path + (text != null ? " \"" + text.text + "\"" : ""));
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (child.gameObject.activeSelf) Print(child, path + "/" + child.name);
        }
    }
}
