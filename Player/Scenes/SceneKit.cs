// Scene content helpers: make UI nodes, images, texts, buttons and fields in code, as the scene and prefab files hold them.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Positions are local to the parent's pivot; under the Canvas (pivot at the screen centre) x runs
/// -540..540 and y -960..960.
/// </summary>
public static class SceneKit
{
    public static readonly Color Shade = new Color(0, 0, 0, 0.6f);
    public static readonly Color Clear = new Color(0, 0, 0, 0);
    public static readonly Color Panel = new Color(0.95f, 0.9f, 0.8f, 1);
    public static readonly Color Green = new Color(0.3f, 0.8f, 0.3f, 1);
    public static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f, 1);

    public static GameObject Node(string name, Transform parent, float x, float y, float w, float h)
    {
        var go = new GameObject(name, typeof(RectTransform));
        var rt = go.GetComponent<RectTransform>();
        if (parent != null)
        {
            rt.SetParent(parent, false);
        }
        rt.localPosition = new Vector3(x, y, 0);
        rt.sizeDelta = new Vector2(w, h);
        return go;
    }

    /// <summary>An inactive root that keeps templates (prefabs) out of the running scene.</summary>
    public static Transform Holder(string name)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        return go.transform;
    }

    /// <summary>An inactive template under the holder, so it never wakes; copies wake when activated.</summary>
    public static GameObject Template(string name, Transform holder, float w = 0, float h = 0)
    {
        var go = Node(name, holder, 0, 0, w, h);
        go.SetActive(false);
        return go;
    }

    public static Image Img(string name, Transform parent, float x, float y, float w, float h, Color color, string sprite = null)
    {
        var image = Node(name, parent, x, y, w, h).AddComponent<Image>();
        image.color = color;
        if (sprite != null)
        {
            image.sprite = Blank(sprite);
        }
        return image;
    }

    public static Text Txt(string name, Transform parent, float x, float y, float w, float h, string text)
    {
        var label = Node(name, parent, x, y, w, h).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>Image + Button, with a child "Text" when label is given.</summary>
    public static Button Btn(string name, Transform parent, float x, float y, float w, float h, string label, UnityAction onClick)
    {
        var image = Img(name, parent, x, y, w, h, Color.white, "button");
        var button = image.gameObject.AddComponent<Button>();
        if (label != null)
        {
            Txt("Text", image.transform, 0, 0, w, h, label);
        }
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    public static InputField Field(string name, Transform parent, float x, float y, float w, float h, UnityAction<string> onEndEdit = null)
    {
        var field = Img(name, parent, x, y, w, h, Color.white, "field").gameObject.AddComponent<InputField>();
        if (onEndEdit != null)
        {
            field.onEndEdit.AddListener(onEndEdit);
        }
        return field;
    }

    /// <summary>A popup root: full-screen shade, a "Content" panel and a UIPopAnimate that is reused (hidden on close).</summary>
    public static Transform Popup(GameObject root, float w, float h, string title)
    {
        var shade = Img("Dark", root.transform, 0, 0, 1080, 1920, Shade);
        var content = Img("Content", root.transform, 0, 0, w, h, Panel, "panel").transform;
        Txt("Title", content, 0, h / 2 - 70, w - 200, 80, title);
        var pop = root.AddComponent<UIPopAnimate>();
        pop.darkImage = shade;
        pop.content = content.gameObject;
        pop.isAutoStartAnimate = false;
        pop.isAutoEndAnimate = false;
        pop.isFadeOutDisable = true;
        pop.isFadeOutDestroy = false;
        return content;
    }

    public static UIFrameIndex Frames(GameObject go, params string[] sprites)
    {
        var frames = go.AddComponent<UIFrameIndex>();
        frames.sprites = Array.ConvertAll(sprites, Blank);
        frames.lockedSize = true;
        frames.targetImage = go.GetComponent<Image>();
        if (frames.targetImage != null)
        {
            frames.targetImage.sprite = frames.sprites[0];
        }
        return frames;
    }

    public static UIColorIndex Colors(GameObject go, params Color[] colors)
    {
        var index = go.AddComponent<UIColorIndex>();
        index.colors = colors;
        index.type = UIColorIndex.TYPE.UIElement;
        return index;
    }

    /// <summary>Sets a serialized field by name, private ones of base classes included.</summary>
    public static void Set(object target, string field, object value)
    {
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null)
            {
                info.SetValue(target, value);
                return;
            }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    /// <summary>Missing art: a blank sprite that only has a name.</summary>
    public static Sprite Blank(string name)
    {
        return new Sprite { name = name };
    }
}
