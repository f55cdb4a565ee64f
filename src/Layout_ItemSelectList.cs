/*
 * Shows the player's food items as a grid of cells five to a row. A tap on a cell puts that item
 * on a main-shop shelf and shows the item's details and lock-on controls in a speech bubble. Each
 * time the layout becomes active, SetImage reads the shelf and lock-on state from UserData through
 * SetShelfData and rebuilds the grid in three passes: shelf items first, then a locked-on item
 * that is not on a shelf, then the other owned items sorted by price multiplier or by stock
 * according to the static sortTarget. Cells named List_1, List_2 and so on are reused, or cloned
 * from the hidden Scroll/ListBase, and their transforms are kept in listTFList for Loop to show or
 * hide as the list scrolls. The fields shelfData and lockOnItemId are shared by the methods, so
 * SetShelfData must run before a cell or the bubble is drawn.
 */
using UnityEngine;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.L2;
using UniLinq;

/// <summary>
/// アイテムセレクトリスト
/// </summary>
public class Layout_ItemSelectList : L2_LayoutController {

    /// <summary>スクロールオブジェクト</summary>
    private Transform scrollTF;

    /// <summary>リストTFリスト</summary>
    private List<Transform> listTFList;

    /// <summary>棚情報</summary>
    private Dictionary<int, int> shelfData;

    /// <summary>ロックオン商品ID</summary>
    private int lockOnItemId;

    /// <summary>整列変数</summary>
    public static string sortTarget = "Price";

    /// <summary>整列前品数</summary>
    private Dictionary<int, ItemSetting.ItemSettingBase> beforSort;

    /// <summary>整列対象</summary>
    private Transform listPositionTarget;

    /// <summary>リスト有効チェック用ウエイト</summary>
    private float listPositionActiveCheckWait = 0.2f;

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Initialize () {

        // スクロールオブジェクト取得
        scrollTF = FindTransform("Scroll");

        // 「戻る」ボタン
        GameObject target = Find("Scroll/Header/ItemList_ButtonBack");
        // This back button and the bubble's done button below both return to Layout_ItemSelect and
        // write nothing to UserData, because shelf and lock-on changes are saved at the moment
        // they are tapped.
        ClickEvent.SetOnClickEvent(target, () => {

            // SE再生
            Sound.PlaySEAutoChannel(
                Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1.0f);

            Control.ChangeLayout("Layout_ItemSelect");
        }, UIButtonMessage.Trigger.OnClick);

        // テキストボタン
        target = Find("Fukidashi/ItemSelectList_ButtonDone");
        ClickEvent.SetOnClickEvent(target, () => {

            // SE再生
            Sound.PlaySEAutoChannel(
                Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1.0f);

            Control.ChangeLayout("Layout_ItemSelect");
        }, UIButtonMessage.Trigger.OnClick);

        // 金並び替え
        ClickEvent.SetOnClickEvent(Find("Scroll/Header/ButtonPrice_On"), () => {

            // SE再生
            Sound.PlaySEAutoChannel(
                Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1.0f);

            // sortTarget is static, so the chosen order is kept when this layout is left and
            // entered again; SetImage rebuilds the whole grid and swaps which header sort buttons
            // are shown.
            sortTarget = "Price";
            SetImage();
        }, UIButtonMessage.Trigger.OnClick);

        // 在庫並び替え
        ClickEvent.SetOnClickEvent(Find("Scroll/Header/ButtonStock_On"), () => {

            // SE再生
            Sound.PlaySEAutoChannel(
                Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1.0f);

            // SetImage treats only the exact string "Stock" as stock order, and any other value
            // gives price order.
            sortTarget = "Stock";
            SetImage();
        }, UIButtonMessage.Trigger.OnClick);

        // 「閉じる」ボタン
        target = GetLayout("Popup_RockOnError").Find("Alpha/Contents/Popup_ButtonClose");
        ClickEvent.SetOnClickEvent(target, () => {

            // SE再生
            Sound.PlaySEAutoChannel(
                Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1.0f);

            // Closes the error popup that the greyed lock button in Fukidashi opens.
            GetLayout("Popup_RockOnError").GetComponent<PopupController>().ClosePopup();
        }, UIButtonMessage.Trigger.OnClick);

        // 「閉じる」ボタン
        target = GetLayout("Popup_RockOnEnable").Find("Alpha/Contents/Popup_ButtonClose");
        ClickEvent.SetOnClickEvent(target, () => {

            // SE再生
            Sound.PlaySEAutoChannel(
                Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1.0f);

            GetLayout("Popup_RockOnEnable").GetComponent<PopupController>().ClosePopup();
        }, UIButtonMessage.Trigger.OnClick);
    }

    /// <summary>
    /// アクティブになったとき
    /// </summary>
    public override void OnActiveLayout () {

        // ヘッダーを非表示
        GlobalLayoutController.SetHeaderActive(false);

        // ボトムボタンを非表示
        GlobalLayoutController.SetBottomButtonActive(false);

        // スクロールオブジェクトの位置をリセットする
        Find("Scroll").transform.localPosition = new Vector3(0, 0, 0);
        // Both the transform and the UIPanel clip offset are set to zero, so the list opens at the
        // top; ListPositionActive reads this same localPosition to pick visible cells. Fukidashi()
        // runs before SetImage, so when no item qualifies, SetImage's no-item message replaces the
        // placeholder bubble.
        Find("Scroll").GetComponent<UIPanel>().clipOffset = new Vector3(0, 0, 0);

        // 吹き出しを設定
        Fukidashi();

        // イメージセット
        SetImage();
    }

    /// <summary>
    /// ループ
    /// </summary>
    public override void Loop () {

        // リスト有効チェック
        ListPositionActive();
    }

    /// <summary>
    /// イメージセット
    /// </summary>
    private void SetImage () {

        // 棚情報を設定
        SetShelfData();

        // 最大アイテム数取得
        int maxItemId = ItemSetting.MaxItemCount;
        // Maps item id to its real setting data for every id from 1 to MaxItemCount whose owned
        // count is not zero; an item with a zero count can still appear in the grid as a shelf or
        // lock-on cell.
        beforSort = new Dictionary<int, ItemSetting.ItemSettingBase>();
        for (int i = 1; i <= maxItemId; i++) {

            // 在庫が無ければ次へ
            if (UserData.GetFoodItemCount(i) == 0) continue;

            beforSort[i] = ItemSetting.GetRealItemData(i);
        }

        // 金で並び替え
        var sortedDict = beforSort.OrderByDescending(n => n.Value.priceMagnification);

        // 在庫で並び替え
        if (sortTarget == "Stock") {
            // OrderByDescending is deferred, so whichever query is assigned here is only run by
            // the foreach further down, after the shelf and lock-on passes.
            sortedDict = beforSort.OrderByDescending(n => n.Value.stock);
            // The header shows the Off sprite for the current order and the On button, which
            // carries the click handler, for the other order.
            Hide("Scroll/Header/ButtonPrice_Off");
            Show("Scroll/Header/ButtonStock_Off");
            Show("Scroll/Header/ButtonPrice_On");
            Hide("Scroll/Header/ButtonStock_On");
        } else {
            Show("Scroll/Header/ButtonPrice_Off");
            Hide("Scroll/Header/ButtonStock_Off");
            Hide("Scroll/Header/ButtonPrice_On");
            Show("Scroll/Header/ButtonStock_On");
        }

        // ベース取得
        GameObject baseObj = Find("Scroll/ListBase");
        // The template is kept inactive and is not a cell itself; clones made from it start
        // inactive until SetActive(true) is called below.
        baseObj.SetActive(false);

        // ペアレント取得
        Transform parentTF = FindTransform("Scroll/ListParent");
        // Every existing cell is hidden first, so cells left over from a longer earlier list stay
        // hidden, because only names up to the new listNumber are shown again.
        Control.SetChildrenActive(parentTF.gameObject, false);

        // The template's own y is used as the y of the top row.
        float baseY = baseObj.transform.localPosition.y;

        // Five cells per row, 1000 units of row width split into 200-unit columns, and 300 units
        // between rows.
        int numberOfLine = 5;

        float stratPosX = 1000f;

        float lineApart = 300f;

        // listTFList is rebuilt on every call, so Loop's visibility checks cover only the cells
        // placed in this pass.
        listTFList = new List<Transform>();

        // listNumber is the 1-based slot counter shared by the three passes, so each pass carries
        // on from where the one before it stopped.
        int listNumber = 0;

        // The first pass reads the shelf entry for each index from 1 to maxItemId and gives a cell
        // to every entry that is not zero, so shelf items always take the first cells.
        for (int i = 1; i <= maxItemId; i++) {

            // 棚配置無しならば何もせず次へ
            if (UserData.Farm_GetMainShopShelfItem(i) == 0) continue;
            listNumber++;

            // The cell shows the item whose id is stored in the shelf entry, not item i.
            ItemSetting.ItemSettingBase realItemData = ItemSetting.GetRealItemData(UserData.Farm_GetMainShopShelfItem(i));

            // リストオブジェクト取得できない場合生成する
            Transform listObject;
            // Cells are looked up by name, so List_N is reused on later rebuilds and only
            // instantiated the first time that many cells are needed.
            if (parentTF.Find("List_" + listNumber)) {
                listObject = parentTF.Find("List_" + listNumber);
            } else {
                listObject = (Object.Instantiate(baseObj) as GameObject).transform;
                listObject.name = "List_" + listNumber;
                // Setting parent keeps the world transform, so localScale is set back to 1 right
                // after to undo any scaling caused by the parent.
                listObject.parent = parentTF;
                listObject.localScale = new Vector3(1, 1, 1);
            }

            // 座標リストに追加
            listTFList.Add(listObject);

            // 座標調整
            float posX = -stratPosX / numberOfLine * (numberOfLine / 2) + stratPosX / numberOfLine * ((listNumber - 1) % numberOfLine);
            // 1000 / 5 gives 200-unit columns, and the integer numberOfLine / 2 = 2, so the
            // columns sit at -400, -200, 0, 200 and 400; the row is the integer (listNumber - 1) /
            // 5. For listNumber 7, column 6 % 5 = 1 gives posX -200, and row 1 gives posY baseY -
            // 300.
            float posY = baseY - (listNumber - 1) / numberOfLine * lineApart;
            listObject.localPosition = new Vector3(posX, posY, 0);
            listObject.gameObject.SetActive(true);

            // リーストのイメージセット
            SetListImage(listNumber, listObject, realItemData);
        }

        // ロックオン商品が棚に無い
        if (lockOnItemId != 0 && !shelfData.ContainsKey(lockOnItemId)) {

            // A locked-on item that is not on a shelf gets the cell right after the shelf items,
            // even if its owned count is zero.
            listNumber++;

            ItemSetting.ItemSettingBase realItemData = ItemSetting.GetRealItemData(lockOnItemId);

            // リストオブジェクト取得できない場合生成する
            Transform listObject;
            if (parentTF.Find("List_" + listNumber)) {
                listObject = parentTF.Find("List_" + listNumber);
            } else {
                listObject = (Object.Instantiate(baseObj) as GameObject).transform;
                listObject.name = "List_" + listNumber;
                listObject.parent = parentTF;
                listObject.localScale = new Vector3(1, 1, 1);
            }

            // 座標リストに追加
            listTFList.Add(listObject);

            // 座標調整
            float posX = -stratPosX / numberOfLine * (numberOfLine / 2) + stratPosX / numberOfLine * ((listNumber - 1) % numberOfLine);
            float posY = baseY - (listNumber - 1) / numberOfLine * lineApart;
            listObject.localPosition = new Vector3(posX, posY, 0);
            listObject.gameObject.SetActive(true);

            // リーストのイメージセット
            SetListImage(listNumber, listObject, realItemData);
        }

        // 並び替えの順で表示
        foreach (KeyValuePair<int, ItemSetting.ItemSettingBase> keyValue in sortedDict) {

            // すでに登録されている商品ならば何もしない
            if (shelfData.ContainsKey(keyValue.Value.id)) continue;

            // ロックオン商品ならば、すでに表示しているので何もしない
            if (lockOnItemId == keyValue.Value.id) continue;

            // The remaining owned items follow in the chosen sort order, skipping ids already
            // drawn as shelf or lock-on cells, so no item appears twice.
            listNumber++;

            // リストオブジェクト取得できない場合生成する
            Transform listObject;
            if (parentTF.Find("List_" + listNumber)) {
                listObject = parentTF.Find("List_" + listNumber);
            } else {
                listObject = (Object.Instantiate(baseObj) as GameObject).transform;
                listObject.name = "List_" + listNumber;
                listObject.parent = parentTF;
                listObject.localScale = new Vector3(1, 1, 1);
            }

            // 座標リストに追加
            listTFList.Add(listObject);

            // 座標調整
            float posX = -stratPosX / numberOfLine * (numberOfLine / 2) + stratPosX / numberOfLine * ((listNumber - 1) % numberOfLine);
            float posY = baseY - (listNumber - 1) / numberOfLine * lineApart;
            listObject.localPosition = new Vector3(posX, posY, 0);
            listObject.gameObject.SetActive(true);

            // リーストのイメージセット
            SetListImage(listNumber, listObject, keyValue.Value);
        }

        // 一つも表示する商品が無いなら
        if (listNumber == 0) {

            // 商品が無いを表示
            Show("Fukidashi/ItemSelectList_NoItem");
            // When no cell was placed, the bubble switches to the no-item message; otherwise it
            // keeps what Fukidashi last drew.
            Hide("Fukidashi/Data");
            Hide("Fukidashi/Label");
        }
    }

    /// <summary>
    /// リーストのイメージセット
    /// </summary>
    private void SetListImage (int listNumber, Transform listObject, ItemSetting.ItemSettingBase realItemData) {

        // 行の先頭は背景と棚を表示する
        listObject.Find("ItemList_Background").gameObject.SetActive(listNumber % 5 == 1);
        // A cell starts a row when listNumber % 5 == 1 (1, 6, 11, ...), and only those cells show
        // the row background and shelf sprite, so this test must match the five-column layout in
        // SetImage.
        listObject.Find("ItemList_ListTana").gameObject.SetActive(listNumber % 5 == 1);

        // 画像を設定する
        listObject.Find("Image").GetComponent<SpriteRenderer>().sprite = FallItemController.spriteCache[realItemData.imageFileName];

        // 在庫数を設定する
        listObject.Find("ItemSelectList_ItemDataBase/Stock").GetComponent<UILabel>().text = string.Format("{0:#,0}", realItemData.stock);

        // 金を設定する
        listObject.Find("ItemSelectList_ItemDataBase/Price").GetComponent<UILabel>().text = string.Format("{0:#,0}", (int)(Layout_Farm.farmLevelSetting.mainShopGoldBase * realItemData.priceMagnification));

        // ロックオンかどうか
        listObject.Find("Camera19/LockedIcon").gameObject.SetActive(lockOnItemId == realItemData.id);

        // ボーナスか
        if (realItemData.nextBonusNumber == 0) {
            // A nextBonusNumber of 0 marks the bonus as already obtained; otherwise the label
            // shows total sold over the next threshold, without the clamp the bubble applies.
            listObject.Find("ItemSelectList_ItemDataBase/BonusGot").gameObject.SetActive(true);
            listObject.Find("ItemSelectList_ItemDataBase/BonusData").gameObject.SetActive(false);
        } else {
            listObject.Find("ItemSelectList_ItemDataBase/BonusData").GetComponent<UILabel>()
                .text = UserData.GetFoodTotalSellCount(realItemData.id) + "/" + realItemData.nextBonusSellCount;
            listObject.Find("ItemSelectList_ItemDataBase/BonusGot").gameObject.SetActive(false);
            listObject.Find("ItemSelectList_ItemDataBase/BonusData").gameObject.SetActive(true);
        }

        // 棚に配置されている商品か
        if (shelfData.ContainsKey(realItemData.id)) {
            // shelfData gives the item's shelf slot, 1 to 6, which picks the numbered icon sprite;
            // an item in slot 3, for example, uses ItemSelectList_SelectedIcont_3.
            listObject.Find("Camera19/SelectedIcont").GetComponent<UISprite>().spriteName = "ItemSelectList_SelectedIcont_" + shelfData[realItemData.id];
            listObject.Find("Camera19/SelectedIcont").gameObject.SetActive(true);
            listObject.Find("ItemList_ListDish").gameObject.SetActive(false);
            listObject.Find("ItemList_DishSelected").gameObject.SetActive(true);
        } else {
            // The tap handler set below puts the item into an empty shelf slot, reads shelfData
            // again and redraws only this cell and the bubble; other cells keep their order and
            // icons until the next SetImage.
            listObject.Find("Camera19/SelectedIcont").gameObject.SetActive(false);
            listObject.Find("ItemList_ListDish").gameObject.SetActive(true);
            listObject.Find("ItemList_DishSelected").gameObject.SetActive(false);
        }

        // タップスイッチ
        ClickEvent.SetOnClickEvent(listObject.Find("ClickTarget"), () => {

            // SE再生
            Sound.PlaySEAutoChannel(
                Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1.0f);

            // 棚に商品を配置
            UserData.Farm_SetMainShopShelfItemInEmpty(realItemData.id);

            // 棚情報を設定
            SetShelfData();

            // リーストのイメージセット
            SetListImage(listNumber, listObject, realItemData);

            // 吹き出しを設定
            Fukidashi(realItemData);
        });
    }

    /// <summary>
    /// 吹き出しを設定
    /// </summary>
    private void Fukidashi (ItemSetting.ItemSettingBase realItemData = null) {

        // 商品未選択の吹き出し
        if (realItemData == null) {
            // With no argument, as called from OnActiveLayout, the bubble shows the placeholder
            // label and hides the item data.
            Hide("Fukidashi/ItemSelectList_NoItem");
            Hide("Fukidashi/Data");
            Show("Fukidashi/Label");
            return;
        }

        // 名前
        FindUILabel("Fukidashi/Data/Name").text = realItemData.name;

        // 販売数
        int totalSellCount = UserData.GetFoodTotalSellCount(realItemData.id);
        // The sold count is capped at the threshold, so the text never goes past it and the bar
        // scale stays at most 1; for example, 12 sold with a threshold of 10 shows 10/10 and scale
        // 1.
        if (totalSellCount > realItemData.nextBonusSellCount) totalSellCount = realItemData.nextBonusSellCount;

        FindUILabel("Fukidashi/Data/SellCount").text = totalSellCount + "/" + realItemData.nextBonusSellCount;
        FindTransform("Fukidashi/Data/Bar").localScale
            = new Vector3((float)totalSellCount / (float)realItemData.nextBonusSellCount, 1.0f, 1.0f);

        // ボーナス
        FindUILabel("Fukidashi/Data/Bonus").text = Prize.GetPrizeName(
            realItemData.nextBonusDetail, false);

        // ロック挿入ボタン
        if (!UserData.Farm_IsEnableLockOn()) {
            // When lock-on is not enabled, only the question-mark button is shown, and this branch
            // sets no lock handler.
            Show("Fukidashi/Data/ItemSelectList_LockHatena");
            Hide("Fukidashi/Data/ItemSelectList_Lock");
            Hide("Fukidashi/Data/ItemSelectList_Lock_g");
            Hide("Fukidashi/Data/ItemSelectList_LockRelease");
        } else {
            Hide("Fukidashi/Data/ItemSelectList_LockHatena");

            // ロックオンされていない
            if (lockOnItemId == 0) {
                // No item is locked on yet, so this item can be locked.
                Show("Fukidashi/Data/ItemSelectList_Lock");
                Hide("Fukidashi/Data/ItemSelectList_Lock_g");
                Hide("Fukidashi/Data/ItemSelectList_LockRelease");

                // ロックオンを設定するか
                ClickEvent.SetOnClickEvent(Find("Fukidashi/Data/ItemSelectList_Lock"), () => {

                    // SE再生
                    Sound.PlaySEAutoChannel(
                        Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1.0f);

                    // ロックオンを設定
                    UserData.Farm_SetLockOnItemId(realItemData.id);
                    // SetImage reads lockOnItemId again through SetShelfData, which moves this
                    // item to the cell after the shelf items unless it is already on a shelf;
                    // calling Fukidashi again then redraws the bubble in the release state.
                    SetImage();
                    Fukidashi(realItemData);
                }, UIButtonMessage.Trigger.OnClick);
            }

            // この商品がロックオンされている
            else if (lockOnItemId == realItemData.id) {
                Hide("Fukidashi/Data/ItemSelectList_Lock");
                Hide("Fukidashi/Data/ItemSelectList_Lock_g");
                Show("Fukidashi/Data/ItemSelectList_LockRelease");

                // ロックオンを解除するか
                ClickEvent.SetOnClickEvent(Find("Fukidashi/Data/ItemSelectList_LockRelease"), () => {

                    // SE再生
                    Sound.PlaySEAutoChannel(
                        Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1.0f);

                    // ロックオンを解除
                    UserData.Farm_SetLockOnItemId(0);
                    // With the id cleared to 0, the next SetImage puts the item back in sort
                    // order, or leaves it out if it is off the shelf and its owned count is zero.
                    SetImage();
                    Fukidashi(realItemData);
                }, UIButtonMessage.Trigger.OnClick);
            }

            // 設定できません
            else {
                // Another item is already locked on, so the greyed button only opens the error
                // popup.
                Hide("Fukidashi/Data/ItemSelectList_Lock");
                Show("Fukidashi/Data/ItemSelectList_Lock_g");
                Hide("Fukidashi/Data/ItemSelectList_LockRelease");
                ClickEvent.SetOnClickEvent(Find("Fukidashi/Data/ItemSelectList_Lock_g"), () => {

                    // SE再生
                    Sound.PlaySEAutoChannel(
                        Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1.0f);

                    GetLayout("Popup_RockOnError").GetComponent<PopupController>().OpenPopup();
                }, UIButtonMessage.Trigger.OnClick);
            }
        }

        // 値段
        int price = (int)(Layout_Farm.farmLevelSetting.mainShopGoldBase * realItemData.priceMagnification);
        // The price, worked out with the same truncating formula as the grid cell, is drawn one
        // sprite per digit. Number_1 always shows price % 10, and each higher digit appears only
        // once the price reaches that power of ten, with Comma_1 from 1000 and Comma_2 from
        // 1000000. For 12345, Number_1 to Number_10000 show 5, 4, 3, 2 and 1, Comma_1 is shown and
        // Number_100000 is hidden.
        Find("Fukidashi/Data/PriceNumber/Number_1").GetComponent<UISprite>()
            .spriteName = "ItemSelectList_Number_" + (price % 10);
        if (price >= 10) {
            Find("Fukidashi/Data/PriceNumber/Number_10").GetComponent<UISprite>()
                .spriteName = "ItemSelectList_Number_" + (price / 10 % 10);
            Find("Fukidashi/Data/PriceNumber/Number_10").gameObject.SetActive(true);
        } else {
            Find("Fukidashi/Data/PriceNumber/Number_10").gameObject.SetActive(false);
        }
        if (price >= 100) {
            Find("Fukidashi/Data/PriceNumber/Number_100").GetComponent<UISprite>()
                .spriteName = "ItemSelectList_Number_" + (price / 100 % 10);
            Find("Fukidashi/Data/PriceNumber/Number_100").gameObject.SetActive(true);
        } else {
            Find("Fukidashi/Data/PriceNumber/Number_100").gameObject.SetActive(false);
        }
        if (price >= 1000) {
            Find("Fukidashi/Data/PriceNumber/Number_1000").GetComponent<UISprite>()
                .spriteName = "ItemSelectList_Number_" + (price / 1000 % 10);
            Find("Fukidashi/Data/PriceNumber/Number_1000").gameObject.SetActive(true);
            Find("Fukidashi/Data/PriceNumber/Comma_1").gameObject.SetActive(true);
        } else {
            Find("Fukidashi/Data/PriceNumber/Number_1000").gameObject.SetActive(false);
            Find("Fukidashi/Data/PriceNumber/Comma_1").gameObject.SetActive(false);
        }
        if (price >= 10000) {
            Find("Fukidashi/Data/PriceNumber/Number_10000").GetComponent<UISprite>()
                .spriteName = "ItemSelectList_Number_" + (price / 10000 % 10);
            Find("Fukidashi/Data/PriceNumber/Number_10000").gameObject.SetActive(true);
        } else {
            Find("Fukidashi/Data/PriceNumber/Number_10000").gameObject.SetActive(false);
        }
        if (price >= 100000) {
            Find("Fukidashi/Data/PriceNumber/Number_100000").GetComponent<UISprite>()
                .spriteName = "ItemSelectList_Number_" + (price / 100000 % 10);
            Find("Fukidashi/Data/PriceNumber/Number_100000").gameObject.SetActive(true);
        } else {
            Find("Fukidashi/Data/PriceNumber/Number_100000").gameObject.SetActive(false);
        }
        if (price >= 1000000) {
            Find("Fukidashi/Data/PriceNumber/Number_1000000").GetComponent<UISprite>()
                .spriteName = "ItemSelectList_Number_" + (price / 1000000 % 10);
            Find("Fukidashi/Data/PriceNumber/Number_1000000").gameObject.SetActive(true);
            Find("Fukidashi/Data/PriceNumber/Comma_2").gameObject.SetActive(true);
        } else {
            Find("Fukidashi/Data/PriceNumber/Number_1000000").gameObject.SetActive(false);
            Find("Fukidashi/Data/PriceNumber/Comma_2").gameObject.SetActive(false);
        }

        // 在庫
        int stock = UserData.GetFoodItemCount(realItemData.id);
        // The stock comes from UserData.GetFoodItemCount rather than from the realItemData.stock
        // shown in the grid cell, and it uses the same digit scheme up to Number_10000, with one
        // comma from 1000.
        Find("Fukidashi/Data/StockNumber/Number_1").GetComponent<UISprite>()
            .spriteName = "ItemSelectList_Number_" + (stock % 10);
        if (stock >= 10) {
            Find("Fukidashi/Data/StockNumber/Number_10").GetComponent<UISprite>()
                .spriteName = "ItemSelectList_Number_" + (stock / 10 % 10);
            Find("Fukidashi/Data/StockNumber/Number_10").gameObject.SetActive(true);
        } else {
            Find("Fukidashi/Data/StockNumber/Number_10").gameObject.SetActive(false);
        }
        if (stock >= 100) {
            Find("Fukidashi/Data/StockNumber/Number_100").GetComponent<UISprite>()
                .spriteName = "ItemSelectList_Number_" + (stock / 100 % 10);
            Find("Fukidashi/Data/StockNumber/Number_100").gameObject.SetActive(true);
        } else {
            Find("Fukidashi/Data/StockNumber/Number_100").gameObject.SetActive(false);
        }
        if (stock >= 1000) {
            Find("Fukidashi/Data/StockNumber/Number_1000").GetComponent<UISprite>()
                .spriteName = "ItemSelectList_Number_" + (stock / 1000 % 10);
            Find("Fukidashi/Data/StockNumber/Number_1000").gameObject.SetActive(true);
            Find("Fukidashi/Data/StockNumber/Comma_1").gameObject.SetActive(true);
        } else {
            Find("Fukidashi/Data/StockNumber/Number_1000").gameObject.SetActive(false);
            Find("Fukidashi/Data/StockNumber/Comma_1").gameObject.SetActive(false);
        }
        if (stock >= 10000) {
            Find("Fukidashi/Data/StockNumber/Number_10000").GetComponent<UISprite>()
                .spriteName = "ItemSelectList_Number_" + (stock / 10000 % 10);
            Find("Fukidashi/Data/StockNumber/Number_10000").gameObject.SetActive(true);
        } else {
            Find("Fukidashi/Data/StockNumber/Number_10000").gameObject.SetActive(false);
        }

        // データ表示に切り替える
        Hide("Fukidashi/ItemSelectList_NoItem");
        // The bubble switches to the data view only after every field above is filled.
        Show("Fukidashi/Data");
        Hide("Fukidashi/Label");
    }

    /// <summary>
    /// 棚情報を設定
    /// </summary>
    private void SetShelfData () {

        // Builds a new map from shelf item id to slot number 1 to 6. A slot value of 0 also
        // becomes a key, and when one id sits in several slots the highest slot wins, because
        // later writes overwrite earlier ones.
        shelfData = new Dictionary<int, int>();
        for (int i = 1; i <= 6; i++) {
            shelfData[UserData.Farm_GetMainShopShelfItem(i)] = i;
        }
        // lockOnItemId is refreshed together with the shelf, so SetListImage and Fukidashi compare
        // against the current saved state.
        lockOnItemId = UserData.Farm_GetLockOnItemId();
    }

    /// <summary>
    /// リスト有効チェック
    /// </summary>
    private void ListPositionActive () {

        // 次へ
        listPositionActiveCheckWait -= Time.deltaTime;
        // The first check waits for the field's starting 0.2 seconds to run down; after that,
        // checks run every 0.1 seconds, since the field is never set back to 0.2.
        if (listPositionActiveCheckWait > 0) return;
        listPositionActiveCheckWait = 0.1f;

        int no = 0;

        // Walks the cells in slot order; the last cell is never toggled and keeps the active state
        // SetImage gave it.
        foreach (Transform listTF in listTFList) {

            no++;

            // 最後のリストはチェックしない
            if (no == listTFList.Count) {
                break;
            }

            // 表示範囲内のみ有効にする
            if (listTF.localPosition.y + scrollTF.localPosition.y < 800
                    && listTF.localPosition.y + scrollTF.localPosition.y > -1400) {
                // A cell is active only while its y plus the scroll's y lies strictly between
                // -1400 and 800; for example, a cell at y -900 stays active with the scroll at 0
                // and is hidden once the scroll reaches y 1800, making the sum 900.
                listTF.gameObject.SetActive(true);
            } else {
                listTF.gameObject.SetActive(false);
            }
        }
    }
}
