/*
 * Plays the save animation on this object's Animator whenever the game manager raises its save
 * event, listening only while the component is enabled.
 */
using UnityEngine;

public class SaveAnimationCanvas : MonoBehaviour
{
    Animator animator;
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        GameManager.Instance.OnSaveGame += PerformAnimation;
    }
    private void OnDisable()
    {
        GameManager.Instance.OnSaveGame -= PerformAnimation;
    }

    private void PerformAnimation()
    {
        // Layer 0 already in SaveAnimation means a save is showing, so the trigger is not set
        // again and left pending for a replay.
        if(!animator.GetCurrentAnimatorStateInfo(0).IsName("SaveAnimation"))
        {
            animator.SetTrigger("executeAnimation");
        }
    }
}
