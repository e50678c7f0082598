// A plain stand-in for RimWorld and Unity, there so this mod builds and runs here.
using System;
using System.Globalization;
using System.Xml;

namespace Verse;

public interface IExposable
{
    void ExposeData();
}

public enum LoadSaveMode
{
    Inactive,
    Saving,
    LoadingVars
}

public static class Scribe
{
    public static LoadSaveMode mode;
    public static ScribeSaver saver = new ScribeSaver();
    public static ScribeLoader loader = new ScribeLoader();
}

/// <summary>Host: writes one XML file.</summary>
public class ScribeSaver
{
    private XmlDocument doc;
    private string filePath;

    public void InitSaving(string filePath, string documentElementName)
    {
        this.doc = new XmlDocument();
        this.doc.AppendChild(this.doc.CreateElement(documentElementName));
        this.filePath = filePath;
        Scribe.mode = LoadSaveMode.Saving;
    }

    /// <summary>
    /// Elements go straight under the root, so nested nodes cannot be written; RimWorld's saver can
    /// enter and leave child nodes.
    /// </summary>
    public void WriteElement(string elementName, string value) => this.doc.DocumentElement.AppendChild(this.doc.CreateElement(elementName)).InnerText = value;

    public void FinalizeSaving()
    {
        this.doc.Save(this.filePath);
        Scribe.mode = LoadSaveMode.Inactive;
    }
}

/// <summary>Host: reads one XML file.</summary>
public class ScribeLoader
{
    public XmlNode curXmlParent;

    public void InitLoading(string filePath)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(filePath);
        this.curXmlParent = doc.DocumentElement;
        Scribe.mode = LoadSaveMode.LoadingVars;
    }

    public void FinalizeLoading()
    {
        this.curXmlParent = null;
        Scribe.mode = LoadSaveMode.Inactive;
    }
}

public static class Scribe_Values
{
    public static void Look<T>(ref T value, string label, T defaultValue = default, bool forceSave = false)
    {
        if (Scribe.mode == LoadSaveMode.Saving && (forceSave || !Equals(value, defaultValue)))
        {
            Scribe.saver.WriteElement(label, Convert.ToString(value, CultureInfo.InvariantCulture));
        }
        else if (Scribe.mode == LoadSaveMode.LoadingVars)
        {
            XmlNode node = Scribe.loader.curXmlParent[label];
            value = node == null ? defaultValue : (T)Convert.ChangeType(node.InnerText, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}

public static class Scribe_Defs
{
    public static void Look<T>(ref T value, string label) where T : Def
    {
        if (Scribe.mode == LoadSaveMode.Saving && value != null)
        {
            Scribe.saver.WriteElement(label, value.defName);
        }
        else if (Scribe.mode == LoadSaveMode.LoadingVars)
        {
            XmlNode node = Scribe.loader.curXmlParent[label];
            value = node == null ? null : DefDatabase<T>.GetNamed(node.InnerText);
        }
    }
}
