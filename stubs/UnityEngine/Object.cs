// Stand-in for Unity's engine: UnityEngine.Object (names, destroy, instantiate, find) and
// ScriptableObject. A destroyed object compares equal to null, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool destroyed;

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => $"{name} ({GetType().FullName})";

        /// <summary>Removes a GameObject or component at the end of the frame (OnDisable, OnDestroy).</summary>
        public static void Destroy(Object obj) => Host.MarkForDestroy(obj);

        /// <summary>The object's root survives scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null)
                return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.dontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Host.Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Host.Instantiate(original, parent);

        /// <summary>
        /// worldPositionStays is ignored in this stub, so this overload acts just like the
        /// two-argument one. In Unity, that argument decides whether the copy keeps its world
        /// position or its local one under the new parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Host.Instantiate(original, parent);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) => Host.ActiveComponents(type).FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => Host.ActiveComponents(typeof(T)).Cast<T>().ToArray();
    }

    /// <summary>A data object outside any scene (StateMachineBehaviour is one).</summary>
    public class ScriptableObject : Object
    {
    }
}
