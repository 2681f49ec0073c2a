/*
 * On start, limits this element to a reference rect one axis at a time. When its local offset is
 * larger than the reference's on x or y, that axis takes the reference's anchors and anchored
 * position.
 */
using UnityEngine;

public class UIDynamicElement : MonoBehaviour
{
	[SerializeField]
	private RectTransform maxPosition;

	private void Start()
	{
		RectTransform rectTransform = GetComponent<RectTransform>();
		Vector2 anchorMin = rectTransform.anchorMin;
		Vector2 anchorMax = rectTransform.anchorMax;
		Vector2 anchoredPosition = rectTransform.anchoredPosition;
		// Absolute values are compared, so an element at x = -300 with the reference at 200 is
		// moved, while one at x = 150 keeps its layout.
		if (Mathf.Abs(rectTransform.localPosition.x) > Mathf.Abs(maxPosition.localPosition.x))
		{
			anchorMin.x = maxPosition.anchorMin.x;
			anchorMax.x = maxPosition.anchorMax.x;
			anchoredPosition.x = maxPosition.anchoredPosition.x;
		}
		if (Mathf.Abs(rectTransform.localPosition.y) > Mathf.Abs(maxPosition.localPosition.y))
		{
			anchorMin.y = maxPosition.anchorMin.y;
			anchorMax.y = maxPosition.anchorMax.y;
			anchoredPosition.y = maxPosition.anchoredPosition.y;
		}
		rectTransform.anchorMin = anchorMin;
		rectTransform.anchorMax = anchorMax;
		rectTransform.anchoredPosition = anchoredPosition;
	}
}
