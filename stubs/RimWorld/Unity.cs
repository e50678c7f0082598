// A plain stand-in for RimWorld and Unity, there so this mod builds and runs here.
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine;

public struct Vector2
{
    public float x;
    public float y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }
}

public struct Vector3
{
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }
}

public struct Rect
{
    public float x;
    public float y;
    public float width;
    public float height;

    public Rect(float x, float y, float width, float height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }

    public float xMin { get => this.x; set { this.width += this.x - value; this.x = value; } }
    public float yMin { get => this.y; set { this.height += this.y - value; this.y = value; } }

    public bool Contains(Vector2 point) => point.x >= this.x && point.x < this.x + this.width && point.y >= this.y && point.y < this.y + this.height;
}

public class Texture2D
{
    public string name;
}

public static class Time
{
    /// <summary>
    /// Time is counted from this class's initialization, not from application start as in Unity.
    /// </summary>
    private static readonly Stopwatch clock = Stopwatch.StartNew();

    public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
}

public static class Mathf
{
    public static float Max(float a, float b) => a > b ? a : b;
}

/// <summary>Groups move the origin that the current event's mouse position is measured from.</summary>
public static class GUI
{
    private static readonly Stack<Rect> groups = new Stack<Rect>();

    public static void BeginGroup(Rect position)
    {
        groups.Push(position);
        Event.current.mousePosition = new Vector2(Event.current.mousePosition.x - position.x, Event.current.mousePosition.y - position.y);
    }

    public static void EndGroup()
    {
        Rect position = groups.Pop();
        Event.current.mousePosition = new Vector2(Event.current.mousePosition.x + position.x, Event.current.mousePosition.y + position.y);
    }
}

public enum EventType
{
    MouseDown = 0,
    KeyDown = 4,
    Repaint = 7,
    Layout = 8
}

/// <summary>The GUI event being handled; the host sets it before each GUI pass.</summary>
public class Event
{
    public static Event current = new Event();
    public EventType type = EventType.Layout;
    public Vector2 mousePosition;
    public char character;
}
