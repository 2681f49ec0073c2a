using UnityEngine;

/// <summary>
/// Base for a persistent manager reached as T.Instance. The first instance registers itself in
/// Awake and survives scene loads; a later copy, arriving with a newly loaded scene, destroys
/// itself. Callers never null-check Instance, so when no scene holds one it is created on first
/// use.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    // AddComponent runs Awake right away, which registers the new instance.
                    new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Subclasses that override this call it first and go on only when Instance is this object.
    /// </summary>
    protected virtual void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = (T)this;
        DontDestroyOnLoad(gameObject);
    }

    protected virtual void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
