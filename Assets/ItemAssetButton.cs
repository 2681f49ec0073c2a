/*
 * Forwards a button press by name to a method on another component, using Unity's SendMessage;
 * until SetButtonMethod supplies a non-empty name, presses do nothing.
 */
using UnityEngine;

public class ItemAssetButton : MonoBehaviour
{
    private MonoBehaviour caller;
    private string methodName;


    public void SetButtonMethod(MonoBehaviour caller, string methodName)
    {
        this.caller = caller;
        this.methodName = methodName;
    }

    public void ButtonPressed()
    {
        if (!string.IsNullOrEmpty(methodName))
        {
            caller.SendMessage(methodName);
        }
    }
}
