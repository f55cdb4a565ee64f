/*
 * Shows the present box screen: on activation it logs in to the server, downloads the pending
 * prize list and builds one scrolling row per prize. Rows are pooled children named List_1, List_2
 * and so on, which are reused across redraws and hidden when not needed. Claiming one prize or all
 * prizes runs the matching Prize call, downloads the list again, redraws through SetImage and
 * opens a popup with the received count. The static big-seed flag decides whether a second popup
 * opens when the count popup is dismissed.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;
using System;

//プレゼントボックス画面
public class Layout_PresentBox : L2_LayoutController {

    //大きい種ゲット済か
    public static bool bigPlantSeedReceived = false;

    ////////////////////////////////////////

    public override void Initialize () {
        //戻るボタン
        ClickEvent.SetOnClickEvent(
            Find("Scroll/Button_Back"),
            () => {
                Sound.PlaySEAutoChannel (Asset.Load ("SE_ButtonTap", typeof(AudioClip)) as AudioClip);
                Control.ChangeLayout("Layout_Farm");
            }
        );

        //一括で受け取るボタン
        ClickEvent.SetOnClickEvent(
            Find("Scroll/Button_Ikkatsu"),
            () => {
                Sound.PlaySEAutoChannel (Asset.Load ("SE_ButtonTap", typeof(AudioClip)) as AudioClip);
                // The count is read before IkkatsuReceive runs, because the list is downloaded
                // again afterwards and its length then no longer matches what was claimed; with
                // five prizes the popup reads 5 even once the box is empty.
                int getCount = Prize.prizeList.Length;
                // Claims every listed prize in one call; the callback downloads the list again and
                // redraws the rows, then fills and opens the result popup.
                Prize.IkkatsuReceive (
                    Prize.prizeList,
                    () => {
                        Prize.DownLoadPresentBoxList(
                            () => {
                                SetImage();
                            }
                        );
                        // The label and popup are handled right after the download is requested,
                        // not inside its callback, so opening the popup does not wait for the
                        // redraw.
                        GetLayout("Popup_GetPresent").FindUILabel ("Alpha/Contents/Label").text = getCount + "個のプレゼントを受け取りました！";
                        GetLayout("Popup_GetPresent").GetComponent<PopupController>().OpenPopup ();
                    }
                );
            }
        );

        //受取完了ポップアップ
        ClickEvent.SetOnClickEvent(
            GetLayout("Popup_GetPresent").Find ("Alpha/Contents/ButtonOK"),
            () => {
                Sound.PlaySEAutoChannel (Asset.Load ("SE_ButtonTap", typeof(AudioClip)) as AudioClip);
                //受け取ったアイテムに大きい種があったら表示
                if (bigPlantSeedReceived) {
                    // The flag is cleared in OnActiveLayout and by the seed popup's OK button, so
                    // this opens only if it was set to true since then; the count popup closes in
                    // either case, after the seed popup has been opened.
                    GetLayout ("Popup_BigPlantSeedReceived").GetComponent<PopupController> ().OpenPopup ();
                }
                GetLayout("Popup_GetPresent").GetComponent<PopupController>().ClosePopup ();
            }
        );
        //確認ポップアップ
        ClickEvent.SetOnClickEvent(
            GetLayout("Popup_BigPlantSeedReceived").Find ("Alpha/Contents/PresentBoxPopup_ButtonOK"),
            () => {
                Sound.PlaySEAutoChannel (Asset.Load ("SE_ButtonTap", typeof(AudioClip)) as AudioClip);
                // Clearing here keeps the seed popup from opening again on the next OK press of
                // the count popup.
                bigPlantSeedReceived = false;
                GetLayout("Popup_BigPlantSeedReceived").GetComponent<PopupController>().ClosePopup ();
            }
        );
		
	}

	/// <summary>
	/// Each activation resets the seed flag and clears the user's bonus item list before logging
	/// in, and the list download and redraw run from the login callback, so the rows come from a
	/// download made after login.
	/// </summary>
	public override void OnActiveLayout () {
		//ヘッダー表示
		GlobalLayoutController.SetHeaderActive(true);
		GlobalLayoutController.SetBottomButtonActive(false);
        //大きな種をもらったか初期化
        bigPlantSeedReceived = false;
        UserData.ClearBonusGotItemList ();
        GlobalAction.ServerLogin(
            () => {
                //リストを受け取って更新
                Prize.DownLoadPresentBoxList(
                    () => {
                        SetImage();
                    }
                );
            }
        );
	}

    public override void Loop () {
    }

    //レイアウト移動時の処理
    public override void OnLeaveLayout () {
        GirlManager.partyTotalAttackWithoutExCharacter_catch = -1;
        GirlManager.allGirlTotalAttackWithoutExCharacter_catch = -1;
    }

    /// <summary>
    /// Rebuilds the visible list from Prize.prizeList. listBase is a hidden template row; existing
    /// List_n children are reused and missing ones are cloned from it, so the pool only grows, and
    /// rows beyond the current count stay hidden by the SetChildrenActive call.
    /// </summary>
    private void SetImage () {
        // The empty-box message is shown exactly when the list has zero entries, in which case the
        // loop below draws nothing.
        Find ("Scroll/NoPresent").SetActive (Prize.prizeList.Length == 0);

        GameObject listBase = Find("Scroll/ListBase");
        listBase.SetActive(false);

        //一旦全部非表示
        Transform listParent = FindTransform("Scroll/ListParent");
        Control.SetChildrenActive (listParent.gameObject, false);

        float baseYNum = listBase.transform.localPosition.y;
        float subYNum = 130;
        int count = 0;
        foreach (Prize.PrizeSettingBase prizeData in Prize.prizeList) {
            // count is incremented before use, so row names and positions are 1-based: the first
            // prize lands on List_1 at the template's own y.
            count ++;
            Transform listObject;
            if (listParent.Find ("List_" + count) as Transform) {
                listObject = listParent.Find ("List_" + count) as Transform;
            } else {
                // Assigning parent keeps the clone's world transform, so its local scale is reset
                // to 1 afterwards to match the rows under listParent.
                listObject = (Instantiate(listBase) as GameObject).transform;
                listObject.name = "List_" + count;
                listObject.parent = listParent;
                listObject.localScale = new Vector3 (1, 1, 1);
            }

            // Rows step down 130 units each: with a template y of 200, the third row sits at 200 -
            // 2 * 130 = -60.
            float listYNum = baseYNum - (count - 1) * subYNum;
            listObject.localPosition = new Vector3 (0, listYNum, 0);
            listObject.gameObject.SetActive (true);

            SetListImage (listObject, prizeData);
        }
    }

    //プレゼントボックスのリスト1行を設定
    private void SetListImage(Transform listObject, Prize.PrizeSettingBase prizeData){
        //タイトル
        listObject.Find("Title").GetComponent<UILabel>().text = Prize.GetPrizeName (prizeData, false);

        //テキスト
        listObject.Find ("Text").GetComponent<UILabel> ().text = prizeData.text;

        //受取日
        System.DateTime dt = new System.DateTime(1970, 1, 1, 9, 0, 0, System.DateTimeKind.Utc);
        // The epoch is built at 09:00 rather than midnight, so adding the prize's seconds gives
        // the wall-clock time nine hours ahead of UTC, whatever the device's zone; a time of 0
        // shows as 1970/1/1 09:00.
        dt = dt.AddSeconds(prizeData.time);
        listObject.Find ("Date").GetComponent<UILabel> ().text = dt.ToString("yyyy/M/d HH:mm");

		//金種アイコン
		if(prizeData.type == "gentlemanStone"){
			// Each known type sets all three icon objects, so a reused row drops the previous
			// prize's icon; a type that matches no branch leaves them as the row last had them.
			listObject.Find ("GirlIcon").gameObject.SetActive (false);
			listObject.Find ("Icon").gameObject.SetActive (true);
			listObject.Find ("BigSeedIcon").gameObject.SetActive (false);
			listObject.Find ("Icon").GetComponent<UISprite> ().spriteName = "PresentBox_ListIcon_Dia";
		} else if(prizeData.type == "gold"){
			listObject.Find ("GirlIcon").gameObject.SetActive (false);
			listObject.Find ("Icon").gameObject.SetActive (true);
			listObject.Find ("BigSeedIcon").gameObject.SetActive (false);
			listObject.Find ("Icon").GetComponent<UISprite> ().spriteName = "PresentBox_ListIcon_Gold";
		}else if(prizeData.type == "medal"){
			listObject.Find ("GirlIcon").gameObject.SetActive (false);
			listObject.Find ("Icon").gameObject.SetActive (true);
			listObject.Find ("BigSeedIcon").gameObject.SetActive (false);
			listObject.Find ("Icon").GetComponent<UISprite> ().spriteName = "PresentBox_ListIcon_Medal";
		} else if(prizeData.type == "girl"){
			listObject.Find ("GirlIcon").gameObject.SetActive (true);
			listObject.Find ("Icon").gameObject.SetActive (false);
			listObject.Find ("BigSeedIcon").gameObject.SetActive (false);
			// Girl prizes take the atlas and the sprite from the girl data looked up by
			// prizeData.value; the atlas comes from the prefab named iconTextureName followed by
			// "Prefab".
			GirlSetting.RealGirlData girlData = GirlSetting.GetRealGirlData (prizeData.value);
			listObject.Find ("GirlIcon").GetComponent<UISprite> ().atlas = (Asset.Load (girlData.iconTextureName + "Prefab",typeof(GameObject)) as GameObject).GetComponent<UIAtlas>();
			listObject.Find ("GirlIcon").GetComponent<UISprite> ().spriteName = girlData.imageFileName;
		} else if(prizeData.type == "bigPlantSeed"){
			listObject.Find ("GirlIcon").gameObject.SetActive (false);
			listObject.Find ("Icon").gameObject.SetActive (false);
			listObject.Find ("BigSeedIcon").gameObject.SetActive (true);
			// For big seeds, prizeData.value is used directly as the sprite name.
			listObject.Find ("BigSeedIcon/Icon").GetComponent<UISprite> ().spriteName = prizeData.value;
		} else if(prizeData.type == "farmSaleUp"){
			listObject.Find ("GirlIcon").gameObject.SetActive (false);
			listObject.Find ("Icon").gameObject.SetActive (true);
			listObject.Find ("BigSeedIcon").gameObject.SetActive (false);
			listObject.Find ("Icon").GetComponent<UISprite> ().spriteName = "PresentBox_ListIcon_farmSaleUp";
		} else if(prizeData.type == "leaderAttackUp"){
			listObject.Find ("GirlIcon").gameObject.SetActive (false);
			listObject.Find ("Icon").gameObject.SetActive (true);
			listObject.Find ("BigSeedIcon").gameObject.SetActive (false);
			listObject.Find ("Icon").GetComponent<UISprite> ().spriteName = "PresentBox_ListIcon_leaderAttackUp";
		} else if(prizeData.type == "attackUp"){
			listObject.Find ("GirlIcon").gameObject.SetActive (false);
			listObject.Find ("Icon").gameObject.SetActive (true);
			listObject.Find ("BigSeedIcon").gameObject.SetActive (false);
			listObject.Find ("Icon").GetComponent<UISprite> ().spriteName = "PresentBox_ListIcon_attackUp";
		}

        //受け取るボタン
        ClickEvent.SetOnClickEvent(
            listObject.Find ("Button_Get"),
            () => {
                Sound.PlaySEAutoChannel (Asset.Load ("SE_ButtonTap", typeof(AudioClip)) as AudioClip);
                // Claims only this row's prize, which the handler captures from the row being
                // filled; the callback mirrors the bulk claim but shows a fixed count of 1.
                Prize.PrizeToRealData (
                    prizeData,
                    () => {
                        Prize.DownLoadPresentBoxList(
                            () => {
                                SetImage();
                            }
                        );
                        GetLayout("Popup_GetPresent").FindUILabel ("Alpha/Contents/Label").text = "1個のプレゼントを受け取りました！";
                        GetLayout("Popup_GetPresent").GetComponent<PopupController>().OpenPopup ();
                    }
                );
            }
        );

    }
}
