using UnityEngine;

/// <summary>
/// Checks every base item in the database for a usable description text and logs an error per bad
/// item.
/// </summary>
public class MassiveItemFlavorTextTest : MonoBehaviour {

    public bool go;

    /** Checks if the Flavor Text of every Base Item is valid. */
    private void Start() {
        if (!go) { return; }

        int start = System.Environment.TickCount;
  
        // TEST EXECUTION.
        foreach (BaseItem baseItem in DatabaseManager.Instance.DataService.GetAllBaseItem()) {
            // Base item has custom flavor text.
            if (!string.IsNullOrEmpty(baseItem.FlavorTextKey) && baseItem.FlavorText.Contains("ERROR")) {
                Debug.LogError("Item ID: " + baseItem.Id + " - Invalid FlavorText!");
            }
            // Base item has no custom flavor text, assign default one.
            if (string.IsNullOrEmpty(baseItem.FlavorTextKey)) {
                // An item without its own key must carry exactly its category's default text, and
                // that default must not contain "ERROR" either.
                if (baseItem.FlavorText != ItemCategoryMethods.GetFlavorText(baseItem.Category) || baseItem.FlavorText.Contains("ERROR")) {
                    Debug.LogError("Item ID: " + baseItem.Id + " - Invalid category FlavorText!");
                }
            }
        }

        Debug.Log("Total time in ms: " + (System.Environment.TickCount - start));
    }
}
