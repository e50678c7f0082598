// A plain stand-in for RimWorld and Unity, there so this mod builds and runs here.
// Nothing is rendered: what would be drawn is kept in lists for the host to read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Verse.Sound;

namespace Verse;

public abstract class Window
{
    public bool forcePause;
    public bool absorbInputAroundWindow;
    public bool closeOnAccept = true;
    public bool closeOnCancel = true;
    public SoundDef soundAppear;
    public SoundDef soundClose;
    public SoundDef soundAmbient;

    public virtual Vector2 InitialSize => new Vector2(500f, 500f);

    public abstract void DoWindowContents(Rect inRect);

    public virtual void Close(bool doCloseSound = true) => Find.WindowStack.TryRemove(this, doCloseSound);

    public virtual void PostClose()
    {
    }
}

public class WindowStack
{
    public List<Window> Windows = new List<Window>();
    public bool GameStartDialogOpen;

    public void Add(Window window)
    {
        this.Windows.Add(window);
        window.soundAppear?.PlayOneShotOnCamera();
    }

    public bool TryRemove(Window window, bool doCloseSound = true)
    {
        if (!this.Windows.Remove(window))
        {
            return false;
        }
        if (doCloseSound)
        {
            window.soundClose?.PlayOneShotOnCamera();
        }
        window.PostClose();
        return true;
    }

    public void Notify_GameStartDialogOpened() => this.GameStartDialogOpen = true;

    public void Notify_GameStartDialogClosed() => this.GameStartDialogOpen = false;

    /// <summary>Host: draws every open window once with the current event, in a rect of its size.</summary>
    public void WindowStackOnGUI()
    {
        foreach (Window window in this.Windows.ToList())
        {
            window.DoWindowContents(new Rect(0f, 0f, window.InitialSize.x, window.InitialSize.y));
        }
    }
}

public class Dialog_NodeTree : Window
{
    protected string title;
    protected DiaNode curNode;
    public Action closeAction;
    protected float minOptionsAreaHeight;

    /// <summary>
    /// delayInteractivity and radioMode are ignored here; RimWorld's dialog uses delayInteractivity
    /// to hold off clicks for a moment after opening.
    /// </summary>
    public Dialog_NodeTree(DiaNode nodeRoot, bool delayInteractivity = false, bool radioMode = false, string title = null)
    {
        this.title = title;
        this.GotoNode(nodeRoot);
    }

    public void GotoNode(DiaNode node)
    {
        node.options.ForEach(option => option.dialog = this);
        this.curNode = node;
    }

    public override void DoWindowContents(Rect inRect) => Widgets.Label(inRect, this.curNode.text);

    public override void PostClose()
    {
        base.PostClose();
        this.closeAction?.Invoke();
    }
}

public class DiaNode
{
    public string text;
    public List<DiaOption> options = new List<DiaOption>();

    public DiaNode(string text) => this.text = text;
}

/// <summary>An option of a dialog; a mouse-down on it activates it.</summary>
public class DiaOption
{
    public string text = "OK";
    public bool resolveTree;
    public SoundDef clickSound;
    public Dialog_NodeTree dialog;

    public float OptOnGUI(Rect rect, bool active = true)
    {
        float height = Text.CalcHeight(this.text, rect.width);
        if (active && Event.current.type == EventType.MouseDown && new Rect(rect.x, rect.y, rect.width, height).Contains(Event.current.mousePosition))
        {
            this.clickSound?.PlayOneShotOnCamera();
            if (this.resolveTree)
            {
                this.dialog.Close();
            }
        }
        return height;
    }
}

/// <summary>Draws controls: each texture and label drawn is kept for the host to read.</summary>
public static class Widgets
{
    public static readonly List<(Rect rect, Texture2D texture)> drawnTextures = new List<(Rect, Texture2D)>();
    public static readonly List<string> drawnLabels = new List<string>();

    public static void DrawTextureFitted(Rect outerRect, Texture2D tex, float scale) => drawnTextures.Add((outerRect, tex));

    public static string TextArea(Rect rect, string text, bool readOnly = false) => !readOnly && Event.current.type == EventType.KeyDown && Event.current.character != '\0' ? text + Event.current.character : text;

    public static void DrawTitleBG(Rect rect)
    {
    }

    public static void Label(Rect rect, string label) => drawnLabels.Add(label);

    /// <summary>
    /// Only moves the mouse origin to outRect; scrollPosition and viewRect are ignored, so nothing
    /// scrolls, unlike RimWorld.
    /// </summary>
    public static void BeginScrollView(Rect outRect, ref Vector2 scrollPosition, Rect viewRect, bool showScrollbars = true) => GUI.BeginGroup(outRect);

    public static void EndScrollView() => GUI.EndGroup();
}

public enum GameFont
{
    Tiny,
    Small
}

public static class Text
{
    public static GameFont Font = GameFont.Small;

    public static float LineHeight => 22f;

    /// <summary>
    /// Estimates 7 pixels per character and 22 per line instead of measuring the font: a
    /// 30-character line in width 100 takes ceil(2.1) = 3 lines, 66 pixels.
    /// </summary>
    public static float CalcHeight(string text, float width) => text.Split('\n').Sum(line => Math.Max(1, (int)Math.Ceiling(line.Length * 7f / width))) * Text.LineHeight;
}

/// <summary>Finds the mod's content: Textures/&lt;path&gt;.png under its folder.</summary>
public static class ContentFinder<T> where T : class
{
    public static T Get(string itemPath, bool reportFailure = true)
    {
        if (File.Exists(Path.Combine(LoadedModManager.RootDir, "Textures", itemPath + ".png")))
        {
            return new Texture2D { name = itemPath } as T;
        }
        if (reportFailure)
        {
            Log.Error("Could not load " + typeof(T).Name + " at " + itemPath);
        }
        return null;
    }
}

public static class GenUI
{
    public static Rect AtZero(this Rect rect) => new Rect(0f, 0f, rect.width, rect.height);
}

public struct TargetInfo
{
}
