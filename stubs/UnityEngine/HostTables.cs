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
        /// (component type, field name) → inspector value, set before Awake. A path "a.b" sets field b
        /// of a component on the object that a holds: a is a field of the component or the name of a
        /// child of its object ("_fakeStamp._stampType", "BestItemsWindow[1]._bestItemsTab").
        /// </summary>
        public Dictionary<(Type, string), string> Values = new Dictionary<(Type, string), string>();

        /// <summary>
        /// (component type, path as in Values without the last field, or null for the component's own
        /// object) → that object is saved inactive: it starts hidden and wakes when the code shows it.
        /// </summary>
        public HashSet<(Type, string)> Inactive = new HashSet<(Type, string)>();
    }

    /// <summary>What an animator controller holds, for the Animator beside a component of one type.</summary>
    public sealed class AnimatorTable
    {
        public string DefaultState;
        /// <summary>
        /// trigger → state entered on a later frame. A key "State:trigger" is a transition from that
        /// state only, taken before the one of the plain trigger. A plain trigger never leads into the
        /// state it is in (it stays set until it can); "State:trigger" → State is a transition to self.
        /// </summary>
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
        /// <summary>
        /// Paths (as in SceneTable.Values, from the component the controller belongs to) of the objects
        /// the clip shows. Every object named by any state of the controller is hidden in the others.
        /// </summary>
        public List<string> Show = new List<string>();
        /// <summary>
        /// Paths of the objects the clip scales up to full size (they stay active); every object named
        /// by any state's Visible is scaled to zero in the others, as a popup's clip does.
        /// </summary>
        public List<string> Visible = new List<string>();
        /// <summary>
        /// Paths of the Selectables (the last step a field holding one) the clip makes interactable;
        /// every one named by any state's Interactable is non-interactable in the others.
        /// </summary>
        public List<string> Interactable = new List<string>();
        /// <summary>
        /// Paths of the components (the last step a field holding one) the clip enables; every one
        /// named by any state's Enabled is disabled in the others.
        /// </summary>
        public List<string> Enabled = new List<string>();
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
        /// ChoiceButton's Button, say); they are added with it, without their own companions.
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

        /// <summary>
        /// (component type, path as in SceneTable.Values, or null for its own object) → the inspector's persistent call: the public
        /// method of the component (with an argument after a space, else the event's value if it takes
        /// one) that the Button's onClick, Toggle's or Slider's onValueChanged on that object calls.
        /// </summary>
        public static Dictionary<(Type, string), string> Listeners = new Dictionary<(Type, string), string>();

        /// <summary>
        /// (component type, field name) → the panel under which the new object filling that field
        /// goes, instead of the component's object: the object another field of that name (of the
        /// component or one beside it) holds, else a child of that name, made if missing.
        /// </summary>
        public static Dictionary<(Type, string), string> Panels = new Dictionary<(Type, string), string>();

        /// <summary>
        /// (component type, field name) → another field of that component or of one beside it: both
        /// hold the same object, as the inspector wired them. "Type.a.b": the object at that path (as
        /// in SceneTable.Values) from the component of that type on the way up.
        /// </summary>
        public static Dictionary<(Type, string), string> Shared = new Dictionary<(Type, string), string>();

        /// <summary>Component type → the tag of the object it is added to (its prefab's tag).</summary>
        public static Dictionary<Type, string> Tags = new Dictionary<Type, string>();

        /// <summary>
        /// Root component type → the objects (component type of a scene root, path as in
        /// SceneTable.Values) drawn over it: while one of them shows, nothing of that root is drawn or
        /// hit, as a full-screen canvas sorted above covers the ones below.
        /// </summary>
        public static Dictionary<Type, List<(Type, string)>> CoveredBy = new Dictionary<Type, List<(Type, string)>>();

        /// <summary>Empty tables, for the start to fill again (Host.Reset).</summary>
        public static void Reset()
        {
            Scenes.Clear();
            FirstScene = null;
            Animators.Clear();
            Companions.Clear();
            Prefabs.Clear();
            FieldComponents.Clear();
            Tags.Clear();
            Panels.Clear();
            Shared.Clear();
            Listeners.Clear();
            CoveredBy.Clear();
        }
    }
}
