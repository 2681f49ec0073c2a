using UnityEngine;

public class MGD_StartDay : StateMachineBehaviour
{
    /// <summary>
    /// The phase is set before the canvas is told, so the save made when the new day starts
    /// already holds StartDay.
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GameManager.Instance.Game.GamePhase = GamePhase.StartDay;
        animator.gameObject.GetComponent<MainGameDirector>().StartDayCanvas.ReadyToShowNewspaper();
    }
}
