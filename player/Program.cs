/*
 * Runs the game from typed lines. Play.Start loads scene 0 and one frame runs before the prompt.
 * Lines are then read until input ends or a quit is requested. Each command goes through Run to
 * one Play call, and most are followed by ten frames so the game can react before the next line. A
 * failing command prints "error:" with its message and the loop goes on.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: starts the server stand-in, loads scene 0 and runs the frame loop, turning each typed
/// command into the player's input (see README.md for the commands).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Play.Start();
        Play.Wait(1);
        Console.WriteLine("ready: type show, click PATH, toggle PATH, press PATH, release PATH, slide PATH VALUE, type PATH TEXT, tap X Y, drag X Y DX DY, pinch D, wait [N], quit");
        string line;
        while ((line = Console.ReadLine()) != null && !Application.isQuitRequested)
        {
            line = line.Trim();
            // Lines starting with # are skipped, so a piped script can carry notes.
            if (line == "" || line.StartsWith("#")) continue;
            if (line == "quit") { Application.Quit(); break; }
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        return 0;
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same under any locale.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Run(string line)
    {
        // Only the first space splits, so rest keeps the spaces inside paths and text.
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "show":
                Console.Write(Play.Show());
                break;
            case "click":
            // toggle is the same click, since a Toggle's click handler flips it.
            case "toggle":
                Play.Click(rest);
                Play.Wait(10);
                break;
            case "press":
                Play.Press(rest);
                Play.Wait(10);
                break;
            case "release":
                Play.Release(rest);
                Play.Wait(10);
                break;
            case "slide":
            {
                // The value follows the last space, so the path may hold spaces: "slide Panel/My
                // Volume 0.5" gives path "Panel/My Volume" and value 0.5.
                int space = rest.LastIndexOf(' ');
                Play.Slide(rest.Substring(0, space), F(rest.Substring(space + 1)));
                Play.Wait(10);
                break;
            }
            case "type":
            {
                // The path ends at the first space and the text may hold spaces; with no space the
                // text typed is empty.
                int space = rest.IndexOf(' ');
                Play.Type(space < 0 ? rest : rest.Substring(0, space), space < 0 ? "" : rest.Substring(space + 1));
                Play.Wait(10);
                break;
            }
            case "tap":
            {
                string[] p = rest.Split(' ');
                Play.Tap(F(p[0]), F(p[1]));
                Play.Wait(10);
                break;
            }
            case "drag":
            {
                string[] p = rest.Split(' ');
                Play.Drag(F(p[0]), F(p[1]), F(p[2]), F(p[3]));
                // Drag and pinch step their own frames, so no wait follows.
                break;
            }
            case "pinch":
                Play.Pinch(F(rest));
                break;
            case "wait":
                Play.Wait(rest == "" ? 30 : int.Parse(rest));
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }
}
