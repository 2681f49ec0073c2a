/*
 * Raises the static ButtonPress event with this GameObject whenever the Button on the same object
 * is clicked. Listeners such as SaveSlotWindow can react without holding a reference to it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class SingleButtonInfoWindow : MonoBehaviour
{
    public static event Action<GameObject> ButtonPress;

    #region Unity Methods

    private void Awake() {
        GetComponent<Button>().onClick.AddListener(OnButtonPressed);
    }

    private void OnDestroy() {
        GetComponent<Button>().onClick.RemoveAllListeners();
    }

    #endregion


    private void OnButtonPressed() {
        ButtonPress?.Invoke(gameObject);
    }
}
