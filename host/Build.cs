// The host's helpers for building scene objects as the Unity editor would hold them: named objects,
// buttons, and blank placeholders for engine-typed fields left empty.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace TeenPattiHost
{
    public static class Build
    {
        public static GameObject Node(string name, Transform parent, bool active = true)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            go.SetActive(active);
            return go;
        }

        public static T Add<T>(string name, Transform parent, bool active = true) where T : Component
        {
            return Node(name, parent, active).AddComponent<T>();
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            Text t = Add<Text>(name, parent);
            t.text = text;
            return t;
        }

        /// <summary>A button the screen's manager hears: Image, Button and GUIItemButton.</summary>
        public static GUIItemButton Button(string name, Transform parent, bool active = true)
        {
            GameObject go = Node(name, parent, active);
            go.AddComponent<Image>();
            go.AddComponent<Button>();
            return go.AddComponent<GUIItemButton>();
        }

        public static Button ButtonOf(GUIItemButton item)
        {
            return item.GetComponent<Button>();
        }

        public static Sprite BlankSprite(string name = "blank")
        {
            Texture2D texture = new Texture2D(1, 1) { name = name };
            return Sprite.Create(texture, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        }

        /// <summary>
        /// Gives every still-empty serialized field of an engine type a blank child object (or a
        /// blank asset) named after the field. Fields of the game's own types, and buttons, are wired
        /// by hand.
        /// </summary>
        public static void Fill(Component owner)
        {
            for (Type t = owner.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || !(f.GetValue(owner) is null))
                    {
                        continue;
                    }
                    string name = f.Name.TrimStart('_');
                    Type type = f.FieldType;
                    if (type == typeof(GameObject))
                    {
                        f.SetValue(owner, Node(name, owner.transform));
                    }
                    else if (type == typeof(Sprite))
                    {
                        f.SetValue(owner, BlankSprite(name));
                    }
                    else if (type == typeof(Texture) || type == typeof(Texture2D))
                    {
                        f.SetValue(owner, new Texture2D(1, 1) { name = name });
                    }
                    else if (typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(GameObject).Assembly && !typeof(Selectable).IsAssignableFrom(type))
                    {
                        f.SetValue(owner, Node(name, owner.transform).AddComponent(type));
                    }
                }
            }
        }
    }
}
