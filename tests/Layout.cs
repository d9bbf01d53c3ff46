using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Test helper: the objects a scene would hold (scene files are engine assets and are not here), laid out with the
/// inspector fields the scene wires, and the private members that only the engine or a prefab's button reaches.
/// </summary>
public static class Layout
{
    /// <summary>The objects the running test laid out at the root; Clear destroys them.</summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>The "MainCanvas" the lobby's screens sit under.</summary>
    public static GameObject canvas;

    public static void Clear()
    {
        roots.ForEach(UnityEngine.Object.Destroy);
        roots.Clear();
        Engine.Frames(1);
    }

    /// <summary>What every lobby screen reaches for: the main canvas, the top bar, the section backgrounds and
    /// the help pages.</summary>
    public static void Lobby()
    {
        Clear();
        UIManager.instance.SingleTonInit();
        canvas = Root("MainCanvas");
        canvas.tag = "MainCanvas";
        Make<UI_top>("UI_top");
        var bg = Make<UI_SectionBgChang>("SectionBg");
        bg.section_control_bg = new List<UI_SectionBgChang.SectionControlBG>();
        for (int i = 0; i < 12; i++)
            bg.section_control_bg.Add(new UI_SectionBgChang.SectionControlBG { section_obj = new GameObject("bg" + i, typeof(Image)) });
        Make<OutGameGuideManager>("OutGameGuideManager").table_info = new OutGameGuideManager.OutGameGuideTable[0];
    }

    /// <summary>LobbyManager with its character and set positions, and the main section it opens.</summary>
    public static LobbyManager LobbyManager()
    {
        var go = Root("LobbyManager");
        go.SetActive(false);
        var lm = go.AddComponent<LobbyManager>();
        lm.charPos = new[] { Child(go, "p0").transform, Child(go, "p1").transform, Child(go, "p2").transform };
        lm.setPos = new[] { Child(go, "s0").transform, Child(go, "s1").transform, Child(go, "s2").transform };
        Make<UISectionMainManagement>("UISectionMainManagement", false);
        go.SetActive(true);
        return lm;
    }

    public static GameObject Root(string name)
    {
        var go = new GameObject(name);
        roots.Add(go);
        return go;
    }

    public static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>T on an inactive object (a screen under the main canvas), its fields wired, then woken unless
    /// active is false.</summary>
    public static T Make<T>(string name, bool active = true) where T : Component
    {
        var go = typeof(UiCtrl).IsAssignableFrom(typeof(T)) ? Child(canvas, name) : Root(name);
        go.SetActive(false);
        T c = Wire(go.AddComponent<T>());
        if (c is UISectionBase)
            Tabs((UISectionBase)(object)c);
        go.SetActive(active);
        return c;
    }

    /// <summary>Gives each empty GameObject/Component field (and array of them, 4 long) an object of its own;
    /// a list field gets a scroll list, a button its graphic.</summary>
    public static T Wire<T>(T c) where T : Component
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object v = f.GetValue(c);
            if (v != null && !(v is UnityEngine.Object && (UnityEngine.Object)v == null))
                continue;
            Type e = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            if (e != typeof(GameObject) && e != typeof(DynamicScrollView) && !(typeof(Component).IsAssignableFrom(e) && !e.IsAbstract))
                continue;
            Func<int, object> one = i =>
            {
                GameObject child = Child(c.gameObject, f.Name + (f.FieldType.IsArray ? i.ToString() : ""));
                if (e == typeof(GameObject)) return child;
                if (e == typeof(Transform)) return child.transform;
                if (e == typeof(DynamicScrollView)) return ScrollList(child, null);
                if (typeof(Selectable).IsAssignableFrom(e)) child.AddComponent<Image>();
                return child.AddComponent(e);
            };
            if (!f.FieldType.IsArray)
                f.SetValue(c, one(0));
            else
            {
                var a = Array.CreateInstance(e, 4);
                for (int i = 0; i < 4; i++) a.SetValue(one(i), i);
                f.SetValue(c, a);
            }
        }
        return c;
    }

    /// <summary>A section's tab buttons, each with its graphic and a label with its outline.</summary>
    public static void Tabs(UISectionBase section)
    {
        for (int i = 0; i < section.buttons.Length; i++)
        {
            var tab = Child(section.gameObject, "tab" + i);
            tab.AddComponent<Image>();
            var label = Child(tab, "label");
            label.AddComponent<MultiLanguageLabel>();
            label.AddComponent<CustomOutline>();
            section.buttons[i] = new UISectionBase.TabInfo { button = tab.AddComponent<UICustomButton>() };
        }
    }

    /// <summary>A tab button's click, as UICustomButton fires it.</summary>
    public static void Tab(UISectionBase section, int i)
    {
        UICustomButton.current = section.buttons[i].button;
        section.buttons[i].button.onCustomClick.Invoke();
    }

    /// <summary>A list view on go as the scene holds it: viewport, content and a row prototype (with item, wired).</summary>
    public static DynamicScrollView ScrollList(GameObject go, Type item)
    {
        bool was = go.activeSelf;
        go.SetActive(false);
        var view = go.AddComponent<DynamicVScrollView>();
        var rect = go.GetComponent<ScrollRect>();
        rect.viewport = Child(go, "Viewport").AddComponent<RectTransform>();
        rect.content = Child(rect.viewport.gameObject, "Content").AddComponent<RectTransform>();
        var row = Child(go, "Row");
        view.itemPrototype = row.AddComponent<RectTransform>();
        if (item != null)
            Wire((Component)row.AddComponent(item));
        go.SetActive(was);
        return view;
    }

    /// <summary>The popup a handler queued last (its prefab does not exist headless), taken off the queue.</summary>
    public static T Queued<T>() where T : PopupData
    {
        var queue = (List<PopupData>)Get(PopupManager.Instance, "_dialogQueue");
        var popup = (T)queue[queue.Count - 1];
        queue.RemoveAt(queue.Count - 1);
        return popup;
    }

    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>A method the engine calls by name (Awake, OnGUI...) or a button's handler.</summary>
    public static object Call(object target, string method, params object[] args)
    {
        return target.GetType().GetMethod(method, Any).Invoke(target, args);
    }

    public static object Get(object target, string field)
    {
        return target.GetType().GetField(field, Any).GetValue(target);
    }

    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, Any).SetValue(target, value);
    }
}
