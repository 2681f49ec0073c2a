// Stand-in for what Unity's scene files and animator controllers hold: the start (stubs/Player)
// fills these tables, the engine stand-in reads them. Plain engine data, no game rules.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A scene: its root components, and the elements its lists and arrays hold.</summary>
    public sealed class SceneTable
    {
        /// <summary>Each root component gets its own root GameObject, named after the type.</summary>
        public List<Type> Roots = new List<Type>();

        /// <summary>
        /// (component type, list or array field name) → the component types of its elements; each
        /// element is a new child object holding a new component of that type. For another field,
        /// they are children of the new object that field gets; for a null field name, children of
        /// the component's own object, made ahead of its field children.
        /// </summary>
        public Dictionary<(Type, string), List<Type>> Elements = new Dictionary<(Type, string), List<Type>>();

        /// <summary>
        /// (component type, field name) → inspector value, set before Awake. A name "a.b" sets field
        /// b of the component that the new child object filling field a holds (one stamp of several).
        /// </summary>
        public Dictionary<(Type, string), string> Values = new Dictionary<(Type, string), string>();
    }

    /// <summary>What an animator controller holds, for the Animator beside a component of one type.</summary>
    public sealed class AnimatorTable
    {
        public string DefaultState;
        /// <summary>trigger → state entered on a later frame.</summary>
        public Dictionary<string, string> Triggers = new Dictionary<string, string>();
        public Dictionary<string, AnimatorStateTable> States = new Dictionary<string, AnimatorStateTable>();
    }

    public sealed class AnimatorStateTable
    {
        /// <summary>StateMachineBehaviour types; OnStateEnter runs when the state is entered.</summary>
        public List<Type> Behaviours = new List<Type>();
        /// <summary>The animation events of the state's clip, in time order.</summary>
        public List<AnimationEventTable> Events = new List<AnimationEventTable>();
        /// <summary>The clip's length in seconds (at speed 1).</summary>
        public float Length = 0.5f;
        /// <summary>The state entered when the clip ends, or null to stay.</summary>
        public string Next;
    }

    public sealed class AnimationEventTable
    {
        public float Time;
        /// <summary>Sent like SendMessage to the Animator's GameObject.</summary>
        public string Method;
        /// <summary>Passed where the method takes one argument, else null.</summary>
        public object Argument;
    }

    public static class HostTables
    {
        /// <summary>Scene name → table; the first scene loaded is FirstScene.</summary>
        public static Dictionary<string, SceneTable> Scenes = new Dictionary<string, SceneTable>();
        public static string FirstScene;

        /// <summary>
        /// Component type → its animator controller. A component of such a type gets an Animator on
        /// its own GameObject when it is added, as a prefab would hold one.
        /// </summary>
        public static Dictionary<Type, AnimatorTable> Animators = new Dictionary<Type, AnimatorTable>();

        /// <summary>
        /// Component type → the other components its prefab holds on the same GameObject (a
        /// ChoiceButton's Button, say); they are added with it.
        /// </summary>
        public static Dictionary<Type, List<Type>> Companions = new Dictionary<Type, List<Type>>();

        /// <summary>
        /// (component type, field name) → the component type on the root of the prefab that field
        /// references. Such a field is filled with a prefab: an inactive object outside the scene
        /// (not destroyed by scene loads), holding that component, its companions and its filled
        /// references, for the game to Instantiate.
        /// </summary>
        public static Dictionary<(Type, string), Type> Prefabs = new Dictionary<(Type, string), Type>();

        /// <summary>
        /// (component type, GameObject or component field name) → the components that the new child
        /// object filling that field holds besides the field's own type, each with its companions
        /// (for code that calls GetComponent on it). Without an entry a GameObject field gets an
        /// empty object.
        /// </summary>
        public static Dictionary<(Type, string), List<Type>> FieldComponents = new Dictionary<(Type, string), List<Type>>();
    }
}
