using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// What a scene file would hold, made in code. Obj and Ui make objects; Fill gives every null
    /// serialized field of the game's own components a value, as the editor's scene would: a field
    /// of a game component type gets the scene's one component of that type (made on a new child
    /// named after the field when the scene has none); a GameObject, Transform, RectTransform,
    /// Text, Image, Button or TextMeshProUGUI field gets a new child named after the field; a
    /// Sprite or AudioClip field a blank placeholder.
    /// </summary>
    public static class SceneKit
    {
        private static readonly Type[] childTypes = { typeof(Text), typeof(TextMeshProUGUI), typeof(Image), typeof(Button) };

        public static GameObject Obj(string name, Transform parent = null, params Type[] components)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        public static GameObject Ui(string name, Transform parent = null, params Type[] components)
        {
            GameObject go = Obj(name, parent);
            go.AddComponent<RectTransform>();
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        public static T Add<T>(string name, Transform parent) where T : Component
        {
            return Ui(name, parent, typeof(T)).GetComponent<T>();
        }

        /// <summary>A blank skeleton asset listing the animation names and lengths the code plays.</summary>
        public static Spine.Unity.SkeletonDataAsset Skeleton(params string[] names)
        {
            return Spine.Unity.SkeletonDataAsset.Create(names.Select(n => (n, 1f)).ToArray());
        }

        private static bool IsGameType(Type t)
        {
            return t.Namespace == null && t.Assembly == typeof(Singleton<>).Assembly;
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && IsGameType(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && f.GetCustomAttribute<NonSerializedAttribute>() == null)
                        yield return f;
        }

        public static void Fill()
        {
            bool changed = true;
            while (changed)
            {
                changed = false;
                GameObject[] all = EngineLoop.AllObjects();
                var known = new Dictionary<Type, Component>();
                foreach (GameObject go in all)
                    foreach (Component c in go.GetComponents<Component>())
                        if (!known.ContainsKey(c.GetType())) known[c.GetType()] = c;
                foreach (GameObject go in all)
                {
                    foreach (Component c in go.GetComponents<MonoBehaviour>().Where(c => IsGameType(c.GetType())))
                    {
                        foreach (FieldInfo f in SerializedFields(c.GetType()))
                        {
                            object value = f.GetValue(c);
                            if (value is UnityEngine.Object o ? o : value != null) continue;
                            object made = Make(f, c, known);
                            if (made == null) continue;
                            f.SetValue(c, made);
                            changed = true;
                        }
                    }
                }
            }
        }

        private static object Make(FieldInfo f, Component owner, Dictionary<Type, Component> known)
        {
            Type t = f.FieldType;
            if (t == typeof(Sprite)) return new Sprite { name = f.Name };
            if (t == typeof(AudioClip)) return AudioClip.Create(f.Name, 1f);
            if (t == typeof(GameObject)) return Ui(f.Name, owner.transform);
            if (t == typeof(Transform) || t == typeof(RectTransform)) return Ui(f.Name, owner.transform).transform;
            if (childTypes.Contains(t)) return Ui(f.Name, owner.transform, t).GetComponent(t);
            if (IsGameType(t) && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericType)
            {
                Component existing = known.Values.FirstOrDefault(c => t.IsInstanceOfType(c));
                if (existing != null) return existing;
                Component made = Ui(f.Name, owner.transform, t).GetComponent(t);
                known[t] = made;
                return made;
            }
            return null;
        }
    }
}
