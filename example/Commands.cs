/*
 * Drives the example game from typed text. Boot registers the three scenes, loads the first one
 * and runs one engine frame. Execute then splits each line into words and sends them to Wait, Tap
 * or ShowScreen. Tap finds an active object by name and searches its components for a method with
 * FindMethod. It converts any argument with TryConvert and calls the method by reflection. Execute
 * notes how many entries Engine.exceptions held before the command and reports each entry added
 * during it, so a script's failure appears next to the command that caused it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The example's typed commands: `wait S` runs simulated time, `tap OBJECT METHOD [ARG]` calls what a
/// button, an event trigger, a collider's OnMouseDown or the system would call, and `screen` prints what
/// the player sees as text.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Call this before the first Execute: it resets the engine, registers the scenes, loads scene
    /// 0 and advances one frame, so commands start from a loaded scene.
    /// </summary>
    public static void Boot()
    {
        Engine.Reset();
        SceneManager.AddScene("splash", SplashScene.Build);
        SceneManager.AddScene("menu", MenuScene.Build);
        SceneManager.AddScene("level", LevelScene.Build);
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    /// <summary>
    /// Runs one command line and gives what it prints: nothing for wait and tap, the screen for screen,
    /// and one `error:` line for each problem, including exceptions the game's scripts threw meanwhile.
    /// </summary>
    public static string Execute(string line)
    {
        // A null separator splits on any whitespace and RemoveEmptyEntries drops the gaps, so "
        // tap  Play   OnClick " becomes three words.
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines whose first word starts with # print nothing and do not read the
        // exception list.
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return string.Empty;
        }
        // Snapshot of the exception count: with 2 entries before and 3 after, only entry 2 is
        // reported for this command.
        int reported = Engine.exceptions.Count;
        string result;
        try
        {
            switch (words[0])
            {
                case "wait":
                    result = Wait(words);
                    break;
                case "tap":
                    result = Tap(words);
                    break;
                case "screen":
                    result = ShowScreen();
                    break;
                default:
                    result = "error: unknown command '" + words[0] + "' (wait S, tap OBJECT METHOD [ARG], screen)";
                    break;
            }
        }
        catch (Exception e)
        {
            // Exceptions thrown straight out of a handler become one error line here instead of
            // leaving Execute.
            result = "error: " + Describe(e);
        }
        StringBuilder output = new StringBuilder(result);
        for (int i = reported; i < Engine.exceptions.Count; i++)
        {
            // The newline is added only when something is already written, so an empty result
            // followed by one exception gives a single line with no leading break.
            if (output.Length > 0)
            {
                output.Append('\n');
            }
            output.Append("error: ").Append(Describe(Engine.exceptions[i]));
        }
        return output.ToString();
    }

    private static string Wait(string[] words)
    {
        // InvariantCulture makes "1.5" parse the same on every locale; zero or negative seconds
        // are passed to Engine.Run unchanged.
        if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            return "error: wait needs seconds, e.g. wait 1.5";
        }
        Engine.Run(seconds);
        return string.Empty;
    }

    private static string Tap(string[] words)
    {
        if (words.Length < 3)
        {
            return "error: tap needs OBJECT METHOD [ARG]";
        }
        string objectName = words[1];
        string methodName = words[2];
        // The words after METHOD are joined again with single spaces, so "hello   world" arrives
        // as "hello world". Null, rather than empty, marks that no argument was given.
        string argument = words.Length > 3 ? string.Join(" ", words, 3, words.Length - 3) : null;

        // GameObject.Find skips inactive objects, which is why the error below says "active".
        GameObject target = GameObject.Find(objectName);
        if (target == null)
        {
            return "error: no active object named '" + objectName + "'";
        }
        // Components are tried in GetComponents order, and the first one with a usable method is
        // the only one called.
        foreach (Component component in target.GetComponents<Component>())
        {
            MethodInfo method = FindMethod(component.GetType(), methodName, argument != null);
            if (method == null)
            {
                continue;
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] arguments = new object[parameters.Length];
            // A parameterless method gets an empty array. With one parameter, a missing argument
            // is still converted, as null.
            if (parameters.Length == 1)
            {
                if (!TryConvert(argument, parameters[0].ParameterType, out arguments[0]))
                {
                    return "error: " + methodName + " takes a " + parameters[0].ParameterType.Name + ", not '" + argument + "'";
                }
            }
            try
            {
                method.Invoke(component, arguments);
            }
            catch (TargetInvocationException e)
            {
                // Reflection wraps an exception thrown inside the method in
                // TargetInvocationException, so the inner exception is unwrapped to report the
                // script's own error.
                return "error: " + Describe(e.InnerException ?? e);
            }
            return string.Empty;
        }
        return "error: no component of '" + objectName + "' has a method " + methodName;
    }

    /// <summary>
    /// The method of that name declared by the type or one of its bases, whatever its access, preferring
    /// the overload that fits the argument count; methods with more than one parameter never fit.
    /// </summary>
    private static MethodInfo FindMethod(Type type, string name, bool hasArgument)
    {
        MethodInfo fallback = null;
        // The walk goes from the component's type up through its bases and stops before object, so
        // methods declared on object such as ToString never match.
        for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
        {
            // DeclaredOnly checks each method once, at the type that declares it, including
            // private methods of base types.
            foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Generic method definitions are skipped because Invoke cannot call them without
                // type arguments.
                if (method.Name != name || method.IsGenericMethodDefinition)
                {
                    continue;
                }
                int count = method.GetParameters().Length;
                if (count == (hasArgument ? 1 : 0))
                {
                    return method;
                }
                // Remembers the first method with zero or one parameter. For "tap X Jump 5" when
                // only Jump() exists, Jump() runs and the argument is dropped; when only Jump(int)
                // exists and no argument is given, Jump receives 0.
                if (count <= 1 && fallback == null)
                {
                    fallback = method;
                }
            }
        }
        return fallback;
    }

    private static bool TryConvert(string text, Type type, out object value)
    {
        value = null;
        if (type == typeof(string))
        {
            // A string parameter accepts a missing argument as the empty string.
            value = text ?? string.Empty;
            return true;
        }
        if (text == null)
        {
            // Without text, value types get their default (0, 0f, false) and reference types get
            // null, so one-parameter methods can be tapped without an argument.
            value = type.IsValueType ? Activator.CreateInstance(type) : null;
            return true;
        }
        // Only int, float and bool are parsed from text; any other type, or text that does not
        // parse, returns false and Tap prints its type error.
        if (type == typeof(int) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
        {
            value = i;
            return true;
        }
        if (type == typeof(float) && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
        {
            value = f;
            return true;
        }
        if (type == typeof(bool) && bool.TryParse(text, out bool b))
        {
            value = b;
            return true;
        }
        return false;
    }

    private static string ShowScreen()
    {
        // The first line is always the active scene's name.
        StringBuilder output = new StringBuilder(SceneManager.GetActiveScene().name);
        IEnumerable<GameObject> objects = Engine.Objects;
        // Two passes over the same objects: every shown text first, then every shown button, each
        // in Engine.Objects order. isActiveAndEnabled leaves out disabled components and objects
        // in inactive hierarchies.
        foreach (GameObject go in objects)
        {
            TMP_Text text = go.GetComponent<TMP_Text>();
            if (text != null && text.isActiveAndEnabled)
            {
                output.Append('\n').Append(go.name).Append(": ").Append(Visible(text));
            }
        }
        foreach (GameObject go in objects)
        {
            Button button = go.GetComponent<Button>();
            if (button != null && button.isActiveAndEnabled)
            {
                output.Append('\n').Append(go.name).Append(": ").Append(button.interactable ? "on" : "off");
            }
        }
        // These three lines are added on every screen, whatever the scene.
        output.Append("\ncoins: ").Append(CoinManager.coins);
        output.Append("\nstage: ").Append(GameData.GetActualLevelId()).Append('-').Append(GameData.GetActualSectionId());
        output.Append("\ncar: ").Append(GameData.GetActualCarIndex());
        return output.ToString();
    }

    /// <summary>
    /// The part of the text that shows: characters past maxVisibleCharacters (only the typed story sets it)
    /// are cut, and line breaks are written as \n so each text stays on one line.
    /// </summary>
    private static string Visible(TMP_Text text)
    {
        string s = text.text ?? string.Empty;
        // For example, "Hello world" with maxVisibleCharacters 5 prints "Hello".
        if (s.Length > text.maxVisibleCharacters)
        {
            s = s.Substring(0, text.maxVisibleCharacters);
        }
        // \r is removed before the \n escape, so a CRLF break prints as a single \n.
        return s.Replace("\r", string.Empty).Replace("\n", "\\n");
    }

    private static string Describe(Exception e)
    {
        // Only the first stack frame is kept. An exception that was never thrown has no stack
        // trace and prints without the parentheses.
        string frame = e.StackTrace?.Split('\n')[0].Trim() ?? string.Empty;
        return e.GetType().Name + ": " + e.Message + (frame.Length > 0 ? " (" + frame + ")" : string.Empty);
    }
}
