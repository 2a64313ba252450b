// Stand-in for NGUI: the widgets, event delegates and localization that the game's scripts use. The
// engine's messages (OnClick, OnPress, OnDragOver, OnDragOut) run the widgets' delegate lists.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    public EventDelegate(Callback call) { callback = call; }

    public void Execute() { callback(); }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (var del in list.ToList()) del.Execute();
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick() { EventDelegate.Execute(onClick); }
}

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public List<EventDelegate> onDragOver = new List<EventDelegate>();
    public List<EventDelegate> onDragOut = new List<EventDelegate>();

    void OnPress(bool pressed) { EventDelegate.Execute(pressed ? onPress : onRelease); }
    void OnClick() { EventDelegate.Execute(onClick); }
    void OnDragOver() { EventDelegate.Execute(onDragOver); }
    void OnDragOut() { EventDelegate.Execute(onDragOut); }
}

public class UISlider : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    float mValue;

    /// <summary>A new value runs onChange.</summary>
    public float value
    {
        get { return mValue; }
        set
        {
            if (mValue == value) return;
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UILabel : MonoBehaviour
{
    public string text;
    public int width;
}

/// <summary>Fades the alpha from 'from' to 'to' over 'duration' seconds once PlayForward is called.</summary>
public class TweenAlpha : MonoBehaviour
{
    public float from = 0f, to = 1f, duration = 1f;
    public float value;
    float factor;
    bool playing;

    public void PlayForward() { playing = true; }

    public void ResetToBeginning()
    {
        factor = 0f;
        value = from;
    }

    void Update()
    {
        if (!playing) return;
        factor = Math.Min(1f, factor + Time.deltaTime / duration);
        value = from + (to - from) * factor;
        playing = factor < 1f;
    }
}

/// <summary>Reads Resources/Localization.csv beside the game: a header, then KEY,TEXT lines.</summary>
public static class Localization
{
    static Dictionary<string, string> table;

    public static string Get(string key)
    {
        if (table == null)
        {
            table = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.csv")).Skip(1)
                .Select(line => line.Split(',', 2)).Where(cells => cells.Length == 2).ToDictionary(cells => cells[0], cells => cells[1]);
        }
        return table.TryGetValue(key, out var text) ? text : key;
    }
}
