// The start: does the engine's part. It registers the levels, loads scene 0 and runs frames while
// it reads commands from standard input, one a line (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main()
    {
        // Levels and layers must be registered before the first load. Scene 0 is Menu, the first
        // level registered.
        Scenes.Register();
        Application.LoadLevel(0);
        Engine.Frames(2);
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null) {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Splitting drops empty entries, so blank lines are skipped and repeated spaces
            // between words are harmless.
            if (words.Length == 0) continue;
            try {
                if (words[0] == "quit") break;
                if (!Run(words)) Console.WriteLine("error: unknown command: " + line);
            } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
                Console.WriteLine("error: " + e.Message);
            }
        }
        // Reached after quit, at end of input, or when the engine asks to quit.
        PlayerPrefs.Save();
        return 0;
    }

    /// <summary>
    /// Parsing with the invariant culture means 0.5 is read with a dot whatever the machine's
    /// locale is.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static bool Run(string[] words)
    {
        switch (words[0]) {
        case "click":
            // The rest of the line is joined back with single spaces, so names that contain spaces
            // can be clicked. Only active objects are found, so inactive windows and their buttons
            // cannot be clicked.
            var target = GameObject.Find(string.Join(" ", words.Skip(1)));
            if (target == null) throw new ArgumentException("no active object " + words[1]);
            Play.Click(target);
            return true;
        case "tap":
            // Coordinates are parsed as floats and cast to int, which truncates: 2.7 becomes 2.
            Play.Tap((int)Number(words[1]), (int)Number(words[2]));
            return true;
        case "drag":
            Play.Drag((int)Number(words[1]), (int)Number(words[2]), (int)Number(words[3]), (int)Number(words[4]));
            return true;
        case "wait":
            Engine.Seconds(Number(words[1]));
            return true;
        case "show":
            Console.WriteLine(Play.Show());
            return true;
        }
        return false;
    }
}
