// A plain stand-in for RimWorld and Unity, there so this mod builds and runs here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using RimWorld;

namespace Verse;

/// <summary>
/// Host: loads one mod folder as the game does: its assemblies, its Defs/ into DefDatabase,
/// then the [DefOf] classes. Fields and classes this stand-in does not model are skipped.
/// </summary>
public static class LoadedModManager
{
    public static string RootDir;
    public static List<Type> AllTypes;

    public static void LoadMod(string rootDir)
    {
        Log.Errors.Clear();
        LoadedModManager.RootDir = Path.GetFullPath(rootDir);
        LoadedModManager.AllTypes = typeof(Def).Assembly.GetTypes().ToList();
        foreach (string file in Directory.GetFiles(Path.Combine(LoadedModManager.RootDir, "Assemblies"), "*.dll"))
        {
            LoadedModManager.AllTypes.AddRange(Assembly.Load(AssemblyName.GetAssemblyName(file)).GetTypes());
        }
        List<Action> crossRefs = new List<Action>();
        foreach (string file in Directory.GetFiles(Path.Combine(LoadedModManager.RootDir, "Defs"), "*.xml", SearchOption.AllDirectories))
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            foreach (XmlElement node in doc.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                Type defType = FindType(node.Name);
                // Abstract nodes are skipped and ParentName is never read, so a def keeps only
                // what its own node sets; RimWorld also fills it from its parent.
                if (node.GetAttribute("Abstract") == "True" || defType == null || !typeof(Def).IsAssignableFrom(defType))
                {
                    continue;
                }
                object def = ReadObject(node, defType, crossRefs);
                typeof(DefDatabase<>).MakeGenericType(defType).GetMethod("Add").Invoke(null, new[] { def });
            }
        }
        crossRefs.ForEach(resolve => resolve());
        foreach (Type type in AllTypes.Where(t => t.IsDefined(typeof(DefOfAttribute), false)))
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                field.SetValue(null, GetDef(field.FieldType, field.Name));
            }
        }
    }

    /// <summary>One instance of every concrete subclass of T loaded, as the game makes map and world components.</summary>
    public static List<T> MakeAll<T>(object owner) => AllTypes.Where(t => t.IsSubclassOf(typeof(T)) && !t.IsAbstract).Select(t => (T)Activator.CreateInstance(t, owner)).ToList();

    public static Type FindType(string name) => AllTypes.FirstOrDefault(t => t.FullName == name || (!name.Contains(".") && t.Name == name));

    private static object GetDef(Type defType, string defName) => typeof(DefDatabase<>).MakeGenericType(defType).GetMethod("GetNamed").Invoke(null, new object[] { defName, true });

    private static object ReadObject(XmlNode node, Type type, List<Action> crossRefs)
    {
        string className = (node as XmlElement)?.GetAttribute("Class");
        if (!string.IsNullOrEmpty(className))
        {
            type = FindType(className);
            if (type == null)
            {
                // An unknown Class gives null here, and callers then drop the value with no error,
                // where RimWorld logs one.
                return null;
            }
        }
        if (type == typeof(string))
        {
            return node.InnerText;
        }
        if (type == typeof(Type))
        {
            return FindType(node.InnerText);
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, node.InnerText);
        }
        if (type.IsPrimitive)
        {
            return Convert.ChangeType(node.InnerText, type, CultureInfo.InvariantCulture);
        }
        object obj = Activator.CreateInstance(type);
        if (obj is IList list)
        {
            Type itemType = type.GetGenericArguments()[0];
            foreach (XmlElement child in node.ChildNodes.OfType<XmlElement>())
            {
                object item = ReadObject(child, itemType, crossRefs);
                if (itemType.IsInstanceOfType(item))
                {
                    list.Add(item);
                }
            }
            return obj;
        }
        MethodInfo custom = type.GetMethod("LoadDataFromXmlCustom");
        if (custom != null)
        {
            custom.Invoke(obj, new object[] { node });
            return obj;
        }
        foreach (XmlElement child in node.ChildNodes.OfType<XmlElement>())
        {
            FieldInfo field = type.GetField(child.Name);
            if (field == null)
            {
                // An element with no matching field is passed over silently, where RimWorld logs
                // an XML error.
                continue;
            }
            if (typeof(Def).IsAssignableFrom(field.FieldType))
            {
                crossRefs.Add(() => field.SetValue(obj, GetDef(field.FieldType, child.InnerText)));
                continue;
            }
            object value = ReadObject(child, field.FieldType, crossRefs);
            if (value != null && field.FieldType.IsInstanceOfType(value))
            {
                field.SetValue(obj, value);
            }
        }
        return obj;
    }
}
