using UnityEngine;
using System.Collections.Generic;


public partial class PropertySetting
{

    /// <summary>
    /// Holds 22 areas in display order; "Hokkaido" is the area that Layout_PropertyArea and the
    /// property tutorial open first. Each name is also the key into rubyList, so the two must
    /// stay in step.
    /// </summary>
    public static string[] areaList = {"Hokkaido","前橋","伊勢崎","太田","館林","桐生","高崎","佐野","小山","足利","宇都宮","川口","古河","草加","川越","鴻巣","所沢","鳩ヶ谷","熊谷","上尾","飯能","西武園ゆうえんち"};

    /// <summary>
    /// Keys must match the areaList strings exactly, since the indexer throws for a name that has
    /// no entry. Add or rename an area in both places together.
    /// </summary>
    public static Dictionary<string,string> rubyList = new Dictionary<string,string>{
                {"Hokkaido","ホッカイドウ"},
                {"前橋","マエバシ"},
                {"伊勢崎","イセサキ"},
                {"太田","オオタ"},
                {"館林","タテバヤシ"},
                {"桐生","キリュウ"},
                {"高崎","タカサキ"},
                {"佐野","サノ"},
                {"小山","オヤマ"},
                {"足利","アシカガ"},
                {"宇都宮","ウツノミヤ"},
                {"川口","カワグチ"},
                {"古河","コガ"},
                {"草加","ソウカ"},
                {"川越","カワゴエ"},
                {"鴻巣","コウノス"},
                {"所沢","トコロザワ"},
                {"鳩ヶ谷","ハトガヤ"},
                {"熊谷","クマガヤ"},
                {"上尾","カミオ"},
                {"飯能","ハンノウ"},
                {"西武園ゆうえんち","セイブエンユウエンチ"}
        };


    /// <summary>
    /// Station name to the bonus granted once every property of that station is bought. Every
    /// station in girlBaseData needs an entry, and value must be a whole number.
    /// </summary>
    public static Dictionary<string,Prize.PrizeSettingBase> kaishimeBonus = new Dictionary<string,Prize.PrizeSettingBase>{
                {"猫の里", new Prize.PrizeSettingBase{type = "attackUp", value = "5"}}
        };
    /// <summary>
    /// Starts empty, and reading a missing rank through the indexer throws rather than yielding 0.
    /// </summary>
    private static Dictionary<int,int> rankBonus = new Dictionary<int,int>();

    /// <summary>
    /// Area (a name in areaList) to station to the properties sold there. Each station lists at
    /// least one property, since the area screen reads its first id; each property has one gold
    /// entry per level, a price per level and a bonus value per level.
    /// </summary>
    private static Dictionary<string,Dictionary<string,PropertySettingBase[]>> girlBaseData =
        new Dictionary<string,Dictionary<string,PropertySettingBase[]>>
        {
            {
                "Hokkaido",new Dictionary<string,PropertySettingBase[]>{
                    {"猫の里", new PropertySettingBase[]{
                        new PropertySettingBase{id = "Nkukyu_Massage", propertyName = "肉球マッサージ", goldAtOneDayMagnification = new long[]{28800}, price = new int[]{10}, bonusType = "farmSaleUp", bonusValue = new float[]{1}},
                        new PropertySettingBase{id = "Nekono_Sento", propertyName = "猫の銭湯", goldAtOneDayMagnification = new long[]{57600}, price = new int[]{10}, bonusType = "attackUp", bonusValue = new float[]{1}},
                        new PropertySettingBase{id = "IshikiTakai_Manekineko", propertyName = "意識高い招き猫", goldAtOneDayMagnification = new long[]{86400}, price = new int[]{20}, bonusType = "leaderAttackUp", bonusValue = new float[]{2}}
                    }
                    }
                }
            }
        };

    /// <summary>
    /// All the data is static, so every instance shares it and the constructor has nothing to set
    /// up.
    /// </summary>
    public PropertySetting()
    {
    }
}
