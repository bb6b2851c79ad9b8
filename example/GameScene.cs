/*
 * Builds every object the game scripts look up, in this order: the hole with its slider, effects,
 * texts and layer mask; the joystick and game controller; the canvas with the gameplay popup; the
 * sound, vibration, data, camera and pooling managers; six items; and the network manager. Private
 * serialized fields are filled by reflection through Set, and public ones are assigned directly.
 * Make creates active objects, so a behaviour's Awake runs inside Make, before its fields are
 * filled. The hole alone stays inactive until the end, so its scripts wake only once everything
 * else exists. Host.Clear runs first, so each new GameScene starts from an empty scene, tween list
 * and spawn list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game scene in code, as the Unity scene holds it. The example and the tests start from it.
/// </summary>
public class GameScene
{
    public const int ItemLayer = 6;

    public HoleController hole;
    public FloatingJoystick joystick;
    public GameController game;
    public PopupGameplay popup;
    public CustomNetworkMn network;
    /// <summary>
    /// The six items in creation order, so index i holds types[i] and sits at x = 2i - 5.
    /// </summary>
    public List<ItemController> items = new List<ItemController>();

    public GameScene()
    {
        Host.Clear();
        GameObject holeObject = new GameObject("Hole");
        // Kept inactive so that adding HoleController does not wake it; its Awake and OnEnable
        // wait for the SetActive(true) at the end.
        holeObject.SetActive(false);
        holeObject.AddComponent<Rigidbody>();
        hole = holeObject.AddComponent<HoleController>();
        Set(hole, "sliderLevel", Make<Slider>("SliderLevel"));
        foreach (string vfx in new[] { "VFX_Flash", "VFX_AddTime", "VFX_LevelUp", "VFX_BoosterMagnet", "VFX_BoosterFreeze", "VFX_StunByBomb", "VFX_EndGame" })
        {
            // Each name serves both as the child object's name and as the hole's field name, so a
            // renamed field breaks Set here.
            Set(hole, vfx, Make<ParticleSystem>(vfx, holeObject.transform));
            // Only VFX_AddTime and VFX_LevelUp stay active; the other five start hidden.
            Object(vfx).SetActive(vfx == "VFX_AddTime" || vfx == "VFX_LevelUp");
        }
        Set(hole, "txtSize", Make<TextMeshPro>("TxtSize", holeObject.transform));
        Set(hole, "imgSliderStun", Make<Image>("ImgSliderStun", holeObject.transform));
        Object("ImgSliderStun").SetActive(false);
        Set(hole, "layerItem", (LayerMask)(1 << ItemLayer));
        Set(hole, "tf_Hole", Child("TF_Hole", holeObject.transform));
        Set(hole, "TF_Skin", Child("TF_Skin", holeObject.transform));

        joystick = Make<FloatingJoystick>("FloatingJoystick");
        game = Make<GameController>("GameController");
        // Must be set before the first Host.Step, because GameController.Start calls
        // holeController.UpSize.
        game.holeController = hole;

        MainCanvas canvas = Make<MainCanvas>("MainCanvas");
        popup = Make<PopupGameplay>("PopupGameplay", canvas.transform);
        canvas.popupGameplay = popup;
        // Four bars, indexed 0 to 3 as PopupGameplay's booster list expects, hidden until
        // UpdateSlider shows one.
        popup.ListProgressBooster = Enumerable.Range(0, 4).Select(i => Make<Slider>("ProgressBooster_" + i, popup.transform)).ToList();
        popup.ListProgressBooster.ForEach(bar => bar.gameObject.SetActive(false));
        popup.listImgIce = new[] { "ImgIce_0", "ImgIce_1" }.Select(name => Make<Image>(name, popup.transform)).ToList();
        Set(popup, "txtEventClaim", Make<TextMeshProUGUI>("TxtEventClaim", popup.transform));
        Set(popup, "txtCoinClaim", Make<TextMeshProUGUI>("TxtCoinClaim", popup.transform));
        // The indicator is a bare child with no component, so its GameObject itself is stored.
        Set(popup, "objIndicator", Child("Indicator", popup.transform).gameObject);

        SoundManager sound = Make<SoundManager>("SoundManager");
        Set(sound, "audioSource", sound.gameObject.AddComponent<AudioSource>());
        // One clip per SoundType name, in enum order, so listSound[(int)type] picks the matching
        // clip.
        Set(sound, "listSound", Enum.GetNames(typeof(SoundType)).Select(name => new AudioClip { name = name }).ToList());
        Make<VibrationManager>("VibrationManager");
        Make<GameData>("GameData");
        CameraController cameraController = Make<CameraController>("Main Camera");
        Set(cameraController, "cam", cameraController.gameObject.AddComponent<Camera>());
        // The pool's only prefab is kept out of the scene by Host.Prefab, so
        // SpawnPooling("VFX_Bomb") instantiates copies of it.
        Make<ObjectPoolingManager>("ObjectPoolingManager").listPrefab = new List<GameObject> { Host.Prefab("VFX_Bomb") };

        // A plain item has the empty type, as Unity serializes an empty string.
        string[] types = { "", "", "Bomb", "Event", "Coin", "AddTime" };
        // Item i sits at x = 2i - 5, so the six items lie 2 units apart from x = -5 to x = 5,
        // along z = 5.
        for (int i = 0; i < types.Length; i++)
        {
            ItemController item = Make<ItemController>("Item_" + i);
            item.gameObject.layer = ItemLayer;
            item.transform.position = new Vector3(2 * i - 5, 0, 5);
            item.gameObject.AddComponent<Collider>();
            item.gameObject.AddComponent<Rigidbody>();
            item.type = types[i];
            item.m_coinBonus = 5;
            items.Add(item);
        }

        network = Make<CustomNetworkMn>("NetworkManager");
        network.resetManagerPrefab = Host.Prefab("ResetManager");
        // The prefab is not in the scene, so this ResetManager is not woken; only instantiated
        // copies are.
        network.resetManagerPrefab.AddComponent<ResetManager>();
        Set(network, "objectsToTrack", items.Select(item => item.gameObject).ToList());
        // Activating last wakes the hole's behaviours (Awake once, then OnEnable) with every
        // manager and item already in place.
        holeObject.SetActive(true);
    }

    /// <summary>
    /// Returns the first scene object with that name, or null if none; prefabs are not found, since
    /// Host.Prefab removes them from the scene.
    /// </summary>
    public static GameObject Object(string name)
    {
        return Host.scene.Find(g => g.name == name);
    }

    /// <summary>
    /// A null parent leaves the object at the root; the object is active and added to the scene
    /// when it is constructed.
    /// </summary>
    static Transform Child(string name, Transform parent)
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent;
        return obj.transform;
    }

    /// <summary>
    /// The component is woken inside AddComponent, so any field the caller sets afterwards is not
    /// yet there during its Awake.
    /// </summary>
    static T Make<T>(string name, Transform parent = null) where T : Component, new()
    {
        return Child(name, parent).gameObject.AddComponent<T>();
    }

    // Sets a serialized field by name, as Unity's serializer does.
    static void Set(object target, string field, object value)
    {
        // The name must resolve through GetField on the target's runtime type; otherwise GetField
        // returns null and the call throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
