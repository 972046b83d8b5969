// Shared scene-building helpers and blank placeholder art for the host's scene builders.
// A Unity scene would hold these objects and assets; here they are made in code, without pixels or sound data.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public static class Make
{
    public const int LayerEnemy = 8, LayerEBullet = 9, LayerPBullet = 10, LayerPetBullet = 11, LayerItem = 12, LayerPlayer = 13;

    /// <summary>The current scene's inactive "Prefabs" holder (set by NewPrefabHolder).</summary>
    public static Transform Prefabs;

    public static Transform NewPrefabHolder()
    {
        GameObject holder = new GameObject("Prefabs");
        holder.SetActive(false);
        Prefabs = holder.transform;
        return Prefabs;
    }

    /// <summary>What every scene has: the orthographic main camera (size 5, at z -10) and the EventSystem.</summary>
    public static void CameraAndEventSystem()
    {
        Camera cam = Add<Camera>("Main Camera");
        cam.tag = "MainCamera";
        cam.orthographic = true;
        cam.orthographicSize = 5;
        cam.transform.position = new Vector3(0, 0, -10);
        Add<UnityEngine.EventSystems.EventSystem>("EventSystem");
    }

    /// <summary>A GameObject with a RectTransform, under parent (keeping local values), active or not.</summary>
    public static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        if (!active) go.SetActive(false);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        GameObject go = Go(name, parent, active);
        return go.AddComponent<T>();
    }

    public static Button Button(string name, Transform parent, UnityEngine.Events.UnityAction onClick, bool active = true)
    {
        GameObject go = Go(name, parent, active);
        Image img = go.AddComponent<Image>();
        img.sprite = Sprite(name);
        Button b = go.AddComponent<Button>();
        b.image = img;
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    public static Text Text(string name, Transform parent, string text = "", bool active = true)
    {
        Text t = Add<Text>(name, parent, active);
        t.text = text;
        return t;
    }

    public static Image Image(string name, Transform parent, bool active = true)
    {
        Image img = Add<Image>(name, parent, active);
        img.sprite = Sprite(name);
        return img;
    }

    /// <summary>Images that a scene fills (bars): `show` prints their fillAmount. Register them with Fill.</summary>
    public static readonly List<Image> FilledImages = new List<Image>();

    /// <summary>An Image used as a filled bar (Unity's Image.Type.Filled); `show` prints its fillAmount.</summary>
    public static Image Fill(string name, Transform parent, float amount = 1f, bool active = true)
    {
        Image img = Image(name, parent, active);
        img.fillAmount = amount;
        FilledImages.RemoveAll(i => i == null);
        FilledImages.Add(img);
        return img;
    }

    // ---- placeholder art ----

    public static Texture2D Texture(string name)
    {
        Texture2D tex = new Texture2D(64, 64);
        tex.name = name;
        return tex;
    }

    public static Sprite Sprite(string name)
    {
        Sprite s = UnityEngine.Sprite.Create(Texture(name), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    public static List<Sprite> Sprites(string prefix, int count)
    {
        List<Sprite> list = new List<Sprite>();
        for (int i = 0; i < count; i++) list.Add(Sprite(prefix + i));
        return list;
    }

    public static AudioClip Clip(string name, float seconds = 1f)
    {
        const int frequency = 44100;
        return AudioClip.Create(name, Mathf.Max(1, Mathf.RoundToInt(seconds * frequency)), 1, frequency, false);
    }

    public static List<AudioClip> Clips(string prefix, int count, float seconds = 1f)
    {
        List<AudioClip> list = new List<AudioClip>();
        for (int i = 0; i < count; i++) list.Add(Clip(prefix + i, seconds));
        return list;
    }

    public static Spine.Animation Anim(string name, float seconds, params (string eventName, float time)[] events)
    {
        return new Spine.Animation(name, seconds, events);
    }

    public static SkeletonDataAsset Skeleton(string name, params Spine.Animation[] anims)
    {
        SkeletonDataAsset data = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        data.name = name;
        data.Animations = new List<Spine.Animation>(anims);
        return data;
    }

    // ---- prefabs and pools ----

    public static T Prefab<T>(string name) where T : Component
    {
        return Add<T>(name, Prefabs);
    }

    public static List<Transform> Groups(string prefix, int count, Transform parent)
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < count; i++) list.Add(Go(prefix + i, parent).transform);
        return list;
    }
}
