/*
 * Maps raw Unity key and mouse polls to game actions, and callers are expected to poll them every
 * frame. Escape both closes a window and opens options, so one press makes both methods return
 * true in the same frame. The offer step methods take a flag that picks a single press or a held
 * key that repeats every frame, while mouse scroll counts in both modes.
 */
using UnityEngine;

public static class ControlsService {

	public static bool GetCloseWindowKeyPressed() {
		return Input.GetKeyDown(KeyCode.Mouse1) || Input.GetKeyDown(KeyCode.Escape);
	}

	public static bool GetOptionsKeyPressed() {
		return Input.GetKeyDown(KeyCode.Escape);
	}

	public static bool GetDealKeyPressed() {
		return Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter);
	}

	public static bool GetNoDealKeyPressed() {
		return Input.GetKeyDown(KeyCode.Delete) || Input.GetKeyDown(KeyCode.KeypadPeriod);
	}

	/// <summary>
	/// With keyDown true, a held key adds only once; with false, it keeps adding every frame. Any
	/// upward scroll in this frame also counts.
	/// </summary>
	public static bool GetIncrementOfferKeyPressed(bool keyDown) {
		if (keyDown) {
			return Input.GetKeyDown(KeyCode.PageUp) || Input.GetKeyDown(KeyCode.KeypadPlus) || Input.mouseScrollDelta.y > 0;
		} else {
			return Input.GetKey(KeyCode.PageUp) || Input.GetKey(KeyCode.KeypadPlus) || Input.mouseScrollDelta.y > 0;
		}
	}

	public static bool GetDecrementOfferKeyPressed(bool keyDown) {
		if (keyDown) {
			return Input.GetKeyDown(KeyCode.PageDown) || Input.GetKeyDown(KeyCode.KeypadMinus) || Input.mouseScrollDelta.y < 0;
		} else {
			return Input.GetKey(KeyCode.PageDown) || Input.GetKey(KeyCode.KeypadMinus) || Input.mouseScrollDelta.y < 0;
		}
	}

	public static bool GetTabletKeyPressed() {
		return Input.GetKeyDown(KeyCode.Tab);
	}

	public static bool GetDialogueChoiceButton1Pressed() {
		return Input.GetKeyDown(KeyCode.Alpha1);
	}

	public static bool GetDialogueChoiceButton2Pressed() {
		return Input.GetKeyDown(KeyCode.Alpha2);
	}

	public static bool GetDialogueChoiceButton3Pressed() {
		return Input.GetKeyDown(KeyCode.Alpha3);
	}

	public static bool GetDialogueChoiceButton4Pressed() {
		return Input.GetKeyDown(KeyCode.Alpha4);
	}
}
