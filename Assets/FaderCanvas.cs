/*
 * Keeps one fade overlay that survives scene loads. Fade plays its animation, waits for
 * ActivateReadyToGo, then sends ExecuteAfterFade to the calling object.
 */
using System.Collections;
using UnityEngine;

public class FaderCanvas : MonoBehaviour
{
    private static FaderCanvas instance;
    private bool readyToGo;
    private GameObject caller;

    private void Awake()
    {
        // A later copy destroys itself, so the first instance stays the singleton.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
            instance = this;
        }
    }

    public static FaderCanvas Instance {
        get { return instance; }
    }

    public void ActivateReadyToGo()
    {
        readyToGo = true;
    }

    public void Deactivate()
    {
        readyToGo = false;
    }

    public void Fade(GameObject caller)
    {
        this.caller = caller;
        StartCoroutine(FadeAndExecute());
    }

    IEnumerator FadeAndExecute()
    {
        this.GetComponent<Animator>().SetTrigger("Fade");
        // readyToGo is not cleared here; until Deactivate runs, later fades pass this wait at
        // once.
        yield return new WaitUntil(() => readyToGo);
        caller.SendMessage("ExecuteAfterFade");
    }

    private void OnDestroy()
    {
        StopCoroutine(FadeAndExecute());
    }

    private void OnDisable()
    {
        StopCoroutine(FadeAndExecute());
    }
}
