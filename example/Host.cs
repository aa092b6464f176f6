// The example host's wiring helpers: what the Unity editor does when a scene is authored
// (creating objects, setting serialized fields, loading assets) done here in code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using RoboRyanTron.Unite2017.Events;
using UnityEngine;
using UnityEngine.Events;

public static class Host
{
    /// <summary>The content server's base address, from --server.</summary>
    public static string Server = "http://127.0.0.1:5080";

    /// <summary>The assets the scenes reference (src/Data, copied beside the binaries).</summary>
    public static string DataDir = Path.Combine(AppContext.BaseDirectory, "Data");

    /// <summary>The scenes' screens, listed by `show` while active.</summary>
    public static List<GameObject> Screens = new List<GameObject>();

    public static GameObject Make(string name, Transform parent = null, bool rect = true)
    {
        GameObject go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    public static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        T component = go.GetComponent<T>() ?? go.AddComponent<T>();
        foreach (var (field, value) in fields)
        {
            Set(component, field, value);
        }
        return component;
    }

    public static void Set(object target, string field, object value)
    {
        MemberInfo member = Member(target, field, true);
        if (member is FieldInfo f)
        {
            f.SetValue(target, value);
        }
        else
        {
            ((PropertyInfo)member).SetValue(target, value);
        }
    }

    public static T Get<T>(object target, string field)
    {
        MemberInfo member = Member(target, field, false);
        return (T)(member is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)member).GetValue(target));
    }

    /// <summary>The field, or else the (writable) property, of that name, whatever its access, searched up the type chain.</summary>
    static MemberInfo Member(object target, string name, bool write)
    {
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, all);
            if (f != null)
            {
                return f;
            }
            PropertyInfo p = t.GetProperty(name, all);
            if (p != null && (p.CanWrite || !write))
            {
                return p;
            }
        }
        throw new MissingFieldException(target.GetType().Name, name);
    }

    public static T Asset<T>(string jsonFile = null) where T : ScriptableObject
    {
        T asset = ScriptableObject.CreateInstance<T>();
        asset.name = jsonFile ?? typeof(T).Name;
        if (jsonFile != null)
        {
            JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(DataDir, jsonFile)), asset);
        }
        return asset;
    }

    /// <summary>A silent placeholder clip.</summary>
    public static AudioClip Clip(string name, float seconds = 0.5f)
    {
        return AudioClip.Create(name, (int)(seconds * 8000), 1, 8000, false);
    }

    /// <summary>Blank placeholder art.</summary>
    public static Texture2D Blank()
    {
        return new Texture2D(4, 4);
    }

    public static Sprite BlankSprite()
    {
        Texture2D texture = Blank();
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    /// <summary>A GameEventListener on <paramref name="on"/> joining the event to a handler.</summary>
    public static GameEventListener Listen(GameEvent gameEvent, UnityAction response, GameObject on)
    {
        GameEventListener listener = on.AddComponent<GameEventListener>();
        listener.Event = gameEvent;
        listener.Response = new UnityEvent();
        listener.Response.AddListener(response);
        return listener;
    }
}
