using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One door of the buy auction selection, leading to one lot. A door that cannot be entered, because
/// its lot is sold or the inventory is full, is locked and tells why.
/// </summary>
public class AuctionDoor : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI notInteractableReasonText;

    private Customer lot;

    /// <summary>
    /// A click on the Button beside this component opens the door.
    /// </summary>
    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(DoorButton);
    }

    public void Initialize(Customer lot, bool interactable, string notInteractableReason)
    {
        this.lot = lot;
        GetComponent<Button>().interactable = interactable;
        notInteractableReasonText.text = notInteractableReason;
    }

    public void DoorButton()
    {
        GetComponentInParent<AuctionBuySelection>().JoinAuction(lot);
    }
}
