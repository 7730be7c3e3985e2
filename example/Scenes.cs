// The scenes as the Unity project would hold them, built in code: each area in its Scene.<Area>.cs, the rest blank placeholders.
using UnityEngine;

public static partial class Scenes
{
    public const string Main = "Main";
    public const string Road = "SlimeRoad";

    public static void Register()
    {
        // Resources are registered before any scene builder is handed over, so builders that load
        // by path, such as the slime sounds, find them.
        RegisterResources();
        EngineHost.RegisterScene(Main, BuildMain);
        // The road scene builds only the road area, then fills its blanks as Main does.
        EngineHost.RegisterScene(Road, () => { BuildRoad(); Blank.FillScene(); });
    }

    static void BuildMain()
    {
        BuildSlime();
        BuildMaker();
        BuildPainting();
        BuildPhotoPiano();
        BuildHelix();
        BuildGlass();
        BuildRoadButton();
        BuildRewards();
        BuildMisc();
        // Runs after every area, so it sees all they built.
        Blank.FillScene();
    }

    static void RegisterResources()
    {
        RegisterSlimeResources();
        RegisterMakerResources();
        RegisterHelixResources();
        RegisterGlassResources();
        RegisterRoadResources();
        RegisterRewardsResources();
        RegisterMiscResources();
    }

    /// <summary>
    /// C# drops a partial method that has no implementation, along with every call to it, so an
    /// area without its own file is skipped silently.
    /// </summary>
    static partial void BuildSlime();
    static partial void BuildMaker();
    static partial void BuildPainting();
    static partial void BuildPhotoPiano();
    static partial void BuildHelix();
    static partial void BuildGlass();
    static partial void BuildRoad();
    static partial void BuildRoadButton();
    static partial void BuildRewards();
    static partial void BuildMisc();
    static partial void RegisterSlimeResources();
    static partial void RegisterMakerResources();
    static partial void RegisterHelixResources();
    static partial void RegisterGlassResources();
    static partial void RegisterRoadResources();
    static partial void RegisterRewardsResources();
    static partial void RegisterMiscResources();

    /// A new object named name under parent (or at the root) holding a T.
    public static T Add<T>(string name, Component parent = null) where T : Component
    {
        var go = new GameObject(name);
        // Unity's bool conversion of parent is false for null, so the object then stays at the
        // root; worldPositionStays false keeps its local position at zero.
        if (parent) go.transform.SetParent(parent.transform, false);
        // Returns a component the new object already has, such as its Transform, instead of adding
        // a second one; Add<Transform> relies on this.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// The scene's one T.
    public static T Get<T>() where T : Component => (T)Host.Instance(typeof(T).FullName);
}
