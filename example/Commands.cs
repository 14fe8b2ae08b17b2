// The start: the commands that stand in for the player's taps, swipes and keys.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// Metres a second that `run` moves a runner at its animator's speed 1, standing in for the
    /// run animation's root motion.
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
                UnityEngine.Object.FindObjectOfType<GMAInputField>().EndEdit(arg ?? string.Empty);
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

    /// <summary>
    /// The player's runner: the one that no AI drives.
    /// </summary>
    public static ParkourController Player()
    {
        return UnityEngine.Object.FindObjectsOfType<ParkourController>().First(p => p.GetComponent<AI>() == null);
    }

    /// <summary>
    /// Frame by frame, every runner in the Run state moves forward at running pace times its
    /// animator's speed, until the player's runner has covered the metres; it ends early when
    /// time stands still or the player's runner is not running.
    /// </summary>
    static void RunFor(float metres)
    {
        var player = Player();
        while (metres > 0 && Time.timeScale > 0 && player && Running(player))
        {
            foreach (var runner in UnityEngine.Object.FindObjectsOfType<ParkourController>().Where(Running))
            {
                float step = RunPace * Engine.FrameStep * Time.timeScale * runner.animator.speed;
                if (runner == player)
                {
                    step = Math.Min(metres, step);
                    metres -= step;
                }
                runner.GetComponent<CharacterController>().Move(Vector3.forward * step);
            }
            Engine.Frame();
        }
    }

    /// <summary>
    /// Whether the runner's animator is in the Run state.
    /// </summary>
    public static bool Running(ParkourController runner)
    {
        return runner.animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Run");
    }

    /// <summary>
    /// A press and release on the topmost active swipe area, the last one drawn (the tutorial's
    /// lies over the game's), a fifth of the screen's height apart.
    /// </summary>
    static void Swipe(string direction)
    {
        var area = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().OfType<IPointerUpHandler>().LastOrDefault();
        if (area == null)
        {
            Console.WriteLine("No swipe area");
            return;
        }
        var start = new Vector2(500, 900);
        float d = 0.2f * Screen.height;
        var end = direction == "up" ? new Vector2(start.x, start.y + d) : direction == "down" ? new Vector2(start.x, start.y - d)
            : direction == "left" ? new Vector2(start.x - d, start.y) : new Vector2(start.x + d, start.y);
        ((IPointerDownHandler)area).OnPointerDown(new PointerEventData { position = start });
        area.OnPointerUp(new PointerEventData { position = end });
    }

    /// <summary>
    /// A button: calls the public method of that name, with its int or string argument, on the
    /// first active behaviour of the scene that has it. Where the scene has button objects for
    /// that method, one of them must be shown and interactable.
    /// </summary>
    static void Button(string method, string arg)
    {
        var buttons = Parts.Buttons(method);
        if (buttons.Any() && !buttons.Any(b => b.activeInHierarchy && b.GetComponent<Button>().interactable))
        {
            Console.WriteLine("Can't press " + method);
            return;
        }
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
