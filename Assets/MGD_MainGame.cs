using UnityEngine;

public class MGD_MainGame : StateMachineBehaviour
{
    /// <summary>
    /// The phase is set before the canvas is told, so the save made when the shop opens already
    /// holds MainGame.
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GameManager.Instance.Game.GamePhase = GamePhase.MainGame;
        animator.gameObject.GetComponent<MainGameDirector>().MainGameCanvas.ReadyToOpenShop();
    }
}
