/*
 * Turns each typed line into one action on the simulated game and then, for most commands,
 * advances the engine one frame. Run splits a line into a verb and the rest. For click and type,
 * Find locates a scene script by its type name, and reflection then reaches its public method or
 * field, with Argument converting the text. Touch, key, tilt, pause and push commands go straight
 * to the simulated input, engine or messaging. Show reads the live scene to print its state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Firebase.Messaging;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The player's side of the engine: each typed command, then one frame.</summary>
public static class Commands
{
    private const string Help = @"Commands, one a line:
  click <Type>.<Method> [arg]   what a button, toggle or slider wired to that method does
  type <Type>.<field> <text>    types text into that input field
  touch began|moved|ended <x> <y>   one finger at a screen point (from the bottom left)
  key escape                    the back key
  tilt <x>                      the phone's tilt from now on
  background | foreground       the app is sent away / comes back
  push <title>|<body>|<link>    a push message arrives
  wait <seconds>                the game runs that long
  show                          panels, texts, coins and the ball's screen point
  quit";

    /// <summary>Runs one command; false when the program should end.</summary>
    public static bool Run(string line)
    {
        // The count of 2 keeps everything after the first word in one piece, so "type A.b hello
        // world" gives the verb "type" and the rest "A.b hello world".
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        // A blank line does nothing and runs no frame.
        if (words.Length == 0) return true;
        string rest = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            case "quit":
                // Leaving the program saves the settings, as the engine does when an app is closed.
                PlayerPrefs.Save();
                return false;
            case "wait":
                // Returns before the shared Engine.Frame below, so no extra frame follows the time
                // given to Engine.Run.
                Engine.Run(Number(rest));
                return true;
            case "help":
                Console.WriteLine(Help);
                break;
            case "click":
                Click(rest);
                break;
            case "type":
                TypeText(rest);
                break;
            case "touch":
                string[] touch = rest.Split(' ');
                // Case is ignored, so "began" parses as TouchPhase.Began; the line must hold a
                // phase and two numbers, or parsing or indexing throws out of Run.
                var phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), touch[0], true);
                Input.SimulateTouch(phase, new Vector2(Number(touch[1]), Number(touch[2])));
                break;
            case "key":
                Input.SimulateKeyUp(KeyCode.Escape);
                break;
            case "tilt":
                Input.SimulateTilt(Number(rest));
                break;
            case "background":
            case "foreground":
                // "background" sends true and "foreground" sends false.
                Engine.SendToAll("OnApplicationPause", words[0] == "background");
                break;
            case "push":
                string[] parts = rest.Split('|');
                // Missing parts become empty strings: "Hi|Sale" arrives with an empty link, and
                // "Hi" with an empty body too.
                var data = new Dictionary<string, string> { ["HTTP_LINK"] = parts.Length > 2 ? parts[2] : string.Empty };
                FirebaseMessaging.Deliver(parts[0], parts.Length > 1 ? parts[1] : string.Empty, data);
                break;
            case "show":
                Show();
                break;
            default:
                // Unknown words return early, so like blank lines they cost no frame.
                Console.WriteLine("Unknown command; 'help' lists them.");
                return true;
        }
        // Every other handled command, help and show included, advances the game one frame so
        // scripts react before the next prompt.
        Engine.Frame();
        return true;
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same under every system locale; "0,5" is rejected.
    /// </summary>
    private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>The scene's script of that type, active or not, and the member named after the dot.</summary>
    private static (Component, string) Find(string target)
    {
        string[] parts = target.Split('.');
        // Matches the class's short name; when several scripts share a type, the first in
        // Engine.Components order wins.
        Component script = Engine.Components.FirstOrDefault(c => c.GetType().Name == parts[0]);
        if (script == null) Console.WriteLine("There is no " + parts[0] + " in the scene.");
        return (script, parts.Length > 1 ? parts[1] : string.Empty);
    }

    private static void Click(string rest)
    {
        string[] words = rest.Split(' ', 2);
        (Component script, string name) = Find(words[0]);
        MethodInfo method = script?.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance);
        if (method == null)
        {
            Console.WriteLine("Nothing to click: " + words[0]);
            return;
        }
        ParameterInfo[] parameters = method.GetParameters();
        // A method without parameters gets none; otherwise the text after the target, possibly
        // empty, is converted to the first parameter's type.
        object[] args = parameters.Length == 0 ? Array.Empty<object>() : new[] { Argument(words.Length > 1 ? words[1] : string.Empty, parameters[0].ParameterType) };
        try
        {
            method.Invoke(script, args);
        }
        catch (TargetInvocationException e)
        {
            // Exceptions from the clicked method arrive wrapped; logging the inner one keeps the
            // read loop running.
            Debug.LogException(e.InnerException);
        }
    }

    private static object Argument(string text, Type type)
    {
        if (type == typeof(int)) return int.Parse(text, CultureInfo.InvariantCulture);
        if (type == typeof(float)) return Number(text);
        if (type == typeof(bool)) return bool.Parse(text);
        // A Button is matched by object name; when none matches, a new Button on a fresh object
        // named after the text is passed, so the handler always gets one.
        if (type == typeof(Button)) return Engine.Components.OfType<Button>().FirstOrDefault(b => b.name == text) ?? new GameObject(text).AddComponent<Button>();
        return text;
    }

    private static void TypeText(string rest)
    {
        string[] words = rest.Split(' ', 2);
        (Component script, string name) = Find(words[0]);
        // The field must exist and currently hold an InputField; a missing script or field, or a
        // value of another type, falls to the message.
        if (script?.GetType().GetField(name)?.GetValue(script) is InputField field) field.text = words.Length > 1 ? words[1] : string.Empty;
        else Console.WriteLine("No input field " + words[0]);
    }

    private static void Show()
    {
        Transform ui = GameManager.instance.GetUIManager().transform;
        // Direct children of the UIManager's object are listed only when active themselves
        // (activeSelf).
        var panels = Enumerable.Range(0, ui.childCount).Select(ui.GetChild).Where(t => t.gameObject.activeSelf).Select(t => t.name);
        Console.WriteLine("panels: " + string.Join(", ", panels));
        foreach (Component c in Engine.Components)
        {
            // A Text counts when active and enabled, and a TextMesh when its object is active in
            // the hierarchy; other components give null and are skipped.
            string text = c is Text t && t.isActiveAndEnabled ? t.text : c is TextMesh m && m.gameObject.activeInHierarchy ? m.text : null;
            if (!string.IsNullOrEmpty(text)) Console.WriteLine("  " + c.name + ": " + text.Replace("\r\n", " / "));
        }
        Console.WriteLine("coins: " + GameManager.instance.coins);
        Transform ball = Engine.Components.OfType<DragBall>().First().transform;
        Camera camera = Camera.main;
        // The cast to Vector2 drops the depth from WorldToScreenPoint.
        Console.WriteLine("ball: " + (camera ? ((Vector2)camera.WorldToScreenPoint(ball.position)).ToString() : "no camera") + (ball.gameObject.activeInHierarchy ? string.Empty : " (not in play)"));
    }
}
