/*
 * Checks that every base item in the database resolves to a real sprite. Items whose sprite name
 * is the default DummyBox are counted as default names without any lookup; other names are looked
 * up through AssetBundleManager, and a sprite that comes back named DummyBox is counted as not
 * found.
 */
using System.Collections.Generic;
using UnityEngine;

public class MassiveItemSpriteTest : MonoBehaviour {

    public bool go;

    /** Checks if, with the given test parameters, the generation of Item Sprites works. */
    private void Start() {
        if (!go) { return; }

        int start = System.Environment.TickCount;

        // Find the items.
        List<BaseItem> baseItems = DatabaseManager.Instance.DataService.GetAllBaseItem();
        Debug.Log("Total base item are: " + baseItems.Count);
        int spriteDefaultNames = 0;
        int spriteNullErrors = 0;
        foreach (BaseItem baseItem in baseItems) {
            // Items that already name the default sprite get a warning instead of an error, since
            // the lookup would return the default anyway.
            if (baseItem.SpriteName == "DummyBox") {
                Debug.LogWarning("Sprite name default base item " + baseItem.Name);
                spriteDefaultNames++;
            } else {
                Sprite sprite = AssetBundleManager.Instance.GetItemSprite(baseItem.SpriteName);
                // The returned sprite's name is compared with the default name, so a lookup that
                // falls back to DummyBox counts as a missing sprite.
                if (sprite.name == "DummyBox") {
                    Debug.LogError("Sprite name " + baseItem.SpriteName + " not found for base item " + baseItem.Name);
                    spriteNullErrors++;
                }
            }
        }
        // Summarizes both counters; the not-found count is reported as nullErrors.
        Debug.Log("ItemSpriteTest ended with " + spriteDefaultNames + " defaultError(s) and " + spriteNullErrors + " nullError(s)");

        Debug.Log("Total time in ms: " + (System.Environment.TickCount - start));
    }
}
