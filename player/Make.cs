// The host's scene-building helpers: what a scene file would hold (objects, their children, their
// components and field values) is made here in code. Art and sounds are blank placeholders.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static class Make
    {
        /// <summary>A new object under parent (or a root) at a local position, with the given components.</summary>
        public static GameObject Node(string name, Transform parent, Vector3 localPosition, params Type[] components)
        {
            GameObject go = new GameObject(name, components);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = localPosition;
            return go;
        }

        public static GameObject Node(string name, Transform parent, params Type[] components)
        {
            return Node(name, parent, Vector3.zero, components);
        }

        /// <summary>A UI object (RectTransform) at an anchored position.</summary>
        public static GameObject UI(string name, Transform parent, Vector3 anchoredPosition, params Type[] components)
        {
            GameObject go = Node(name, parent, anchoredPosition, components);
            if (!(go.transform is RectTransform)) go.AddComponent<RectTransform>();
            return go;
        }

        /// <summary>A UI button: Button, EventTrigger and the TweenScale its press feedback drives.</summary>
        public static Button Button(string name, Transform parent, Vector3 anchoredPosition)
        {
            GameObject go = UI(name, parent, anchoredPosition, typeof(Image), typeof(Button), typeof(EventTrigger));
            Tween<TweenScale>(go);
            Button b = go.GetComponent<Button>();
            b.targetGraphic = go.GetComponent<Image>();
            return b;
        }

        /// <summary>A tween component that waits (disabled) until a script plays it.</summary>
        public static T Tween<T>(GameObject go, float duration = 0.3f) where T : UITweener
        {
            T t = go.AddComponent<T>();
            t.duration = duration;
            t.enabled = false;
            return t;
        }

        /// <summary>A blank sprite renderer (missing art).</summary>
        public static SpriteRenderer Sprite(GameObject go, float size = 1f)
        {
            SpriteRenderer r = go.GetComponent<SpriteRenderer>() ?? go.AddComponent<SpriteRenderer>();
            r.sprite = Blank(size);
            return r;
        }

        public static Sprite Blank(float size = 1f)
        {
            Texture2D t = new Texture2D(4, 4);
            return UnityEngine.Sprite.Create(t, new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f), 4f / size);
        }

        /// <summary>A blank clip of the given length (missing sound).</summary>
        public static AudioClip Clip(string name, float seconds = 0.5f)
        {
            return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
        }

        /// <summary>One blank clip per value of an enum; the first (Null) plays nothing.</summary>
        public static AudioClip[] Clips<TEnum>() where TEnum : struct, Enum
        {
            string[] names = Enum.GetNames(typeof(TEnum));
            AudioClip[] clips = new AudioClip[names.Length];
            for (int i = 1; i < names.Length; i++) clips[i] = Clip(names[i]);
            return clips;
        }

        /// <summary>A floor item: its scripts, a blank sprite, a box collider (a trigger if asked), and its
        /// foot line (ObjectBottom) at the box's lower edge.</summary>
        public static GameObject Item(Transform parent, string name, Vector3 position, Vector2 size, bool trigger, params Type[] scripts)
        {
            GameObject go = Node(name, parent, position, scripts);
            Sprite(go, Mathf.Max(size.x, size.y));
            Box(go, size, trigger);
            ObjectBottom bottom = go.GetComponent<ObjectBottom>() ?? go.AddComponent<ObjectBottom>();
            bottom.m_Center = new Vector3(0f, -size.y / 2f, 0f);
            bottom.m_Width = size.x;
            return go;
        }

        public static BoxCollider2D Box(GameObject go, Vector2 size, bool trigger = false)
        {
            BoxCollider2D c = go.AddComponent<BoxCollider2D>();
            c.size = size;
            c.isTrigger = trigger;
            return c;
        }

        /// <summary>Finds an object by path from its root ("Root/child/grandchild"), inactive ones included.</summary>
        public static GameObject Find(string path)
        {
            int slash = path.IndexOf('/');
            string rootName = slash < 0 ? path : path.Substring(0, slash);
            foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>(true))
            {
                if (root.parent != null || root.name != rootName) continue;
                Transform t = slash < 0 ? root : root.Find(path.Substring(slash + 1));
                if (t != null) return t.gameObject;
            }
            return null;
        }
    }
}
