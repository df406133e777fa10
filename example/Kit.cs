// Builds scene objects in code, as Unity's scene files would hold them, and binds the public
// references that the scene leaves empty to the objects of that name (Unity's serialized references).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Creates scene objects from slash-separated paths under a parent, reusing any part of the path
/// that already exists, and attaches each component type at most once per object, so a later call
/// on the same path extends earlier work. The control helpers build on that and can add persistent
/// listeners or write fields by name through reflection. Once the scene is built, BindAll walks
/// every root breadth-first and fills each game script's public GameObject or Component field that
/// is still empty with an object of the same name. It searches the script's own subtree before the
/// whole scene, and the fields it cannot fill are printed and returned.
/// </summary>
public static class Kit
{
    // 按路径建物体（已有的沿用），返回最末一个
    public static GameObject Obj(Transform parent, string path, bool active = true)
    {
        Transform current = parent;
        GameObject go = null;
        // Each segment is looked up only among the current object's direct children. A missing
        // segment is created there, so Obj(canvas, "bg/ConfirmText") reuses an existing bg and
        // creates only ConfirmText.
        foreach (string part in path.Split('/'))
        {
            // current is null only for the first segment when parent is null, so that segment
            // always becomes a new root object.
            Transform found = current == null ? null : current.Find(part);
            if (found == null)
            {
                go = new GameObject(part);
                if (current != null)
                {
                    go.transform.SetParent(current);
                }
                found = go.transform;
            }
            current = found;
            go = found.gameObject;
        }
        // Only the last object gets the active flag; intermediate objects keep their state.
        // Calling Obj again on an existing path with the default shows that object again.
        go.SetActive(active);
        return go;
    }

    public static T Node<T>(Transform parent, string path, bool active = true) where T : Component, new()
    {
        GameObject go = Obj(parent, path, active);
        T c = go.GetComponent<T>();
        // Returning an existing component keeps repeated calls on one path from stacking
        // duplicates.
        return c != null ? c : go.AddComponent<T>();
    }

    public static Text Txt(Transform parent, string path, string text = "", bool active = true)
    {
        Text t = Node<Text>(parent, path, active);
        // The text is written on every call, so reusing a path without text clears it to the empty
        // string.
        t.text = text;
        return t;
    }

    // 按钮，带一个名为 Text 的文字；target.method(args) 为 Inspector 里设置的监听
    public static Button Btn(Transform parent, string path, string label = null, UnityEngine.Object target = null, string method = null, params object[] args)
    {
        Button b = Node<Button>(parent, path);
        // The Image goes on the same object as the Button, because both calls resolve the same
        // path.
        Node<Image>(parent, path);
        if (label != null)
        {
            // The label becomes the child path/Text, which is where Player.Screen lists it.
            Txt(b.transform, "Text", label);
        }
        if (target != null)
        {
            b.onClick.AddPersistentListener(target, method, args);
        }
        return b;
    }

    public static Toggle Tgl(Transform parent, string path, string label = null, ToggleGroup group = null, UnityEngine.Object target = null, string method = null, params object[] args)
    {
        Toggle t = Node<Toggle>(parent, path);
        // The group is assigned even when it is null, which clears any group set by an earlier
        // call on the same object.
        t.group = group;
        if (label != null)
        {
            Txt(t.transform, "Label", label);
        }
        if (target != null)
        {
            t.onValueChanged.AddPersistentListener(target, method, args);
        }
        return t;
    }

    public static void Hook(UnityEventBase e, UnityEngine.Object target, string method, params object[] args)
    {
        e.AddPersistentListener(target, method, args);
    }

    public static InputField Input(Transform parent, string path, string text = "")
    {
        InputField f = Node<InputField>(parent, path);
        f.text = text;
        return f;
    }

    public static Slider Sld(Transform parent, string path, float max = 100)
    {
        Slider s = Node<Slider>(parent, path);
        s.maxValue = max;
        return s;
    }

    // 遮挡面板：显示时盖住 over 之下比它先画的一切（Unity 的画布后画的在上，面板的图片挡住指针）
    public static void Cover(GameObject panel, Transform over)
    {
        panel.AddComponent<Cover>().over = over;
    }

    // 数据字段（物品表、故事文本、日期、速度、预制体）按名字设置
    public static void Set(object target, string field, object value)
    {
        // Non-public and static fields are included so private serialized fields can be set. When
        // no field has that name, GetField returns null and the SetValue call throws
        // NullReferenceException.
        FieldInfo f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        f.SetValue(target, value);
    }

    // 未设置的公有引用按名字（不分大小写）绑定：先在自身子树中广度优先，再在全场景
    public static List<string> BindAll()
    {
        List<string> unbound = new List<string>();
        List<GameObject> all = new List<GameObject>();
        foreach (GameObject root in Engine.Roots)
        {
            all.AddRange(BreadthFirst(root));
        }
        foreach (GameObject go in all)
        {
            // GetComponentsInChildren also returns components of descendants, including inactive
            // ones. The check below keeps only go's own components and skips Unity's built-in
            // types, so only game scripts are bound.
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (mb.gameObject != go || mb.GetType().Assembly == typeof(MonoBehaviour).Assembly)
                {
                    continue;
                }
                // Only public instance fields are considered.
                foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    bool isRef = typeof(GameObject) == f.FieldType || typeof(Component).IsAssignableFrom(f.FieldType);
                    // Empty arrays of Unity objects are never filled, only reported. An array that
                    // already has a value matches neither branch and is left alone.
                    if (f.FieldType.IsArray && f.GetValue(mb) == null && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        unbound.Add(mb.GetType().Name + "." + f.Name);
                        continue;
                    }
                    // The cast to UnityEngine.Object makes != use Unity's equality, so a destroyed
                    // object counts as empty and gets rebound.
                    if (!isRef || f.GetValue(mb) as UnityEngine.Object != null)
                    {
                        continue;
                    }
                    // The nearest match wins. In ToBuyPanel's breadth-first list, bg comes before
                    // DescriptionPanel, so a field named close would get bg/Close rather than
                    // DescriptionPanel/Close. Only if the subtree has no match does the search
                    // fall back to the whole scene in root order.
                    object found = Lookup(BreadthFirst(go), f) ?? Lookup(all, f);
                    if (found == null)
                    {
                        unbound.Add(mb.GetType().Name + "." + f.Name);
                    }
                    else
                    {
                        f.SetValue(mb, found);
                    }
                }
            }
        }
        foreach (string u in unbound)
        {
            Console.Error.WriteLine("unbound: " + u);
        }
        return unbound;
    }

    /// <summary>
    /// Names match regardless of case. For a component field, a same-named object without that
    /// component is passed over, and the search goes on to the next candidate.
    /// </summary>
    private static object Lookup(List<GameObject> candidates, FieldInfo f)
    {
        foreach (GameObject c in candidates)
        {
            if (!string.Equals(c.name, f.Name, StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }
            if (f.FieldType == typeof(GameObject))
            {
                return c;
            }
            Component comp = c.GetComponent(f.FieldType);
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    public static List<GameObject> BreadthFirst(GameObject root)
    {
        // The list serves as its own queue: each object's children are appended as the index
        // reaches it. The root comes first, then depth 1, then depth 2, and inactive objects are
        // included.
        List<GameObject> list = new List<GameObject> { root };
        for (int i = 0; i < list.Count; i++)
        {
            Transform t = list[i].transform;
            for (int j = 0; j < t.childCount; j++)
            {
                list.Add(t.GetChild(j).gameObject);
            }
        }
        return list;
    }

    public static string PathOf(GameObject go)
    {
        // Sibling objects with the same name get the same path, which is why Player tells them
        // apart with a #n suffix.
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
        {
            path = t.gameObject.name + "/" + path;
        }
        return path;
    }
}

// 场景里遮挡面板的标记（见 Kit.Cover、Player.Covered）
public class Cover : MonoBehaviour
{
    public Transform over;
}
