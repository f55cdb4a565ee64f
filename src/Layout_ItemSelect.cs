/*
 * Runs the shop-shelf screen with six shelves. A locked shelf shows its unlock price and opens a
 * purchase popup. An unlocked shelf shows its placed food with price, stock tag and next sales
 * bonus, or an empty placeholder. Initialize wires the buttons and clones one item template into
 * six slot views. SetImage then rebuilds every slot from UserData on activation and after each
 * change: release, max stock, auto-fill or shelf purchase. SetImage also counts filled shelves,
 * and OnLeaveLayout passes the growth over the first count ever recorded to WalkCatManager.
 */
using static com.dornetro.unityLibraries.L2;
using System.Collections.Generic;
using UnityEngine ;
using UniLinq ;

public class Layout_ItemSelect : L2_LayoutController
{
    /// <summary>
    /// Unlock price per shelf number, with entries only for shelves 3 to 6; SetImage and
    /// OpenNewShelfPopup index it for locked shelves, so shelves 1 and 2 must always report as
    /// usable or the lookup throws KeyNotFoundException.
    /// </summary>
    private Dictionary<int, long> newPlacePrice ;
    public  Layout_ItemSelect()
    {
        newPlacePrice = new Dictionary<int, long>() ;
        newPlacePrice.Add(3, 20000) ;
        newPlacePrice.Add(4, 50000) ;
        newPlacePrice.Add(5, 100000) ;
        newPlacePrice.Add(6, 200000) ;
    }
    
    /// <summary>
    /// Slot views keyed by shelf number 1 to 6, filled in Initialize; SetImage indexes it directly,
    /// so Initialize must run before any redraw.
    /// </summary>
    private Dictionary<int, Transform> itemDataTF ;
    /// <summary>
    /// Static, so it outlives this layout instance; -1 means no count has been recorded yet, and
    /// the first SetImage call replaces it with that call's filled-shelf count.
    /// </summary>
    public static int firstFoodCount = -1 ;
    /// <summary>
    /// Number of shelves holding an item as of the most recent SetImage call.
    /// </summary>
    private int       nowItemCount ;
    /// <summary>
    /// Binds the header and footer buttons, then builds the six slot views by cloning Item/Item_1
    /// and placing each clone at a fixed x offset.
    /// </summary>
    public override void Initialize()
    {
        GameObject backButton = Find("Header/ButtonBack") ;
        ClickEvent.SetOnClickEvent(
            backButton,
            ()=>
            {
                Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1.0f) ;
                Control.ChangeLayout("Layout_Farm") ;
            }
            ,UIButtonMessage.Trigger.OnClick
        ) ;
        
        // Done behaves exactly like Back: shelf edits are written to UserData as they happen, so
        // there is nothing left to commit before returning to the farm.
        GameObject okButton = Find("ItemSelect_ButtonDone") ;
        ClickEvent.SetOnClickEvent(
            okButton,
            ()=>
            {
                Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1.0f) ;
                Control.ChangeLayout("Layout_Farm") ;
            }
            ,UIButtonMessage.Trigger.OnClick
        ) ;
        
        GameObject maxButton = Find("ItemSelect_ButtonMax") ;
        ClickEvent.SetOnClickEvent(
            maxButton,
            ()=>
            {
                Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1.0f) ;
                SetMax() ;
            }
            ,UIButtonMessage.Trigger.OnClick
        ) ;
    
        // SetOmakase is static and only writes shelf data, so the slots must be redrawn here
        // afterwards.
        GameObject omakaseButton = Find("ItemSelect_ButtonOmakase") ;
        ClickEvent.SetOnClickEvent(
            omakaseButton,
            ()=>
            {
                Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1.0f) ;
                SetOmakase() ;
                SetImage() ;
            }
            ,UIButtonMessage.Trigger.OnClick
        ) ;
        
        GameObject bonusButton = Find("Header/ItemSelect_ButtonBonus") ;
        ClickEvent.SetOnClickEvent(
            bonusButton,
            ()=>
            {
                Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1.0f) ;
                Control.ChangeLayout("Layout_BonusList") ;
            }
            ,UIButtonMessage.Trigger.OnClick
        ) ;

        itemDataTF = new Dictionary<int, Transform>() ;
        itemDataTF[1] = FindTransform("Item/Item_1") ;
        for (int i = 2 ; i <= 6 ; i ++)
        {
            // Instantiate copies Item_1 with all its children, so every clone has the same child
            // paths that SetImage looks up.
            GameObject copyBase = Instantiate(itemDataTF[1].gameObject) as GameObject ;
            itemDataTF[i] = copyBase.transform ;
            // Assigning Transform.parent keeps the world transform, so the local scale is reset to
            // match the template under the same parent.
            itemDataTF[i].parent = FindTransform("Item") ;
            itemDataTF[i].localScale = new Vector3(1.0f, 1.0f, 1.0f) ;
        }
        // On screen, left to right, the order is shelves 5, 3, 1, 2, 4, 6, spaced 180 units apart;
        // shelves 1 and 2 sit in the centre and higher shelves alternate outward.
        itemDataTF[5].localPosition = new Vector3(-450.0f, 0.0f, 0.0f) ;
        itemDataTF[3].localPosition = new Vector3(-270.0f, 0.0f, 0.0f) ;
        itemDataTF[1].localPosition = new Vector3(-90.0f, 0.0f, 0.0f) ;
        itemDataTF[2].localPosition = new Vector3(90.0f, 0.0f, 0.0f) ;
        itemDataTF[4].localPosition = new Vector3(270.0f, 0.0f, 0.0f) ;
        itemDataTF[6].localPosition = new Vector3(450.0f, 0.0f, 0.0f) ;
    }

    /// <summary>
    /// Called each time the layout becomes active: shows the header, hides the bottom buttons and
    /// redraws every slot from current data.
    /// </summary>
    public override void OnActiveLayout()
    {
        GlobalLayoutController.SetHeaderActive(true) ;
        GlobalLayoutController.SetBottomButtonActive(false) ;
        
        SetImage() ;

        // The auto-fill button's visibility only changes while the bottom menu is closed;
        // otherwise it keeps its previous state. It becomes visible once the ItemSellStart
        // tutorial has been viewed.
        if (UserData.IsBottomMenuOpen() == false)
        {
            Find("ItemSelect_ButtonOmakase").SetActive(UserData.IsTutorialViewed("ItemSellStart")) ;
        }
    }

    public override void OnLeaveLayout()
    {
        // Passes on the growth in filled shelves since the first recorded count. Example: first
        // count 2 and now 5 gives 3; now 1 would give -1, which is clamped to 0 below.
        WalkCatManager.startDashCatCount = nowItemCount - firstFoodCount ;
        if (WalkCatManager.startDashCatCount < 0)
        {
            WalkCatManager.startDashCatCount = 0 ;
        }
    }
    
    /// <summary>
    /// Rebuilds all six slots and the shelf boxes from UserData and recounts filled shelves. Every
    /// branch re-sets its own elements active or inactive, so a redraw never depends on what the
    /// previous draw left visible.
    /// </summary>
    private void SetImage()
    {
        nowItemCount = 0 ;
        for (int i = 1 ; i <= 6 ; i++)
        {
            // Locked shelf: show its unlock price on the box, make the box open the purchase popup
            // and hide the slot view. The continue means a locked shelf is never counted.
            if (UserData.Farm_IsUsefulShelf(i) == false)
            {
                FindUILabel("Hako/Hako_" + i + "/ItemSelect_PlacePrice/Price").text = string.Format("{0:#,0}", newPlacePrice[i]) ;
                // A C# for-loop variable is shared across iterations, so without this copy every
                // click handler would see the final value 7.
                int i_copy = i ;
                ClickEvent.SetOnClickEvent(
                    Find("Hako/Hako_" + i),
                    ()=>
                    {
                        OpenNewShelfPopup(i_copy) ;
                    },
                    UIButtonMessage.Trigger.OnClick
                ) ;
                itemDataTF[i].gameObject.SetActive(false) ;
                continue ;
            }
            
            // Once unlocked, the box for shelves 3 to 6 is hidden; the boxes for shelves 1 and 2
            // stay visible.
            if (i != 1 && i != 2)
            {
                Hide("Hako/Hako_" + i) ;
            }
            itemDataTF[i].gameObject.SetActive(true) ;
            int itemID = UserData.Farm_GetMainShopShelfItem(i) ;
            
            Transform listButton          = itemDataTF[i].Find("ItemSelect_ListDish") ;
            ClickEvent.SetOnClickEvent(
                listButton,
                ()=>
                {
                    Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1.0f) ;
                    Control.ChangeLayout("Layout_ItemSelectList") ;
                }
            ) ;
            
            // Item id 0 marks an empty shelf: only the placeholder image and the greyed release
            // button are shown, and the shelf is not counted.
            if (itemID == 0)
            {
                itemDataTF[i].Find("ItemSelect_ListShadow").gameObject.SetActive(false) ;
                itemDataTF[i].Find("ItemSelect_ListBonusBase").gameObject.SetActive(false) ;
                itemDataTF[i].Find("ItemSelect_ListBonusGot").gameObject.SetActive(false) ;
                itemDataTF[i].Find("ItemSelect_ListDataBase").gameObject.SetActive(false) ;
                itemDataTF[i].Find("ItemSelect_ListButtonRelease").gameObject.SetActive(false) ;
                itemDataTF[i].Find("ItemImage").gameObject.SetActive(false) ;
                itemDataTF[i].Find("Camera_19/Fuda").gameObject.SetActive(false) ;
                
                itemDataTF[i].Find("ItemSelect_ListImage1").gameObject.SetActive(true) ;
                itemDataTF[i].Find("ItemSelect_ListButtonRelease_g").gameObject.SetActive(true) ;
            }
            else
            {
                ItemSetting.ItemSettingBase item = ItemSetting.GetRealItemData(itemID) ;
                itemDataTF[i].Find("ItemSelect_ListImage1").gameObject.SetActive(false) ;
                itemDataTF[i].Find("ItemSelect_ListButtonRelease_g").gameObject.SetActive(false) ;
                // The sprite comes from FallItemController.spriteCache keyed by the item's image
                // file name, so that cache must already hold the entry.
                itemDataTF[i].Find("ItemImage").GetComponent<SpriteRenderer>().sprite = FallItemController.spriteCache[item.imageFileName] ;                
                itemDataTF[i].Find("ItemImage").gameObject.SetActive(true) ;
                itemDataTF[i].Find("ItemSelect_ListShadow").gameObject.SetActive(true) ;
                
                itemDataTF[i].Find("ItemSelect_ListDataBase").gameObject.SetActive(true) ;
                // Shown price is mainShopGoldBase times priceMagnification, rounded to a whole
                // number with thousands separators; for example 1200 × 1.5 shows 1,800.
                itemDataTF[i].Find("ItemSelect_ListDataBase/Price").GetComponent<UILabel>().text = string.Format("{0:#,0}", Layout_Farm.farmLevelSetting.mainShopGoldBase * item.priceMagnification) ;

                itemDataTF[i].Find("Camera_19/Fuda").gameObject.SetActive(true) ;
                // The stock tag sprite is chosen by shelf number, so each of the six shelves has
                // its own tag art.
                itemDataTF[i].Find("Camera_19/Fuda").GetComponent<UISprite>().spriteName = "ItemSelect_KosuuFuda_" + i ;
                itemDataTF[i].Find("Camera_19/Fuda/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", UserData.Farm_GetMainShopShelfStockCount(i)) ;
                // The Ato element is shown only while the shelf stock is below 1000.
                itemDataTF[i].Find("Camera_19/Fuda/Ato").gameObject.SetActive(UserData.Farm_GetMainShopShelfStockCount(i) < 1000) ;

                // nextBonusNumber 0 means no bonus remains for this item, so the "got" marker
                // replaces the progress panel.
                if (item.nextBonusNumber == 0)
                {
                    itemDataTF[i].Find("ItemSelect_ListBonusGot").gameObject.SetActive(true) ;
                    itemDataTF[i].Find("ItemSelect_ListBonusBase").gameObject.SetActive(false) ;
                }
                else
                {
                    itemDataTF[i].Find("ItemSelect_ListBonusGot").gameObject.SetActive(false) ;
                    itemDataTF[i].Find("ItemSelect_ListBonusBase").gameObject.SetActive(true) ;
                    // Only the marker whose index equals nextBonusNumber is shown; a value other
                    // than 1 or 2 leaves both hidden.
                    for (int j = 1 ; j <= 2 ; j++)
                    {
                        itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus" + j).gameObject.SetActive(item.nextBonusNumber == j) ;
                    }
                    int nextSellCount = item.nextBonusSellCount ;
                    int sellCount = UserData.GetFoodTotalSellCount(itemID) ;
                    // Sell count and target are written as plain integers with no thousands
                    // separators, unlike the prices.
                    itemDataTF[i].Find("ItemSelect_ListBonusBase/SellCount").GetComponent<UILabel>().text = "" + sellCount ;
                    itemDataTF[i].Find("ItemSelect_ListBonusBase/SellTarget").GetComponent<UILabel>().text = "" + nextSellCount ;
                    
                    // All five reward icons are hidden first, so that only the one the switch
                    // enables stays visible.
                    itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_gold").gameObject.SetActive(false) ;
                    itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_medal").gameObject.SetActive(false) ;
                    itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_attackUp").gameObject.SetActive(false) ;
                    itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_leaderAttackUp").gameObject.SetActive(false) ;
                    itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_farmSaleUp").gameObject.SetActive(false) ;
                    
                    // The value is parsed before the type is checked, so a non-numeric value
                    // throws FormatException for every reward type.
                    int bonusValue = int.Parse(item.nextBonusDetail.value) ;
                    switch(item.nextBonusDetail.type)
                    {
                        // Gold is drawn as up to six digit sprites, with place k showing
                        // bonusValue / 10^k % 10, each place shown only once the value reaches it.
                        // Example 12345: ones 5, tens 4, hundreds 3, thousands 2 with the comma
                        // shown, ten-thousands 1 and Text hidden.
                        case "gold":
                            {
                                itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_gold").gameObject.SetActive(true) ;
                                // Text and Comma_1 start as shown and hidden; the thousands branch
                                // turns the comma on, and the ten-thousands branch turns Text off.
                                itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_gold/Text").gameObject.SetActive(true) ;
                                itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_gold/Comma_1").gameObject.SetActive(false) ;
                                itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_gold/Number_1").GetComponent<UISprite>().spriteName = "ItemSelect_ListNumber_" + bonusValue % 10 ;
                                if (bonusValue >= 10)
                                {
                                    itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_gold/Number_10").GetComponent<UISprite>().spriteName = "ItemSelect_ListNumber_" + bonusValue / 10 % 10 ;
                                    itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_gold/Number_10").gameObject.SetActive(true) ;
                                }
                                else
                                {
                                    itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_gold/Number_10").gameObject.SetActive(false) ;
                                }
                                if (bonusValue >= 100)
                                {
                                    itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_gold/Number_100").GetComponent<UISprite>().spriteName = "ItemSelect_ListNumber_" + bonusValue / 100 % 10 ;
                                    itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_gold/Number_100").gameObject.SetActive(true) ;
                                }
                                else
                                {
                                    itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_gold/Number_100").gameObject.SetActive(false) ;
                                }
                                if (bonusValue >= 1000)
                                {
                                    itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_gold/Number_1000").GetComponent<UISprite>().spriteName = "ItemSelect_ListNumber_" + bonusValue / 1000 % 10 ;
                                    itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_gold/Number_1000").gameObject.SetActive(true) ;
                                    itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_gold/Comma_1").gameObject.SetActive(true) ;
                                }
                                else
                                {
                                    itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_gold/Number_1000").gameObject.SetActive(false) ;
                                }
                                if (bonusValue >= 10000)
                                {
                                    itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_gold/Number_10000").GetComponent<UISprite>().spriteName = "ItemSelect_ListNumber_" + bonusValue / 10000 % 10 ;
                                    itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_gold/Number_10000").gameObject.SetActive(true) ;
                                    itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_gold/Text").gameObject.SetActive(false) ;
                                }
                                else
                                {
                                    itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_gold/Number_10000").gameObject.SetActive(false) ;
                                }
                                if (bonusValue >= 100000)
                                {
                                    itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_gold/Number_100000").GetComponent<UISprite>().spriteName = "ItemSelect_ListNumber_" + bonusValue / 100000 % 10 ;
                                    itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_gold/Number_100000").gameObject.SetActive(true) ;
                                }
                                else
                                {
                                    itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_gold/Number_100000").gameObject.SetActive(false) ;
                                }
                            }
                            break ;
                        default:
                            // Any other type uses the child named Bonus_ plus the type string,
                            // which must exist under ItemSelect_ListBonusBase. Only three digit
                            // places are drawn here, so for example 1234 appears as 234.
                            itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_" + item.nextBonusDetail.type).gameObject.SetActive(true) ;
                            itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_" + item.nextBonusDetail.type + "/Number_1").GetComponent<UISprite>().spriteName = "ItemSelect_ListNumber_" + bonusValue % 10 ;
                            if (bonusValue >= 10)
                            {
                                itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_" + item.nextBonusDetail.type + "/Number_10").GetComponent<UISprite>().spriteName = "ItemSelect_ListNumber_" + bonusValue / 10 % 10 ;
                                itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_" + item.nextBonusDetail.type + "/Number_10").gameObject.SetActive(true) ;
                            }
                            else
                            {
                                itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_" + item.nextBonusDetail.type + "/Number_10").gameObject.SetActive(false) ;
                            }
                            if (bonusValue >= 100)
                            {
                                itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_" + item.nextBonusDetail.type + "/Number_100").GetComponent<UISprite>().spriteName = "ItemSelect_ListNumber_" + bonusValue / 100 % 10 ;
                                itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_" + item.nextBonusDetail.type + "/Number_100").gameObject.SetActive(true) ;
                            }
                            else
                            {
                                itemDataTF[i].Find("ItemSelect_ListBonusBase/Bonus_" + item.nextBonusDetail.type + "/Number_100").gameObject.SetActive(false) ;
                            }
                            break ;
                    }
                }

                // Release empties the shelf by writing item id 0 and redraws, so the slot switches
                // to the empty placeholder and the count drops.
                itemDataTF[i].Find("ItemSelect_ListButtonRelease").gameObject.SetActive(true) ;
                int i_copy = i ;
                ClickEvent.SetOnClickEvent(
                    itemDataTF[i].Find("ItemSelect_ListButtonRelease"), 
                    ()=>
                    {
                        Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1.0f) ;
                        UserData.Farm_SetMainShopShelfItem(i_copy, 0) ;
                        SetImage() ;
                    }
                ) ;
                // Only shelves that are unlocked and hold an item reach this increment.
                nowItemCount++;
            }
            
        }
        
        // The first SetImage call after start-up fixes the baseline that OnLeaveLayout subtracts;
        // later calls leave it unchanged.
        if (firstFoodCount == -1)
        {
            firstFoodCount = nowItemCount ;
        }
    }

    /// <summary>
    /// For every filled shelf, sets its stock to the total owned count of that food, skips empty
    /// shelves, then redraws so the stock tags update.
    /// </summary>
    private void SetMax()
    {
        for (int i = 1; i <= 6; i++)
        {
            int itemId = UserData.Farm_GetMainShopShelfItem(i) ;
            if (itemId == 0)
            {
                continue ;
            }
            UserData.Farm_SetMainShopShelfStockCount(i, UserData.GetFoodItemCount(itemId)) ;
        }
        SetImage() ;
    }
    
    /// <summary>
    /// Refills the shelves automatically from owned food, ranked by stock × priceMagnification. It
    /// writes only to UserData; callers must redraw.
    /// </summary>
    public static void SetOmakase()
    {
        //所持している食材のリストを作りつつ、価格順に並び替え
        Dictionary<int, long> itemList = new Dictionary<int, long>() ;
        // Only items with a nonzero owned count are ranked. The score is truncated to long; for
        // example stock 30 with magnification 2.5 scores 75.
        for (int i = 1, n = ItemSetting.MaxItemCount ; i <= n ; i++)
        {
            if (UserData.GetFoodItemCount(i) == 0)
            {
                continue ;
            }
            ItemSetting.ItemSettingBase item = ItemSetting.GetRealItemData(i) ;
            itemList[i] = (long)(item.stock * item.priceMagnification) ;
        }
        // OrderByDescending is lazy, so each of the two foreach loops below sorts the dictionary
        // again; both see the same ranking because the dictionary is not changed in between.
        IOrderedEnumerable<KeyValuePair<int, long>> sortedList = itemList.OrderByDescending(n => n.Value) ;
        
        //食材棚を一度リセットして空ける
        for (int i = 1 ; i <= 6 ; i++)
        {
            // All six shelves are cleared first, so the placement passes below start from empty
            // shelves.
            UserData.Farm_SetMainShopShelfItem(i, 0) ;
        }
        
        //ボーナス到達していないものを配置
        int count = 0 ;
        // First pass: items that still have a bonus pending, highest score first. The count is
        // shared with the second pass and checked after incrementing, so at most six items are
        // placed in total, counting both passes.
        foreach (KeyValuePair<int, long> pair in sortedList)
        {
            ItemSetting.ItemSettingBase item = ItemSetting.GetRealItemData(pair.Key) ;
            if (item.nextBonusNumber == 0)
            {
                continue ;
            }
            count++ ;
            if (count >= 7)
            {
                break ;
            }
            UserData.Farm_SetMainShopShelfItemInEmpty(pair.Key) ;
        }

        //ボーナス到達しているものを配置
        foreach (KeyValuePair<int, long> pair in sortedList)
        {
            ItemSetting.ItemSettingBase item = ItemSetting.GetRealItemData(pair.Key) ;
            if (item.nextBonusNumber != 0)
            {
                continue ;
            }
            count++ ;
            if (count >= 7)
            {
                break ;
            }
            UserData.Farm_SetMainShopShelfItemInEmpty(pair.Key) ;
        }
    }

    /// <summary>
    /// Shows the unlock popup for one shelf with its price and binds the confirm button to the
    /// purchase.
    /// </summary>
    private void OpenNewShelfPopup(int shelfNumber)
    {
        PopupController popup = L2_LayoutController.GetLayout("Popup_NewShelf").GetComponent<PopupController>() ;
        Transform contents = L2_LayoutController.GetLayout("Popup_NewShelf").FindTransform("Alpha/Contents") ;
        contents.Find("Price").GetComponent<UILabel>().text = string.Format("{0:#,0}", newPlacePrice[shelfNumber]) ;
        
        ClickEvent.SetOnClickEvent(
            contents.Find("Popup_NewShelf_Button"),
            ()=>
            {
                Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1.0f) ;

                // Not enough gold: show the shortage popup and close this one, with nothing
                // charged and the shelf left locked.
                if (UserData.IsGoldBuyable(newPlacePrice[shelfNumber]) == false)
                {
                    GlobalLayoutController.ViewGoldTarinaiPopup();
                    popup.ClosePopup();
                    return ;
                }
                // The price is deducted by passing its negative to UpGoldCount. The shelf is
                // unlocked before SetImage runs, so the redraw shows a usable slot.
                UserData.UpGoldCount(0 - newPlacePrice[shelfNumber]) ;
                UserData.Farm_SetUsefulShelf(shelfNumber, true) ;
                
                NewShelfGetController.SetWindow() ;
                Sound.PlaySEAutoChannel(Asset.Load("SE_Fanfare", typeof(AudioClip)) as AudioClip, 1.0f) ;
                SetImage() ;
                popup.ClosePopup() ;
            }
        ) ;
        // The popup opens only after its price label and button have been set for this shelf.
        popup.OpenPopup() ;
    }
}
