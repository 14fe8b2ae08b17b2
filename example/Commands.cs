// The start: the commands that stand in for the player's taps, swipes and keys.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Commands
{
    /// <summary>
    /// Metres a second that `run` moves the player's runner, standing in for the run animation.
    /// </summary>
    public const float RunPace = 8;

    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "":
                break;
            case "wait":
                for (int i = (int)Math.Round(float.Parse(arg) / Engine.FrameStep); i > 0 && !Engine.quit; i--)
                {
                    Engine.Frame();
                }
                break;
            case "key":
                Engine.Press(Enum.Parse<KeyCode>(arg));
                Engine.Frame();
                break;
            case "swipe":
                Swipe(arg);
                break;
            case "name":
                UnityEngine.Object.FindObjectOfType<GMAInputField>().EndEdit(arg);
                break;
            case "run":
                RunFor(float.Parse(arg));
                break;
            case "fall":
                var player = Player();
                player.transform.position = player.transform.position + Vector3.down * 10;
                Engine.Frame();
                break;
            default:
                Button(words[0], arg);
                break;
        }
    }

    static ParkourController Player()
    {
        return UnityEngine.Object.FindObjectsOfType<ParkourController>().First(p => p.GetComponent<AI>() == null);
    }

    static void RunFor(float metres)
    {
        var player = Player();
        var body = player.GetComponent<CharacterController>();
        while (metres > 0 && Time.timeScale > 0 && player)
        {
            float step = Math.Min(metres, RunPace * Engine.FrameStep * Time.timeScale);
            body.Move(Vector3.forward * step);
            metres -= step;
            Engine.Frame();
        }
    }

    /// <summary>
    /// A press and release on the active swipe area, a fifth of the screen's height apart.
    /// </summary>
    static void Swipe(string direction)
    {
        var area = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().OfType<IPointerUpHandler>().First();
        var start = new Vector2(500, 900);
        float d = 0.2f * Screen.height;
        var end = direction == "up" ? new Vector2(start.x, start.y + d) : direction == "down" ? new Vector2(start.x, start.y - d)
            : direction == "left" ? new Vector2(start.x - d, start.y) : new Vector2(start.x + d, start.y);
        ((IPointerDownHandler)area).OnPointerDown(new PointerEventData { position = start });
        area.OnPointerUp(new PointerEventData { position = end });
    }

    /// <summary>
    /// A button: calls the public method of that name, with its int or string argument, on the
    /// first active behaviour of the scene that has it.
    /// </summary>
    static void Button(string method, string arg)
    {
        foreach (var b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (m != null)
            {
                var args = m.GetParameters().Select(p => arg == null ? p.DefaultValue : p.ParameterType == typeof(int) ? (object)int.Parse(arg) : arg).ToArray();
                m.Invoke(b, args);
                return;
            }
        }
        Console.WriteLine("No button " + method);
    }
}
