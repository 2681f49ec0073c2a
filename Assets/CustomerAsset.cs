using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The picture of a customer. An ordinary customer is layered from body, dress, head, face and
/// hair, chosen by gender and the customer's part ids, with head and body tinted in the skin colour.
/// An encounter customer has no parts of their own and shows their story character's image.
/// </summary>
public class CustomerAsset : MonoBehaviour
{
    [SerializeField] private Image bodyImage;
    [SerializeField] private Image dressImage;
    [SerializeField] private Image headImage;
    [SerializeField] private Image faceImage;
    [SerializeField] private Image hairImage;
    [SerializeField] private Image characterImage;

    public void Initialize(Customer customer)
    {
        bool isEncounter = customer.Type == CustomerType.ENCOUNTER;

        bodyImage.gameObject.SetActive(!isEncounter);
        dressImage.gameObject.SetActive(!isEncounter);
        headImage.gameObject.SetActive(!isEncounter);
        faceImage.gameObject.SetActive(!isEncounter);
        hairImage.gameObject.SetActive(!isEncounter);
        characterImage.gameObject.SetActive(isEncounter);

        if (isEncounter)
        {
            characterImage.sprite = AssetBundleManager.Instance.GetRecurrentCharacterImage(EncounterCharacterMethods.GetSpriteName(customer.Encounter.Character));
            return;
        }

        Gender gender = customer.Generality.Gender;
        bodyImage.sprite = AssetBundleManager.Instance.GetBodySprite(gender, customer.BodyId);
        // Dresses are drawn per body shape, so the dress sprite depends on the body id too.
        dressImage.sprite = AssetBundleManager.Instance.GetDressSprite(gender, customer.BodyId, customer.DressId);
        headImage.sprite = AssetBundleManager.Instance.GetHeadSprite(gender);
        faceImage.sprite = AssetBundleManager.Instance.GetFaceSprite(gender, customer.FaceId);
        hairImage.sprite = AssetBundleManager.Instance.GetHairSprite(gender, customer.HairId);

        headImage.color = SkinColorMethods.GetColor(customer.SkinColor);
        bodyImage.color = SkinColorMethods.GetColor(customer.SkinColor);
    }
}
