/// <summary>
/// Adds a fixed gem pack, chosen by index, to the shared gem total, then refreshes the UI's gem
/// display and shows its success popup.
/// </summary>
public class ShopManager : UnityEngine.MonoBehaviour
{
    public static ShopManager Instance;

    public ShopManager()
    {
    }

    private void Awake()
    {
        Instance = this;
    }

    public void ShopGems(int index)
    {
        // Indices outside 0–4 credit nothing yet still refresh and show the popup.
        if (index == 0)
        {
            StaticValue.totalGems += 200;
        }
        else if (index == 1)
        {
            StaticValue.totalGems += 600;
        }
        else if (index == 2)
        {
            StaticValue.totalGems += 1500;
        }
        else if (index == 3)
        {
            StaticValue.totalGems += 2500;
        }
        else if (index == 4)
        {
            StaticValue.totalGems += 4000;
        }

        UIControl.Instance.UpdateGems();
        UIControl.Instance.inAppSuccessPopup.SetActive(true);
    }
}
