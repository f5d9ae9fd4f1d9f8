/*
 * Builds the scene with GameScene, steps the engine once, then passes each trimmed input line to
 * Run until Run returns false or the input ends. Run splits a line into a command word and the
 * rest of the line, then acts on it. Click, key and unknown commands each step the engine after
 * acting, and screen steps it before printing. Wait hands its seconds to EngineHost.Wait instead.
 * The quit command calls EngineHost.Quit inside Run, so Main returns without reaching the Quit
 * after the loop; only the end of input reaches that one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Starts the game and reads commands from standard input, one a line:
/// click OBJECT, key KEYCODE..., wait SECONDS, screen, quit. The end of the input quits too.
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameScene.Build();
        // The scene gets one engine step before the first command is read.
        EngineHost.Tick();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Run(line.Trim()))
            {
                // EngineHost.Quit has already run inside Run, so returning here avoids calling it
                // a second time.
                return;
            }
        }
        EngineHost.Quit();
    }

    private static bool Run(string line)
    {
        // With a count of 2, "key A B" splits into "key" and "A B", so the argument keeps its
        // inner spaces. Blank lines and lines starting with # return before any engine step.
        var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0 || parts[0].StartsWith("#"))
        {
            return true;
        }
        // The second part can keep leading spaces after the split, so it is trimmed again.
        var argument = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "click":
                var target = EngineHost.Find(argument);
                // A missing object and a click that nothing takes are only reported. The engine
                // still steps in both cases.
                if (target == null)
                {
                    Console.WriteLine("click: no active object " + argument);
                }
                else if (EngineHost.Click(target) == null)
                {
                    Console.WriteLine("click: nothing took the click on " + argument);
                }
                EngineHost.Tick();
                break;
            case "key":
                var keys = new List<KeyCode>();
                foreach (var name in argument.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    // Names match KeyCode names ignoring case, so "space" gives KeyCode.Space. An
                    // unknown name is reported and skipped, and the valid keys are still pressed
                    // together.
                    if (Enum.TryParse(name, true, out KeyCode key))
                    {
                        keys.Add(key);
                    }
                    else
                    {
                        Console.WriteLine("key: no key " + name);
                    }
                }
                // If no name parsed, an empty array is passed.
                EngineHost.PressKeys(keys.ToArray());
                EngineHost.Tick();
                break;
            case "wait":
                float seconds;
                // The invariant culture makes "0.5" parse the same on every system locale. A value
                // that doesn't parse is reported and waited as 0 seconds.
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    Console.WriteLine("wait: not a number " + argument);
                    seconds = 0;
                }
                EngineHost.Wait(seconds);
                break;
            case "screen":
                // The engine steps first, so the text is read after one more step than the
                // previous command made.
                EngineHost.Tick();
                Console.Write(ScreenText.Describe());
                Console.WriteLine("--");
                break;
            case "quit":
                EngineHost.Quit();
                return false;
            default:
                // An unknown command still steps the engine, just as click and key do.
                Console.WriteLine("unknown command: " + parts[0] + " (click, key, wait, screen, quit)");
                EngineHost.Tick();
                break;
        }
        return true;
    }
}
