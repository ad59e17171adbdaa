// The scenes and views that Unity would load from its serialized files: each <Scene>Builder.cs adds its
// scene with `static readonly bool mRegistered = Register(name, Build);` (and views with RegisterView).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    public static readonly string[] SceneNames =
    {
        Constant.StartScene, Constant.CatchScene, Constant.MainScene, Constant.TrainScene,
        Constant.MatingScene, Constant.BattleScene, "TestSkill"
    };

    static Dictionary<string, Action> mScenes;
    static Dictionary<string, Func<GameObject>> mViews;

    static bool Register(string scene, Action build)
    {
        (mScenes ??= new Dictionary<string, Action>())[scene] = build;
        return true;
    }

    static bool RegisterView(string path, Func<GameObject> make)
    {
        (mViews ??= new Dictionary<string, Func<GameObject>>())[path] = make;
        return true;
    }

    /// <summary>
    /// Hands every scene (a blank one with a camera where no builder exists yet) and view to the engine.
    /// </summary>
    public static void RegisterAll()
    {
        Dictionary<string, Action> scenes = mScenes ?? new Dictionary<string, Action>();
        foreach (string name in SceneNames)
        {
            if (!scenes.ContainsKey(name))
            {
                StandIn.Engine.RegisterScene(name, BuildBlank);
            }
        }
        foreach (var scene in scenes)
        {
            StandIn.Engine.RegisterScene(scene.Key, scene.Value);
        }
        if (mViews != null)
        {
            foreach (var view in mViews)
            {
                StandIn.Engine.RegisterView(view.Key, view.Value);
            }
        }
    }

    public static void BuildBlank()
    {
        MainCamera();
    }

    public static Camera MainCamera()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        return camera.AddComponent<Camera>();
    }

    /// <summary>
    /// A UI node under parent (every transform of the stand-in is a RectTransform).
    /// </summary>
    public static GameObject Node(string name, Transform parent, bool active = true)
    {
        GameObject node = new GameObject(name);
        if (parent != null)
        {
            node.transform.SetParent(parent, false);
        }
        node.SetActive(active);
        return node;
    }

    public static T Node<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Node(name, parent, active).AddComponent<T>();
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Node<Text>(name, parent);
        label.text = text;
        return label;
    }

    public static Button ButtonNode(string name, Transform parent, string label, UnityAction click)
    {
        Button button = Node<Button>(name, parent);
        button.gameObject.AddComponent<Image>();
        if (label != null)
        {
            Label("Text", button.transform, label);
        }
        button.onClick.AddListener(click);
        return button;
    }
}
