/*
 * When the animator enters the end-day state, this sets the EndDay phase and prepares the
 * director's end-day canvas.
 */
using UnityEngine;

public class MGD_EndDay : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GameManager.Instance.Game.GamePhase = GamePhase.EndDay;
        animator.gameObject.GetComponent<MainGameDirector>().EndDayCanvas.ReadyToEndDay();
    }
}
