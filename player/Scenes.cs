// The scenes the Unity editor would hold (their scene files are not written): each builder creates
// only the objects and editor-set fields that the game's scripts find by name or are handed.
using Lean.Touch;
using TinyFrameWork;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public static void Register()
    {
        SceneManager.Register("Loading", () => new GameObject("Loading").AddComponent<Loading>());
        SceneManager.Register("Main", BuildMain);
    }

    /// <summary>
    /// SceneWorld is scaled so that the scene camera's orthographic size (the zoom, 1.6 and up)
    /// spans a few floors; the floors (floorBase -900 inside building) line up with the room rows.
    /// </summary>
    static void BuildMain()
    {
        GameObject world = new GameObject("SceneWorld");
        world.transform.localScale = new Vector3(0.002f, 0.002f, 1f);
        Child(world, "building").transform.localPosition = new Vector3(0, 900, 0);
        Child(world, "room");
        new GameObject("Lean Touch").AddComponent<LeanTouch>();

        GameObject cameraObj = Child(world, "Main Camera");
        cameraObj.tag = "MainCamera";
        cameraObj.transform.localPosition = new Vector3(1000, 450, -1000);
        Camera sceneCamera = cameraObj.AddComponent<Camera>();
        sceneCamera.orthographicSize = 1.6f;
        cameraObj.AddComponent<LeanCameraZoomSmooth>();
        cameraObj.AddComponent<AlignCamera>();
        cameraObj.AddComponent<CameraMove>();

        GameObject uiRoot = new GameObject("UI Root");
        uiRoot.AddComponent<UIManager>();
        GameObject uiCameraObj = Child(uiRoot, "Camera");
        Camera uiCamera = uiCameraObj.AddComponent<Camera>();
        uiCameraObj.AddComponent<UICamera>();
        // The rooms are NGUI widgets in the scene: the scene camera turns the pointer into their world.
        UICamera.currentCamera = sceneCamera;

        GameObject managers = new GameObject("GameManager");
        GameManager game = managers.AddComponent<GameManager>();
        game.SceneCamera = sceneCamera;
        game.UICamera = uiCamera;
        managers.AddComponent<TimeManager>();
        managers.AddComponent<BuildManager>();
        managers.AddComponent<SoundManager>();
        managers.AddComponent<AdUtil>();
        managers.AddComponent<InputManager>();
        // Peeps are placed in the rooms' coordinates.
        Child(world, "peeps").AddComponent<PeepsManager>();

        GameObject music = new GameObject("BgSound");
        music.AddComponent<AudioSource>();
        music.SetActive(false);
        music.AddComponent<BgSound>().mBgSounds = new[] { Resources.Load<AudioClip>("Sound/bgm1"), Resources.Load<AudioClip>("Sound/bgm2") };
        music.SetActive(true);

        // The overlays start transparent, as the editor holds their colour: the scripts change it only in their own hours.
        SpriteRenderer sun = new GameObject("SunLight").AddComponent<SpriteRenderer>(), moon = new GameObject("MoonLight").AddComponent<SpriteRenderer>();
        sun.color = moon.color = Color.clear;
        sun.gameObject.AddComponent<SunLight>();
        moon.gameObject.AddComponent<MoonLight>();
        new GameObject("AppStore").AddComponent<AppStore>();
        new GameObject("GameMonoHelper").AddComponent<GameMonoHelper>();
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localScale = Vector3.one;
        return go;
    }
}
