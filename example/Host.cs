/*
 * Drives the game from text commands. Execute and Run split a line into words, then either advance
 * the engine by whole frames, fake input (drag, touch, key), print the visible UI text, request
 * quit, or treat the first word as a reflection path into a type or a live component. For a
 * reflection path, FindType and Instance resolve the first segment and Member walks the rest.
 * Convert parses the arguments and Format renders what comes back. After every command the host
 * checks Engine.QuitRequested and, once only, runs the quit messages and sets Stopped.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of what Unity does: runs frames of 1/30 s and turns command lines into the
/// taps, drags, touches and keys that the scripts receive. It holds no game logic.
/// </summary>
public class Host
{
    public const float FrameTime = 1f / 30f;

    /// <summary>
    /// DeclaredOnly makes GetMember see one class at a time, so Member walks the base types itself.
    /// NonPublic lets commands reach private members.
    /// </summary>
    const BindingFlags AnyMember = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;

    readonly TextWriter output;

    public Host(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>True once Application.Quit has run its quit messages and saved.</summary>
    public bool Stopped { get; private set; }

    /// <summary>Runs one command line; an error is printed and the host goes on.</summary>
    public bool Execute(string line)
    {
        try
        {
            Run(line);
        }
        catch (Exception e)
        {
            // A method called through reflection wraps the script's own exception in
            // TargetInvocationException, so the inner one's message is the one printed.
            output.WriteLine("error: " + (e is TargetInvocationException t ? t.InnerException : e).Message);
        }
        // Returns false once quit has run, which lets a read loop end on the same command that
        // stopped the host.
        return !Stopped;
    }

    /// <summary>Runs one command line; an error is thrown.</summary>
    public void Run(string line)
    {
        // Blank lines and extra spaces or tabs are dropped, so an empty command does nothing and
        // never reaches the quit check.
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "wait":
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "drag":
                Drag(words);
                break;
            case "touch":
                // The words after "touch" are read as x y pairs, so "touch 10 20 30 40" gives the
                // points (10,20) and (30,40). An odd trailing word is ignored, and "touch" alone
                // sets no touches.
                Input.SetTouches(Enumerable.Range(0, (words.Length - 1) / 2)
                    .Select(i => new Vector2(Number(words[1 + i * 2]), Number(words[2 + i * 2]))).ToArray());
                break;
            case "key":
                Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                break;
            case "print":
                Print();
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                // Any other first word is a target path such as "Type#1.field.method".
                Call(words[0], words.Skip(1).ToArray());
                break;
        }
        // The check follows every command because a quit command or a script's own
        // Application.Quit may set the flag. Stopped keeps RunQuit from running twice.
        if (Engine.QuitRequested && !Stopped)
        {
            Engine.RunQuit();
            Stopped = true;
        }
    }

    public void Wait(float seconds)
    {
        // The time is rounded to whole frames: 0.5 s is 15 frames and 0.01 s is 0. The loop also
        // stops at the frame in which quit is requested.
        int frames = (int)Math.Round(seconds / FrameTime);
        for (int i = 0; i < frames && !Engine.QuitRequested; i++)
            Engine.Step(FrameTime);
    }

    /// <summary>Mouse down on the object, the mouse moved to the point with OnMouseDrag, one frame, mouse up.</summary>
    void Drag(string[] words)
    {
        var dragged = (Component)Instance(words[1]);
        // With four or more words the mouse goes to the given x y. Otherwise the third word names
        // a second object, and its world position is used.
        Input.mousePosition = words.Length > 3
            ? new Vector3(Number(words[2]), Number(words[3]), 0f)
            : ((Component)Instance(words[2])).transform.position;
        dragged.SendMessage("OnMouseDown");
        dragged.SendMessage("OnMouseDrag");
        // One frame runs between the drag and the release, so Update and coroutines see the held
        // mouse before OnMouseUp.
        Engine.Step(FrameTime);
        dragged.SendMessage("OnMouseUp");
    }

    void Print()
    {
        // Only active texts with content are listed, each as its hierarchy path. Newlines are
        // escaped so that every text stays on one output line.
        foreach (var text in Engine.Components.OfType<Text>())
            if (text.gameObject.activeInHierarchy && text.text.Length > 0)
                output.WriteLine(PathOf(text.transform) + ": " + text.text.Replace("\n", "\\n"));
    }

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    /// <summary>Type[#n].member[.member…] [args]: calls a method, or sets or prints a field or property.</summary>
    void Call(string target, string[] args)
    {
        string[] path = target.Split('.');
        // Instance gives null when the type is no component, and then only static members can be
        // used. For example, "PlayerData.Jewel 500" sets a static value.
        object current = Instance(path[0]);
        Type type = FindType(path[0].Split('#')[0]);
        for (int i = 1; i < path.Length; i++)
        {
            bool last = i == path.Length - 1;
            // Only the last segment is matched by argument count. Earlier segments pass -1, which
            // no method has, so they always resolve to a field or property.
            MemberInfo member = Member(current?.GetType() ?? type, path[i], last ? args.Length : -1);
            // Static members need no instance; an instance member with no live component throws.
            object owner = IsStatic(member) ? null : current ?? throw new InvalidOperationException("no live " + type.Name);
            if (member is MethodInfo method)
            {
                object result = method.Invoke(owner, method.GetParameters().Select((p, n) => Convert(args[n], p.ParameterType)).ToArray());
                if (method.ReturnType != typeof(void)) output.WriteLine(Format(result));
                return;
            }
            // A field or property with arguments is set. Without arguments its value becomes the
            // next object to walk, and the final value is printed at the end.
            if (last && args.Length > 0)
            {
                if (member is FieldInfo field) field.SetValue(owner, Convert(args[0], field.FieldType));
                else ((PropertyInfo)member).SetValue(owner, Convert(args[0], ((PropertyInfo)member).PropertyType));
                return;
            }
            current = member is FieldInfo f ? f.GetValue(owner) : ((PropertyInfo)member).GetValue(owner);
            type = member is FieldInfo ff ? ff.FieldType : ((PropertyInfo)member).PropertyType;
        }
        output.WriteLine(Format(current));
    }

    /// <summary>The n-th live component of the type (creation order), or null for a type that is no component.</summary>
    static object Instance(string word)
    {
        string[] parts = word.Split('#');
        Type type = FindType(parts[0]);
        // "Planet#2" picks the third live Planet in creation order; without '#' the first is used.
        int index = parts.Length > 1 ? int.Parse(parts[1]) : 0;
        if (!typeof(Component).IsAssignableFrom(type)) return null;
        // An index past the end gives null, which the caller reports as "no live" for instance
        // members.
        return Engine.Components.Where(type.IsInstanceOfType).ElementAtOrDefault(index);
    }

    /// <summary>
    /// A type of the game or of the engine stand-in. The billing stand-in is left out: no command
    /// may switch it to pay.
    /// </summary>
    static Type FindType(string name)
    {
        // The game assembly is searched before the engine assembly, and the first simple-name
        // match wins, so a game type hides an engine type of the same name.
        var types = typeof(GameManager).Assembly.GetTypes().Concat(typeof(Engine).Assembly.GetTypes())
            .Where(t => t.Namespace != "UnityEngine.Purchasing");
        return types.FirstOrDefault(t => t.Name == name) ?? throw new InvalidOperationException("no type " + name);
    }

    static MemberInfo Member(Type type, string name, int argumentCount)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            var members = t.GetMember(name, AnyMember);
            // A method whose parameter count matches beats a field or property of the same name.
            // The nearest class in the hierarchy is tried first.
            var method = members.OfType<MethodInfo>().FirstOrDefault(m => m.GetParameters().Length == argumentCount);
            if (method != null) return method;
            var value = members.FirstOrDefault(m => m is FieldInfo || m is PropertyInfo);
            if (value != null) return value;
        }
        throw new InvalidOperationException("no member " + name + " in " + type.Name);
    }

    static bool IsStatic(MemberInfo member) => member switch
    {
        MethodInfo m => m.IsStatic,
        FieldInfo f => f.IsStatic,
        PropertyInfo p => (p.GetMethod ?? p.SetMethod).IsStatic,
        _ => false
    };

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static object Convert(string word, Type type)
    {
        if (type == typeof(string)) return word;
        if (type == typeof(int)) return int.Parse(word);
        if (type == typeof(float)) return Number(word);
        if (type == typeof(bool)) return bool.Parse(word);
        // Enum names are matched ignoring case.
        if (type.IsEnum) return Enum.Parse(type, word, true);
        // Vectors are written with commas and no spaces, since spaces separate words: "1,2" gives
        // Vector3(1,2,0).
        float[] v = word.Split(',').Select(Number).ToArray();
        if (type == typeof(Vector2)) return new Vector2(v[0], v[1]);
        if (type == typeof(Vector3)) return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f);
        throw new InvalidOperationException("cannot read " + word + " as " + type.Name);
    }

    static string Format(object value) => value switch
    {
        null => "null",
        UnityEngine.Object o when o == null => "null",
        string s => s,
        IEnumerable list => "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]",
        _ => value.ToString()
    };
}
