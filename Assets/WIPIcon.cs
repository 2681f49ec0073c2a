/*
 * Creates a tooltip under the anchor on show and destroys it on hide, creating at most one while
 * the stored reference is non-null.
 */
using UnityEngine;

public class WIPIcon : MonoBehaviour
{
  [SerializeField] private GameObject tooltipPrefab;
  [SerializeField] private Transform tolltipAnchorPosition;

  public void ShowTooltip(bool mousehover)
  {
    if (IsRightConditionAndPlatform(mousehover) && tootltip == null)
    {
      tootltip = Instantiate(tooltipPrefab, tolltipAnchorPosition);
    }
  }

  public void HideTooltip(bool mousehover)
  {
    if (IsRightConditionAndPlatform(mousehover))
    {
      Destroy(tootltip);
    }
  }

  public void ForceDestroyTooltip()
  {
    Destroy(tootltip);
  }

  private bool IsRightConditionAndPlatform(bool mousehover)
  {
    // Hover calls act only on a Windows platform or target, non-hover calls only on mobile;
    // ForceDestroyTooltip ignores both checks.
    return (!mousehover && Utils.IsMobilePlatformOrTarget()) || (mousehover && Utils.IsWindowsPlatformOrTarget());
  }

  private GameObject tootltip;

}
