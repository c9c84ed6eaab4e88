// The host's part (what Unity would do): frames, and typed lines turned into input and contact events.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// Sets both the simulated frame length, 1/30 s, and how many frames a wait runs: "wait 2"
    /// rounds 2 × 30 to 60 frames. Program also uses it for the first frame.
    /// </summary>
    public const int framesPerSecond = 30;
    // Tests switch this off to run frames without sleeping.
    public static bool paced = true;

    /// <summary>
    /// The keys are the only accepted commands, and the word count of each usage string is the
    /// exact number of words Run demands, so "type NAME TEXT" needs three words and a text with
    /// spaces must be quoted.
    /// </summary>
    static readonly Dictionary<string, string> usage = new Dictionary<string, string>
    {
        { "wait", "wait SECONDS" },
        { "click", "click NAME" },
        { "type", "type NAME TEXT" },
        { "slide", "slide NAME VALUE" },
        { "key", "key KEY" },
        { "mouse", "mouse X Z" },
        { "press", "press NAME" },
        { "release", "release NAME" },
        { "touch", "touch A B" },
        { "part", "part A B" },
        { "hit", "hit A B" },
        { "show", "show" }
    };

    public static void Run(string line)
    {
        List<string> words = Split(line);
        // A blank line, or one of only spaces, splits into no words and is ignored without a
        // message.
        if (words.Count == 0)
            return;
        string command = words[0];
        if (!usage.ContainsKey(command))
        {
            Console.WriteLine("Unknown command: " + command);
            return;
        }
        int count = usage[command].Split(' ').Length;
        if (words.Count != count)
        {
            Console.WriteLine("Usage: " + usage[command]);
            return;
        }

        switch (command)
        {
            case "wait":
                float seconds;
                // Math.Round rounds halves to even, and a negative or tiny wait gives zero or
                // fewer frames, which Frames runs as none.
                if (Number(words[1], out seconds))
                    Frames((int)Math.Round(seconds * framesPerSecond));
                break;
            case "key":
                Engine.HoldKey(words[1]);
                // One frame runs after the key is held so that frame's step can see it.
                Frames(1);
                break;
            case "mouse":
                float x, z;
                // The second number goes into the screen y, with z left at 0.
                if (Number(words[1], out x) && Number(words[2], out z))
                    Input.mousePosition = new Vector3(x, z, 0);
                break;
            case "show":
                // Trimming trailing newlines and adding one makes the output end in exactly one
                // line break.
                Console.Write(Engine.Show().TrimEnd('\n') + "\n");
                break;
            default:
                // The remaining commands all name an object; the count check above already
                // guarantees the words WithObjects reads.
                WithObjects(words);
                break;
        }
    }

    // Commands about named objects of the loaded scene.
    static void WithObjects(List<string> words)
    {
        GameObject go = Find(words[1]);
        if (go == null)
            return;
        switch (words[0])
        {
            case "click":
                Button button = go.GetComponent<Button>();
                if (button != null && button.interactable && Engine.Visible(button))
                    button.onClick.Invoke();
                else
                    Console.WriteLine("Button " + words[1] + " can't be clicked");
                break;
            case "type":
                InputField field = go.GetComponent<InputField>();
                if (field != null)
                    field.text = words[2];
                else
                    Console.WriteLine("No InputField on " + words[1]);
                break;
            case "slide":
                Slider slider = go.GetComponent<Slider>();
                float value;
                // A value that isn't a number leaves the slider unchanged, and Number prints the
                // message.
                if (slider == null)
                    Console.WriteLine("No Slider on " + words[1]);
                else if (Number(words[2], out value))
                    slider.value = value;
                break;
            case "press":
                Engine.MouseDown(go);
                break;
            case "release":
                Engine.MouseUp(go);
                break;
            default:
                // Only touch, part and hit reach here; a missing second object was already
                // reported by Find.
                GameObject other = Find(words[2]);
                if (other == null)
                    return;
                if (words[0] == "touch")
                    Engine.Touch(go, other);
                else if (words[0] == "part")
                    Engine.Part(go, other);
                else
                    Engine.Hit(go, other);
                break;
        }
    }

    // Runs frames of 1/30 s, each taking 1/30 s of the clock when paced.
    static void Frames(int count)
    {
        Stopwatch clock = Stopwatch.StartNew();
        for (int i = 0; i < count && !Engine.QuitRequested; i++)
        {
            Engine.Step(1f / framesPerSecond);
            if (paced)
            {
                // The deadline for frame i is (i+1)·1000/30 ms after the start, so sleeping only
                // up to it keeps pacing from drifting: after the third frame, due at 100 ms, an
                // elapsed 90 ms sleeps 10. Slow steps give ahead ≤ 0 and no sleep, letting later
                // frames catch up; the long constant keeps the product from overflowing int.
                int ahead = (int)((i + 1) * 1000L / framesPerSecond - clock.ElapsedMilliseconds);
                if (ahead > 0)
                    Thread.Sleep(ahead);
            }
        }
    }

    // The first active object with that name, else an inactive one (a button can't be clicked then).
    static GameObject Find(string name)
    {
        // On a miss, Engine.Objects is scanned in order, so with duplicate names the first there
        // wins; the message is printed only when neither lookup finds one.
        GameObject go = Engine.Find(name);
        if (go == null)
        {
            foreach (GameObject candidate in Engine.Objects)
            {
                if (candidate.name == name)
                    return candidate;
            }
            Console.WriteLine("No object named " + name);
        }
        return go;
    }

    static bool Number(string word, out float value)
    {
        // InvariantCulture makes "0.5" parse the same on every locale; NumberStyles.Float also
        // accepts a sign, an exponent and surrounding whitespace.
        if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            return true;
        Console.WriteLine("Not a number: " + word);
        return false;
    }

    // Words split on spaces; double quotes group words.
    public static List<string> Split(string line)
    {
        List<string> words = new List<string>();
        StringBuilder word = new StringBuilder();
        // any marks that a word has started, even an empty one: a pair of quotes alone gives an
        // empty word, while runs of spaces give none.
        bool quoted = false, any = false;
        foreach (char c in line)
        {
            if (c == '"')
            {
                // Quotes are dropped and only toggle grouping, so "a b"c becomes the one word a
                // bc, and an unclosed quote keeps the rest of the line in one word.
                quoted = !quoted;
                any = true;
            }
            else if (char.IsWhiteSpace(c) && !quoted)
            {
                if (any)
                    words.Add(word.ToString());
                word.Clear();
                any = false;
            }
            else
            {
                word.Append(c);
                any = true;
            }
        }
        if (any)
            words.Add(word.ToString());
        return words;
    }
}
