// The start's scene registration: what each scene holds (its root objects and the project's components on them),
// as the jobs infer it. Scenes are not written as engine files; everything not wired here comes from the
// engine's scene-data rule (blank placeholders).
using UnityEngine;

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

    /// <summary>Adds a root object with one component of the project's, for a scene build.</summary>
    static T Root<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }
}
