using UnityEngine;

/// <summary>The shop panel; indexShop is the tab it opens on.</summary>
public class ShopController : MonoBehaviour
{
    public int indexShop;
}
