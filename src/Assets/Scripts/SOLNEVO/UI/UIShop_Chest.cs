/*
 * Fills one shop chest slot from a server list entry and switches it between an unbought state and
 * a purchased state. InitDate takes the first shop good, sets the name from the card or chip
 * table, then calls NotBuy or HaveBuy according to status. NotBuy shows the price or free marker
 * and wires the button to buy by the stored itemId. HaveBuy shows the purchased marker, swaps
 * materials and disables the button.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 商店 宝箱
/// </summary>
public class ShopChestItem
{
    /// <summary>
    /// Slot position; in NotBuy index 0 shows the FREE marker, any other index shows the diamond
    /// price.
    /// </summary>
    public int itemIndex;
    /// <summary>
    /// Set by InitDate and read only when the buy button is clicked.
    /// </summary>
    private int itemId;
    public Transform otherObj;
    public Transform otherObj_back;
    public Image otherObj_back_image;
    public Button otherObj_back_Button;
    public MultiText otherObj_nameText;
    public Image otherObj_icon;
    public Transform otherObj_FREE;
    public MultiText otherObj_FreeText;
    public Transform otherObj_Diamond;
    public MultiText otherObj_DiamondNumber;
    public Transform otherObj_Purchased;
    public Transform otherObj_Discount;
    public MultiText otherObj_DiscountText;

    public void InitDate(CS.listDtoRes _listDtoRes)
    {
        itemId = _listDtoRes.itemId;
        // Only the first good is used; an empty shopGoods list throws here.
        CS.ShopGood _shopGood = _listDtoRes.shopGoods[0];
        // Goods types other than tcard and tchip leave the name text unchanged.
        if (_shopGood.goodsType == "tcard")
        {
            TCard _tCard = TCardReader.Lookup(_shopGood.goodsId);
            // Text is the localized name, an underscore, then the table ID.
            otherObj_nameText.text = UIMainProp.Inst.GetLanguageStr(_tCard.Name) + "_" + _tCard.ID;
        }
        else if (_shopGood.goodsType == "tchip")
        {
            TChip _tChip = TChipReader.Lookup(_shopGood.goodsId);
            otherObj_nameText.text = UIMainProp.Inst.GetLanguageStr(_tChip.Name) + "_" + _tChip.ID;
        }

        // A status other than 0 or 1 leaves the slot's visibility and button as they were.
        if (_listDtoRes.status == 0)
        {
            NotBuy(_shopGood);
        }
        else if (_listDtoRes.status == 1)
        {
            HaveBuy(_shopGood);
        }
    }

    public void NotBuy(CS.ShopGood _shopGood)
    {
        otherObj_nameText.gameObject.SetActive(true);
        otherObj_FREE.gameObject.SetActive(itemIndex == 0);
        otherObj_Diamond.gameObject.SetActive(itemIndex != 0);
        otherObj_Purchased.gameObject.SetActive(false);
        otherObj_DiamondNumber.text = _shopGood.price.ToString();
        // Clearing materials undoes HaveBuy's materials when the slot is reused.
        otherObj_icon.material = null;
        otherObj_back_image.material = null;
        // Removing old listeners first keeps repeated InitDate calls from stacking buy requests.
        otherObj_back_Button.onClick.RemoveAllListeners();
        otherObj_back_Button.onClick.AddListener(delegate
        {
            DateHandle.Inst.BuyShopGoodsitem(itemId);
        });
        otherObj_back_Button.interactable = true;
    }

    public void HaveBuy(CS.ShopGood _shopGood)
    {
        otherObj_nameText.gameObject.SetActive(false);
        otherObj_FREE.gameObject.SetActive(false);
        otherObj_Diamond.gameObject.SetActive(false);
        otherObj_Purchased.gameObject.SetActive(true);
        otherObj_icon.material = GameProp.Inst.ABGetMaterial(ABProjectEnum.resource_ui, "putNormal", true);
        otherObj_back_image.material = GameProp.Inst.ABGetMaterial(ABProjectEnum.resource_ui, "putNormal", true);
        // NotBuy's listener stays attached; setting interactable to false is what blocks further
        // clicks.
        otherObj_back_Button.interactable = false;
    }
}

/// <summary>
/// 商店状态
/// </summary>
public class ShopOtherItem
{
    public Transform otherObj;
    public Button otherObj_back;
    public MultiText otherObj_nameText;
    public Image otherObj_icon;
    public MultiText otherObj_priceText;
    public Transform otherObj_Discount;
    public MultiText otherObj_DiscountText;
}
