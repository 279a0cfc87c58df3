// The start's scene registration: what each scene holds (its root objects and the project's components on them),
// as the jobs infer it. Scenes are not written as engine files; everything not wired here comes from the
// engine's scene-data rule (blank placeholders).
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void RegisterAll()
    {
        RegisterBoot();
        RegisterLobby();
        RegisterBr();
    }

    static partial void RegisterBoot();
    static partial void RegisterLobby();
    static partial void RegisterBr();
    // The main lobby's panel controllers (profile, name, avatar, gifts, transactions, history, wallet), added to
    // MainLobbyScene and MainLobbyVerticalScene by their builds, some in the More-options overlay.
    static partial void AddLobbyPanels(MoreOptionController moreOption);
    // BrGameScene's round views (playing, result, focus handling), added by its build.
    static partial void AddRoundViews();

    /// <summary>A child object of a scene build, under the parent's transform, with these components.</summary>
    static GameObject Child(Component parent, string name, params Type[] components)
    {
        GameObject child = new GameObject(name, components);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>One toggle group on the owner: a Toggle child for each name, put in the owner's field of that name.</summary>
    static void Toggles(Component owner, params string[] names)
    {
        ToggleGroup group = owner.gameObject.AddComponent<ToggleGroup>();
        foreach (string name in names)
        {
            Toggle toggle = Child(owner, name).AddComponent<Toggle>();
            toggle.group = group;
            Host.SetField(owner, name, toggle);
        }
    }

    /// <summary>Adds a root object with one component of the project's, for a scene build.</summary>
    static T Root<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }
}
