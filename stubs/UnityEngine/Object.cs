// Stand-in for the Unity engine's Object: the base of every engine object, with Unity's null
// semantics (a destroyed object compares equal to null), Destroy at the end of the frame and
// Instantiate as a deep copy of a GameObject with its children and components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Gives engine objects Unity's null semantics and implements Destroy, lookup and Instantiate.
    /// Instantiating a GameObject or component first runs CloneHierarchy, which builds bare copies
    /// and records each original-to-copy pair in a reference-keyed map. CopyFields then runs on
    /// each copied component, so references into the source hierarchy point at the copies.
    /// Activation is refreshed only after the clone has been named and placed.
    /// </summary>
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int s_NextId = 1;
        readonly int m_InstanceID = s_NextId++;
        internal bool m_Destroyed;
        string m_Name = "";

        public virtual string name { get { return m_Name; } set { m_Name = value; } }
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return m_InstanceID; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public override bool Equals(object other) { return other is Object o ? this == o : (other == null && !this); }
        public override int GetHashCode() { return m_InstanceID; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        /// <summary>Destroys the object at the end of the current frame (or after t seconds).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if (IsNull(obj)) return;
            obj.DestroyNow();
        }

        internal virtual void DestroyNow() { m_Destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // For a child object this stub marks its root instead, whereas Unity acts only on root
            // GameObjects or components on them and just logs a warning for anything lower.
            if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in FindObjectsOfType(type)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in FindObjectsOfType(typeof(T), includeInactive)) list.Add((T)o);
            return list.ToArray();
        }

        /// <summary>Loaded objects of the type (active in the hierarchy unless includeInactive; assets are not tracked).</summary>
        public static Object[] FindObjectsOfType(Type type, bool includeInactive = false)
        {
            List<Object> list = new List<Object>();
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                if (!go || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) { list.Add(go); continue; }
                foreach (Component c in go.m_Components)
                    if (c && type.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Clone(original, parent, worldPositionStays, null, null);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, null, false, position, rotation);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, position, rotation);
        }
        public static Object Instantiate(Object original) { return Clone(original, null, false, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, false, position, rotation); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null, null); }

        static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType());
                CopyFields(original, copy, new Dictionary<object, object>(), true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            using (Engine.DeferActivation())
            {
                clone = CloneHierarchy(source, map);
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component c) CopyFields(c, pair.Value, map, false);
                clone.name = source.name + "(Clone)";
                Transform t = clone.transform;
                if (parent != null) t.SetParent(parent, worldPositionStays);
                if (position.HasValue) t.position = position.Value;
                if (rotation.HasValue) t.rotation = rotation.Value;
                if (parent == null && !position.HasValue)
                {
                    t.position = source.transform.position;
                    t.rotation = source.transform.rotation;
                }
            }
            clone.RefreshActivation();
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, true);
            map[source] = copy;
            copy.m_ActiveSelf = source.m_ActiveSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            Transform st = source.transform;
            Transform ct = copy.transform;
            if (st is RectTransform && !(ct is RectTransform)) ct = copy.ReplaceTransform(new RectTransform());
            map[st] = ct;
            ct.m_LocalPosition = st.m_LocalPosition;
            ct.m_LocalRotation = st.m_LocalRotation;
            ct.m_LocalScale = st.m_LocalScale;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || !c) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.AttachComponent(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.m_Children.ToArray())
            {
                GameObject cc = CloneHierarchy(child.gameObject, map);
                cc.transform.SetParentRaw(ct);
            }
            return copy;
        }

        /// <summary>Copies serialized fields the way the engine does: public or [SerializeField]
        /// fields of scripts, every field of engine components; references into the copied
        /// hierarchy point at the copy.</summary>
        internal static void CopyFields(object from, object to, Dictionary<object, object> map, bool all)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && !engine) continue;
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!all && !engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && !IsSerializable(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, engine));
                }
            }
        }

        /// <summary>What a script's fields hold once a scene has loaded it: the engine's serializer leaves
        /// no serialized string, array, list or [Serializable] class field null.</summary>
        internal static void FillSerializedDefaults(object target, int depth = 0)
        {
            if (depth > 6) return;
            // The loop stops at the first type that has a namespace, so a script declared inside
            // any namespace gets no defaults in this stub, whereas Unity's serializer fills such
            // fields whatever the script's namespace.
            for (Type t = target.GetType(); t != null && t.Namespace == null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    Type ft = f.FieldType;
                    if (f.GetValue(target) != null || !IsSerializable(ft) || typeof(Object).IsAssignableFrom(ft) || ft.IsValueType) continue;
                    if (typeof(Delegate).IsAssignableFrom(ft) || ft.Namespace != null && ft.Namespace.StartsWith("UnityEngine")) continue;
                    object value = ft == typeof(string) ? "" : ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft, true);
                    f.SetValue(target, value);
                    if (!ft.IsArray && ft != typeof(string) && !(value is IList)) FillSerializedDefaults(value, depth + 1);
                }
            }
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            // Nested collections such as List<List<int>> or int[][] pass this check in the stub,
            // though Unity's serializer does not serialize them.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.Namespace != null && t.Namespace.StartsWith("UnityEngine"))
                || (!t.IsAbstract && !t.IsInterface && t.IsDefined(typeof(SerializableAttribute), false));
        }

        static object CopyValue(object value, Dictionary<object, object> map, bool engine)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (map.TryGetValue(value, out object done)) return done;
            if (value is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, engine), i);
                return na;
            }
            if (value is IList list && t.IsGenericType)
            {
                IList nl = (IList)Activator.CreateInstance(t);
                foreach (object item in list) nl.Add(CopyValue(item, map, engine));
                return nl;
            }
            // The copy gets a new, empty event in this stub, whereas Unity's Instantiate keeps the
            // persistent listeners set in the inspector.
            if (value is Events.UnityEventBase) return Activator.CreateInstance(t);
            if (t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false))
            {
                if (t.IsValueType && (t.Namespace == "UnityEngine" || t.Namespace == "System")) return value;
                object copy = t.IsValueType ? value : Activator.CreateInstance(t, true);
                if (!t.IsValueType) map[value] = copy;
                else copy = RuntimeHelpers_Box(value);
                CopyFields(value, copy, map, engine);
                return copy;
            }
            return value;
        }

        static object RuntimeHelpers_Box(object value)
        {
            return value.GetType().GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
        }
    }

    // Attributes the scripts put on their classes and fields; the stand-in has no inspector.
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// Header, Tooltip and Range discard their arguments in this stub, whereas in Unity they derive
    /// from PropertyAttribute and keep them in readonly fields such as header, tooltip, min and
    /// max.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
    /// <summary>
    /// This stub has only the one-type constructor, whereas Unity's RequireComponent also takes two
    /// or three types and stores them in m_Type1 and m_Type2.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}
