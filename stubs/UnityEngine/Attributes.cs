// Stand-in for Unity's engine: the inspector and component attributes the game uses.
using System;

namespace UnityEngine
{
    /// <summary>A private field that the inspector shows and Unity serializes.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    /// <summary>The component types that must sit on the same GameObject; AddComponent adds them first.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
