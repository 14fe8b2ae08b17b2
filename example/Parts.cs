// The start: blank placeholders for a scene's objects.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes each scene object as a new GameObject with one added component, optionally parented, and
/// remembers which method each button stands for.
/// </summary>
public static class Parts
{
    /// <summary>
    /// Each button object that the scenes build, with the method that its click calls.
    /// </summary>
    static readonly List<KeyValuePair<string, GameObject>> clicks = new List<KeyValuePair<string, GameObject>>();

    public static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    public static RectTransform Panel(string name, Transform parent = null, bool active = true)
    {
        var panel = Add<RectTransform>(name, parent);
        panel.gameObject.SetActive(active);
        return panel;
    }

    public static Text Label(string name, Transform parent)
    {
        return Panel(name, parent).gameObject.AddComponent<Text>();
    }

    public static Button Button(string name, Transform parent, string click)
    {
        var button = Panel(name, parent).gameObject.AddComponent<Button>();
        // The pair goes into a static list that outlives a scene load; Buttons prunes it.
        clicks.Add(new KeyValuePair<string, GameObject>(click, button.gameObject));
        return button;
    }

    /// <summary>
    /// The loaded scene's button objects whose click calls the method.
    /// </summary>
    public static IEnumerable<GameObject> Buttons(string method)
    {
        // Unity's == counts a destroyed object as null, so buttons of a scene that is gone are
        // dropped here before the lookup.
        clicks.RemoveAll(c => c.Value == null);
        return clicks.Where(c => c.Key == method).Select(c => c.Value);
    }

    public static BoxCollider Box(string name, Transform parent, Vector3 position, Vector3 size, bool trigger = true)
    {
        var box = Add<BoxCollider>(name, parent);
        box.transform.localPosition = position;
        box.size = size;
        // Boxes are triggers unless told otherwise; in these scenes only the roof passes false.
        box.isTrigger = trigger;
        return box;
    }

    public static T Box<T>(string name, Transform parent, Vector3 position, Vector3 size) where T : Component, new()
    {
        // The component goes on the box's own object, so it receives that box's trigger messages.
        return Box(name, parent, position, size).gameObject.AddComponent<T>();
    }
}
