// Stand-in for the engine's part (example/): loads the first scene, runs the frames and takes typed input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Firebase.Messaging;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: loads the first scene, then reads one command a line from standard input
/// and runs one frame after each.
/// </summary>
static class Program
{
    /// <summary>
    /// Press looks for types only in this assembly, the one that holds GameManager.
    /// </summary>
    static readonly Assembly game = typeof(GameManager).Assembly;

    static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Loader");
        // One frame runs after the first scene loads, before any command is read.
        EngineHost.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                continue;
            }
            // Each command is echoed with "> " so its output can be told apart from the next
            // command's.
            Console.WriteLine("> " + line);
            Execute(line);
        }
    }

    static void Execute(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // words[0] always exists, because Main skips blank lines. rest is the line after the first
        // word, with its inner spacing kept, for "type" and "where".
        var rest = line.Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "wait":
                // The frame after the switch is the last frame of the wait, so this loop runs one
                // fewer. With a frame time of 0.02, "wait 0.1" gives 5 frames: 4 here and 1 below.
                // A wait that rounds to 0 or 1 still gets that one frame.
                for (int frames = Mathf.RoundToInt(Float(words[1]) / EngineHost.FrameTime); frames > 1; frames--)
                {
                    EngineHost.Frame();
                }
                break;
            case "press":
                EngineHost.MouseDown = words[1] != "none";
                // "press left" and "press right" hold the mouse a quarter or three quarters across
                // the screen, halfway up. "press none" releases it. Any word other than "right"
                // aims at the left quarter.
                EngineHost.MousePosition = new Vector3(words[1] == "right" ? Screen.width * .75f : Screen.width * .25f, Screen.height / 2f, 0);
                break;
            case "tilt":
                EngineHost.Acceleration = new Vector3(Float(words[1]), 0, 0);
                break;
            case "key":
                // The key name must be a KeyCode member, or Enum.Parse throws. The key is held for
                // exactly one frame, and the return skips the frame after the switch.
                var key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
                EngineHost.Keys.Add(key);
                EngineHost.Frame();
                EngineHost.Keys.Remove(key);
                return;
            case "hit":
                var a = Find(words[1]);
                // The second object defaults to "Ball". Contact is skipped when either object is
                // missing; Find has already printed which one.
                var b = Find(words.Length > 2 ? words[2] : "Ball");
                if (a != null && b != null)
                {
                    EngineHost.Contact(a, b);
                }
                break;
            case "type":
                // The first active InputField in hierarchy order gets the rest of the line.
                var input = Active<InputField>().FirstOrDefault();
                EngineHost.Run(() => input.text = rest);
                break;
            case "message":
                Message(words.Skip(1));
                break;
            case "screen":
                PrintScreen();
                break;
            case "where":
                Where(rest);
                break;
            default:
                // Any other first word is taken as a press, such as
                // "LevelsPanel.OnClickBackButton".
                Press(words[0], words.Skip(1).ToArray());
                break;
        }
        // Every command except "key" ends with one frame.
        EngineHost.Frame();
    }

    static float Float(string text)
    {
        // Invariant culture, so "0.5" reads the same under any machine locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The first live object of that name in hierarchy order (a clone's "(Clone)" aside).
    /// </summary>
    static GameObject Find(string name)
    {
        // Only objects active in the hierarchy count. "(Clone)" is dropped so that an instantiated
        // copy answers to its prefab's name.
        var found = EngineHost.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name.Replace("(Clone)", "") == name);
        if (found == null)
        {
            Console.WriteLine(name + " not found");
        }
        return found;
    }

    static IEnumerable<T> Active<T>() where T : Component
    {
        return EngineHost.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>());
    }

    /// <summary>
    /// A button press: Type[#n].Method [args] calls the method on the n-th active script of that type, or
    /// a static method, and clicks that script's object. Only the game's scripts and its static handler
    /// classes are reached, with plain arguments (numbers, text, true/false, enum names).
    /// </summary>
    static void Press(string target, string[] args)
    {
        // Splitting at the last dot keeps a namespaced name whole:
        // "MainMenu.MenuPanel.OnClickLevelsButton" gives the type "MainMenu.MenuPanel". With no
        // dot the type name is empty, no type matches, and the press is reported as unknown.
        int dot = target.LastIndexOf('.');
        var typeName = dot < 0 ? "" : target.Substring(0, dot);
        var methodName = target.Substring(dot + 1);
        // The number after '#' counts from 1, so "LevelsPanel#2.Init" is the second active
        // LevelsPanel.
        int index = 1;
        if (typeName.Contains('#'))
        {
            index = int.Parse(typeName.Substring(typeName.IndexOf('#') + 1));
            typeName = typeName.Substring(0, typeName.IndexOf('#'));
        }
        // A type matches by its full or short name. Apart from scripts, only GeneralButtons and
        // ConsoleProDebug are allowed, for their static handlers.
        var types = game.GetTypes().Where(t => (t.FullName == typeName || t.Name == typeName)
            && (typeof(MonoBehaviour).IsAssignableFrom(t) || t == typeof(GeneralButtons) || t == typeof(ConsoleProDebug))).ToList();
        object[] values = null;
        // Overloads are tried in reflection order. The first one wins if the argument count fits,
        // the remaining parameters have defaults, and the arguments convert. values is set inside
        // the filter, and FirstOrDefault stops at the match, so values holds that method's
        // arguments.
        var method = types.SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static))
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length >= args.Length
                && m.GetParameters().Skip(args.Length).All(p => p.HasDefaultValue)
                && (values = Values(m.GetParameters(), args)) != null);
        if (method == null)
        {
            Console.WriteLine("No such press: " + string.Join(" ", args.Prepend(target)));
            return;
        }
        object instance = null;
        if (!method.IsStatic)
        {
            // This picks the n-th live component of any matching type, counted in hierarchy order
            // across all objects.
            instance = Active<MonoBehaviour>().Where(c => types.Any(t => t.IsInstanceOfType(c))).Skip(index - 1).FirstOrDefault();
            if (instance == null)
            {
                Console.WriteLine("No active " + typeName + " #" + index);
                return;
            }
        }
        // Click handlers run only for an instance method; a static method has no object to click.
        EngineHost.Run(() =>
        {
            method.Invoke(instance, values);
            if (instance is Component clicked)
            {
                foreach (var handler in clicked.GetComponents<IPointerClickHandler>())
                {
                    handler.OnPointerClick(new PointerEventData(EventSystem.current));
                }
            }
        });
    }

    /// <summary>
    /// The arguments for those parameters, or null when one is not of a plain type or doesn't read as one.
    /// </summary>
    static object[] Values(ParameterInfo[] parameters, string[] args)
    {
        // Missing trailing arguments take the parameter's default; the caller has already checked
        // that each has one.
        var values = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            var type = parameters[i].ParameterType;
            if (i >= args.Length)
            {
                values[i] = parameters[i].DefaultValue;
            }
            else if (type.IsEnum && Enum.IsDefined(type, args[i]))
            {
                // Enums are read only by a defined member name. A number given for an enum
                // parameter falls to the last branch and fails the match.
                values[i] = Enum.Parse(type, args[i]);
            }
            else if (type == typeof(string))
            {
                values[i] = args[i];
            }
            else if (type.IsPrimitive)
            {
                try
                {
                    // A bad or out-of-range number returns null, so the next overload can be
                    // tried.
                    values[i] = System.Convert.ChangeType(args[i], type, CultureInfo.InvariantCulture);
                }
                catch (Exception e) when (e is FormatException || e is OverflowException)
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
        return values;
    }

    /// <summary>
    /// A push message arrives: title and body make its notification, the other pairs its data.
    /// </summary>
    static void Message(IEnumerable<string> pairs)
    {
        var message = new FirebaseMessage();
        foreach (var pair in pairs)
        {
            var key = pair.Substring(0, pair.IndexOf('='));
            // Underscores stand for spaces, since the command line is split on spaces:
            // "title=Game_over" gives "Game over". A repeated key keeps the last value.
            var value = pair.Substring(key.Length + 1).Replace('_', ' ');
            if (key == "title" || key == "body")
            {
                // A notification exists only when a title or body is given; otherwise only data is
                // sent.
                message.Notification = message.Notification ?? new FirebaseNotification();
                if (key == "title") message.Notification.Title = value; else message.Notification.Body = value;
            }
            else
            {
                message.Data[key] = value;
            }
        }
        EngineHost.Run(() => FirebaseMessaging.Deliver(message));
    }

    /// <summary>
    /// The active texts, buttons and input fields, in hierarchy order.
    /// </summary>
    static void PrintScreen()
    {
        foreach (var component in Active<Component>())
        {
            // One parent level is shown, to tell apart same-named objects such as each panel's
            // "Text".
            var name = (component.transform.parent != null ? component.transform.parent.name + "/" : "") + component.name;
            // Each component prints its own line, so a button's label Text appears separately from
            // the button.
            if (component is InputField field)
            {
                Console.WriteLine("InputField " + name + ": " + field.text);
            }
            else if (component is Button button)
            {
                Console.WriteLine("Button " + name + (button.interactable ? "" : " (not interactable)"));
            }
            else if (component is Text text)
            {
                Console.WriteLine("Text " + name + ": " + text.text);
            }
        }
    }

    static void Where(string name)
    {
        var go = Find(name);
        if (go == null)
        {
            return;
        }
        var transform = go.transform;
        var line = go.name + " position " + transform.position + " rotation " + transform.eulerAngles + " scale " + transform.localScale;
        // A SpriteRenderer's sprite is preferred, with an Image's sprite as the fallback.
        var sprite = go.GetComponent<SpriteRenderer>()?.sprite ?? go.GetComponent<Image>()?.sprite;
        if (sprite != null)
        {
            line += " sprite " + sprite.name;
        }
        var camera = go.GetComponent<Camera>();
        if (camera != null)
        {
            // Invariant formatting keeps the decimal point fixed.
            line += " size " + camera.orthographicSize.ToString(CultureInfo.InvariantCulture);
        }
        var textMesh = go.GetComponent<TextMesh>();
        if (textMesh != null)
        {
            line += " text " + textMesh.text;
        }
        Console.WriteLine(line);
    }
}
