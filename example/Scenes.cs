/*
 * Creates scene objects in code: Kit makes each GameObject under an optional parent at a local x,
 * y and then attaches UI pieces. Each image or button gets a sprite named after its object.
 * SplashScene.Build uses Kit to put a loader and a logo image under one canvas object, then hands
 * the loader its SceneLoader and logo.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Building blocks of the scene builders: named objects, UI texts, images and buttons, blank sprites and
/// clips.
/// </summary>
internal static class Kit
{
    internal static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // Passing false keeps local values, so the position set next is measured from the
            // parent rather than from the world.
            go.transform.SetParent(parent.transform, false);
        }
        go.transform.localPosition = new Vector3(x, y, 0f);
        // Deactivation comes last, after parenting and placing, so the object is fully built but
        // starts hidden.
        if (!active)
        {
            go.SetActive(false);
        }
        return go;
    }

    internal static T Add<T>(GameObject go) where T : Component, new()
    {
        return go.AddComponent<T>();
    }

    internal static RectTransform Rect(GameObject go)
    {
        return (RectTransform)go.transform;
    }

    internal static RectTransform Rect(string name, GameObject parent, float x = 0f, float y = 0f, bool active = true)
    {
        return Rect(Make(name, parent, x, y, active));
    }

    internal static TextMeshProUGUI Text(string name, GameObject parent, string text = "", float x = 0f, float y = 0f, bool active = true)
    {
        TextMeshProUGUI label = Add<TextMeshProUGUI>(Make(name, parent, x, y, active));
        label.text = text;
        return label;
    }

    internal static TextMeshProUGUI Text(string name, Component parent, string text = "", float x = 0f, float y = 0f, bool active = true)
    {
        return Text(name, parent.gameObject, text, x, y, active);
    }

    internal static Image Image(string name, GameObject parent, float x = 0f, float y = 0f, bool active = true)
    {
        Image image = Add<Image>(Make(name, parent, x, y, active));
        // The sprite takes the object's name, so an image called Logo gets a sprite called Logo.
        image.sprite = Sprite(name);
        return image;
    }

    internal static Image Fader(string name, GameObject parent, float alpha, bool active)
    {
        Image image = Add<Image>(Make(name, parent, 0f, 0f, active));
        // The fader is black at the given alpha, sized to cover a 1920 by 1080 canvas; alpha 1 is
        // opaque black and 0 is fully clear.
        image.color = new Color(0f, 0f, 0f, alpha);
        Rect(image.gameObject).sizeDelta = new Vector2(1920f, 1080f);
        return image;
    }

    internal static Button Button(string name, GameObject parent, float x = 0f, float y = 0f, bool active = true)
    {
        GameObject go = Make(name, parent, x, y, active);
        Add<Image>(go).sprite = Sprite(name);
        return Add<Button>(go);
    }

    internal static Sprite Sprite(string name, float width = 1f, float height = 1f)
    {
        return new Sprite(name, new Vector2(width, height));
    }

    internal static Sprite[] Sprites(params string[] names)
    {
        return Array.ConvertAll(names, name => Sprite(name));
    }

    internal static Sprite[] Sprites(string prefix, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            // Numbering starts at 1: prefix wheel with count 3 gives wheel1, wheel2 and wheel3,
            // and count 0 gives an empty array.
            sprites[i] = Sprite(prefix + (i + 1));
        }
        return sprites;
    }

    internal static AudioClip Clip(string name)
    {
        return new AudioClip(name);
    }

    internal static AnimationCurve Bump()
    {
        // Rises from 0 to a peak of 1 at time 0.5 and falls back to 0 at time 1.
        return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
    }
}

/// <summary>
/// Builds the splash scene: the logo that fades and the loader that opens the menu.
/// </summary>
public static class SplashScene
{
    public static void Build()
    {
        GameObject canvas = Kit.Make("SplashCanvas");
        SplashLoader loader = Kit.Add<SplashLoader>(Kit.Make("SplashLoader", canvas));
        // Both helpers are children of the same canvas, and the loader's fields are filled right
        // after they are created.
        loader.sceneLoader = Kit.Add<SceneLoader>(Kit.Make("SceneLoader", canvas));
        loader.dallefenLogoImg = Kit.Image("Logo", canvas);
    }
}
