using UnityEngine;

public class BaseItemDetailsWindow : MonoBehaviour
{
	[SerializeField]
	private ItemAsset itemAsset;

	[SerializeField]
	private ScanItemBackgroundBlock scanItemBackgroundBlock;

	/// <summary>
	/// Shows the item without the photo frame for large items and undarkened; the close button
	/// uses the default CloseButton handler.
	/// </summary>
	public void Initialize(Item item)
	{
		scanItemBackgroundBlock.Initialize(item.BaseItem.Name);
		itemAsset.Initialize(item, false, false);
		string description = item.BaseItem.FlavorText;
		base.transform.GetComponentInChildren<GenericWindow>().InitializeOkWindow(item.BaseItem.Name, description, "CloseButton", true);
		SoundManager.Instance.PlayPopupSound();
	}
}
