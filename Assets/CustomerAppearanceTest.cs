/*
 * Previews a customer's appearance in a Unity UI. It holds one current gender, one skin colour and
 * a numeric id for each part. It loads the matching sprites from AssetBundleManager into five
 * layered Images and mirrors each value in a text label. Start draws everything once; the public
 * Change methods, meant for UI buttons, step one value, clamp it and refresh only the images and
 * labels that depend on it, while a gender switch redraws all.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CustomerAppearanceTest : MonoBehaviour
{
    [SerializeField] private Image headImage;
    [SerializeField] private Image hairImage;
    [SerializeField] private Image faceImage;
    [SerializeField] private Image bodyImage;
    [SerializeField] private Image dressImage;

    [SerializeField] private TextMeshProUGUI hairIdText;
    [SerializeField] private TextMeshProUGUI faceIdText;
    [SerializeField] private TextMeshProUGUI bodyIdText;
    [SerializeField] private TextMeshProUGUI dressIdText;
    [SerializeField] private TextMeshProUGUI sexIdText;
    [SerializeField] private TextMeshProUGUI skinColorIdText;

    /// <summary>
    /// Part ids start at 1 and skin colour at 0, the lowest values the Change methods allow.
    /// </summary>
    private Gender currentGender = Gender.F;
    private int currentHairId = 1;
    private int currentFaceId = 1;
    private int currentBodyId = 1;
    private int currentDressId = 1;
    private int currentSkinColorId;

    private void Start()
    {
        RederCustomer();
    }

    /// <summary>
    /// Sets every sprite, tint and label from the current state; the dress lookup takes the body id
    /// as well as the dress id.
    /// </summary>
    private void RederCustomer()
    {
        headImage.sprite = AssetBundleManager.Instance.GetHeadSprite(currentGender);
        hairImage.sprite = AssetBundleManager.Instance.GetHairSprite(currentGender, currentHairId);
        faceImage.sprite = AssetBundleManager.Instance.GetFaceSprite(currentGender, currentFaceId);
        bodyImage.sprite = AssetBundleManager.Instance.GetBodySprite(currentGender, currentBodyId);
        dressImage.sprite = AssetBundleManager.Instance.GetDressSprite(currentGender, currentBodyId, currentDressId);

        // Only head and body are tinted with the skin colour; hair, face and dress keep their
        // sprite colours.
        headImage.color = SkinColorMethods.GetColor((SkinColor)currentSkinColorId);
        bodyImage.color = SkinColorMethods.GetColor((SkinColor)currentSkinColorId);

        hairIdText.text = currentHairId.ToString();
        faceIdText.text = currentFaceId.ToString();
        bodyIdText.text = currentBodyId.ToString();
        dressIdText.text = currentDressId.ToString();
        sexIdText.text = currentGender.ToString();
        skinColorIdText.text = currentSkinColorId.ToString();
    }

    public void ChangeHair(bool increment)
    {
        // The pre-increment moves the field first, then Clamp keeps it within 1..80 for either
        // gender: at 80, incrementing gives 81, which is clamped back to 80.
        currentHairId = Mathf.Clamp(increment ? ++currentHairId : --currentHairId, 1, currentGender == Gender.F ? 80 : 80);
        hairImage.sprite = AssetBundleManager.Instance.GetHairSprite(currentGender, currentHairId);
        hairIdText.text = currentHairId.ToString();
    }

    public void ChangeFace(bool increment)
    {
        currentFaceId = Mathf.Clamp(increment ? ++currentFaceId : --currentFaceId, 1, currentGender == Gender.F ? 80 : 80);
        faceImage.sprite = AssetBundleManager.Instance.GetFaceSprite(currentGender, currentFaceId);
        faceIdText.text = currentFaceId.ToString();
    }

    public void ChangeBody(bool increment)
    {
        // Bodies range 1..3; the dress sprite is reloaded below because its lookup also uses the
        // body id.
        currentBodyId = Mathf.Clamp(increment ? ++currentBodyId : --currentBodyId, 1, currentGender == Gender.F ? 3 : 3);
        bodyImage.sprite = AssetBundleManager.Instance.GetBodySprite(currentGender, currentBodyId);
        dressImage.sprite = AssetBundleManager.Instance.GetDressSprite(currentGender, currentBodyId, currentDressId);
        bodyIdText.text = currentBodyId.ToString();
    }

    public void ChangeDress(bool increment)
    {
        // The upper bound comes from per-body dress count tables indexed by body id minus one, so
        // body 1 reads the first entry of the female or male table.
        currentDressId = Mathf.Clamp(increment ? ++currentDressId : --currentDressId, 1, currentGender == Gender.F ? AssetBundleManager.TOTAL_NUMBER_OF_CUSTOMER_DRESS_PER_BODY_FEMALE[currentBodyId - 1] : AssetBundleManager.TOTAL_NUMBER_OF_CUSTOMER_DRESS_PER_BODY_MALE[currentBodyId - 1]);
        dressImage.sprite = AssetBundleManager.Instance.GetDressSprite(currentGender, currentBodyId, currentDressId);
        dressIdText.text = currentDressId.ToString();
    }

    public void ChangeGender()
    {
        // Part ids and skin colour are kept across the switch, and the full redraw reloads every
        // gender-specific sprite.
        currentGender = currentGender == Gender.F ? Gender.M : Gender.F;
        RederCustomer();
    }

    public void ChangeSkinColor(bool increment)
    {
        // The id runs from 0 to the number of SkinColor values minus one and is cast straight to
        // SkinColor; with four values, incrementing from 3 stays at 3.
        currentSkinColorId = Mathf.Clamp(increment ? ++currentSkinColorId : --currentSkinColorId, 0, System.Enum.GetValues(typeof(SkinColor)).Length - 1);
        headImage.color = SkinColorMethods.GetColor((SkinColor)currentSkinColorId);
        bodyImage.color = SkinColorMethods.GetColor((SkinColor)currentSkinColorId);
        skinColorIdText.text = currentSkinColorId.ToString();
    }
}
