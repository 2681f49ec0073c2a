/*
 * Passes a close-by-key request to the TabletCanvas found among this object's parents.
 */
using UnityEngine;

public class ClosableTablet : MonoBehaviour
{
    private void CloseByKey()
    {
        GetComponentInParent<TabletCanvas>().CloseTabletByKey();
    }
}
