/*
 * Shows the owned properties with the gold each earns per run, plus a countdown to the next train
 * restart. OnActiveLayout builds an area-to-group-to-property table of properties whose level is
 * not 0. SetImage then lays out one pooled row per entry, limited to a single area when the sort
 * popup sets viewTarget. Loop refreshes the six countdown digits every frame. The back button
 * returns to the scene and layout stored in the static fields, or to the farm when they are empty.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;
using System.Collections.Generic;

//掘削戦詳細レイアウト
public class Layout_TrainDetail : L2_LayoutController {

    /// <summary>
    /// When non-empty, the back button changes to this scene and backLayoutName and then clears
    /// both; when empty, it goes back to Layout_Farm.
    /// </summary>
    public static string backSceneName = string.Empty;
    public static string backLayoutName = string.Empty;

    /// <summary>
    /// Area key to show; an empty value shows every area.
    /// </summary>
    private string viewTarget;
    private int timeGap;
    private Dictionary<string, Dictionary<string, List<PropertySetting.RealPropertyData>>> hasPropertyList;
    /// <summary>
    /// Only a per-row scratch value, overwritten in each SetListImage call.
    /// </summary>
    private long getGoldBase;

    public override void Initialize () {
        //戻るボタン
        GameObject backButton = Find ("TrainDetail_BubbonBack");
        ClickEvent.SetOnClickEvent(
            backButton,
            () => {
                Sound.PlaySEAutoChannel (Asset.Load ("SE_ButtonTap", typeof(AudioClip)) as AudioClip);
                if(backSceneName == string.Empty){
                    Control.ChangeLayout("Layout_Farm");
                }else{
                    Control.ChangeScene (backSceneName,backLayoutName,false);
                    backSceneName = string.Empty;
                    backLayoutName = string.Empty;
                }
            }
        );
        

        //並び順ボタン
        Transform popupParent = GetLayout ("Popup_PropertySort").FindTransform("Alpha/Contents");
        PopupController popup = GetLayout ("Popup_PropertySort").GetComponent<PopupController> ();
        ClickEvent.SetOnClickEvent(
            Find ("TrainDetail_ButtonArea"),
            () => {
                Sound.PlaySEAutoChannel (Asset.Load ("SE_ButtonTap", typeof(AudioClip)) as AudioClip);
                popup.OpenPopup ();
            }
        );

        foreach(string areaData in PropertySetting.areaList){
            // Each handler captures its own copy of the area, so each button filters to its own
            // area.
            string Value_copy = areaData;
            ClickEvent.SetOnClickEvent(
                popupParent.Find ("Button_" + Value_copy),
                () => {
                    Sound.PlaySEAutoChannel (Asset.Load ("SE_ButtonTap", typeof(AudioClip)) as AudioClip);
                    viewTarget = Value_copy;
                    SetImage();
                    popup.ClosePopup ();
                }
            );
        }
    }

    public override void OnActiveLayout () {
        GlobalLayoutController.SetHeaderActive (true);
        GlobalLayoutController.SetBottomButtonActive (true);

        // Each activation starts with all areas shown.
        viewTarget = string.Empty;

        //所持物件を格納
        hasPropertyList = new Dictionary<string, Dictionary<string, List<PropertySetting.RealPropertyData>>>();
        foreach(string areaData in PropertySetting.areaList){
            Dictionary<string, PropertySetting.PropertySettingBase[]> areaDictionary = PropertySetting.PropertyListByArea (areaData);
            hasPropertyList [areaData] = new Dictionary<string, List<PropertySetting.RealPropertyData>> ();
            foreach(KeyValuePair<string, PropertySetting.PropertySettingBase[]> areaData2 in areaDictionary){
                hasPropertyList [areaData] [areaData2.Key] = new List<PropertySetting.RealPropertyData> ();
                foreach(PropertySetting.PropertySettingBase pData in areaData2.Value){
                    // Properties at level 0 are skipped as not owned, but their group still gets
                    // an empty list, so a group can exist with no rows.
                    if(UserData.Farm_GetPropertyLevel (pData.id) == 0){
                        continue;
                    }
                    hasPropertyList [areaData] [areaData2.Key].Add (PropertySetting.GetRealPropertyData (pData));
                }
            }
        }

        UpdateReseTime ();
        SetImage ();
    }

    public override void Loop (){
        UpdateReseTime();
    }

    //リスタートまでの時間を更新
    private void UpdateReseTime(){
        // Seconds left until 300 seconds after the recorded restart time, floored at 0. Example:
        // 3725 gives the digits 5, 0, 2, 0, 1 and 0, which read as 01:02:05.
        timeGap = UserData.Farm_GetTrainRestartTime() + 300 - LGS.Time.GetUnixTime();
        //マイナスだったら0にする
        if(timeGap < 0){
            timeGap = 0;
        }
        FindUISprite ("RestTime/Second_1").spriteName = "TrainDetail_HeaderNumber_" + (timeGap % 10);
        FindUISprite ("RestTime/Second_10").spriteName = "TrainDetail_HeaderNumber_" + ((timeGap % 60) / 10);
        FindUISprite ("RestTime/Minute_1").spriteName = "TrainDetail_HeaderNumber_" + ((timeGap % 600) / 60);
        FindUISprite ("RestTime/Minute_10").spriteName = "TrainDetail_HeaderNumber_" + ((timeGap % 3600) / 600);
        FindUISprite ("RestTime/Hour_1").spriteName = "TrainDetail_HeaderNumber_" + ((timeGap / 3600) % 10);
        FindUISprite ("RestTime/Hour_10").spriteName = "TrainDetail_HeaderNumber_" + (timeGap / 36000);
    }

    private void SetImage(){
        GameObject listBase = Find("Scroll/ListBase");
        listBase.SetActive(false);

        //一旦全部非表示
        Transform listParent = FindTransform("Scroll/ListParent");
        Control.SetChildrenActive (listParent.gameObject, false);

        float baseYNum = listBase.transform.localPosition.y;
        float subYNum = 65;
        int count = 0;
        foreach(KeyValuePair<string, Dictionary<string, List<PropertySetting.RealPropertyData>>> listData in hasPropertyList){
            // When a filter is set, every other area is skipped, so count runs only over the kept
            // area and its rows start again at List_1.
            if(viewTarget != string.Empty && viewTarget != listData.Key){
                continue;
            }
            foreach(KeyValuePair<string, List<PropertySetting.RealPropertyData>> listData2 in listData.Value){
                foreach(PropertySetting.RealPropertyData listData3 in listData2.Value){
                    count ++;
                    Transform listObject;
                    if (listParent.Find ("List_" + count) as Transform) {
                        listObject = listParent.Find ("List_" + count) as Transform;
                    } else {
                        listObject = (Instantiate(listBase) as GameObject).transform;
                        listObject.name = "List_" + count;
                        listObject.parent = listParent;
                        listObject.localScale = new Vector3 (1, 1, 1);
                    }

                    // Rows step down 65 units each: with a template y of 0, the fourth row sits at
                    // -195.
                    float listYNum = baseYNum - (count - 1) * subYNum;
                    listObject.localPosition = new Vector3 (0, listYNum, 0);
                    listObject.gameObject.SetActive (true);

                    SetListImage (listObject, listData.Key, listData2.Key, listData3);
                }
            }
        }

        // Total daily gold from Property, shown with thousands separators, so 1234567 becomes
        // 1,234,567.
        FindUILabel ("GoldAtOneDay").text = string.Format ("{0:#,0}", Property.TrainGetGold ());

        // count is the number of rows drawn, so the empty message appears when nothing is owned or
        // the chosen area has no owned property.
        if(count == 0){
            Show ("Scroll/NoList");
        }else{
            Hide ("Scroll/NoList");
        }
    }

    /// <summary>
    /// Fills one row: the icon sprite is picked by the area key, the name joins the group key and
    /// the property name, and Kaishime is shown per group key.
    /// </summary>
    private void SetListImage(Transform listObject, string Key, string Key2, PropertySetting.RealPropertyData Value){

        // Daily gold is the property's magnification times the farm level's train base, passed
        // with the group key through the bonus calculation. It is then scaled to 300 of the day's
        // 86400 seconds, the same 300 seconds added in UpdateReseTime, so 864000 a day gives 3000;
        // the long casts drop any fraction.
        getGoldBase = Property.GetAddBonusGold (Key2, (long)(Value.goldAtOneDayMagnification * Layout_Farm.farmLevelSetting.trainBase));
        
        //掘削戦時間用に計算
        getGoldBase = (long)(getGoldBase * 300d / 86400);

        //アイコン
        listObject.Find("ListIcon").GetComponent<UISprite>().spriteName = "TrainDetail_ListIcon" + Key;

        //名前
        listObject.Find("Name").GetComponent<UILabel>().text = Key2 + ":" +Value.propertyName;

        //金額
        listObject.Find("Gold").GetComponent<UILabel>().text = string.Format("{0:#,0}", getGoldBase) + "G";
        
        //買い占め表示
        listObject.Find("Kaishime").gameObject.SetActive(Property.IsKaishime (Key2));
        
    }
}
