using UnityEngine;
using System.Collections.Generic;
using Prime31;


public partial class PropertySetting
{

    /// <summary>
    /// Holds 21 areas in display order. Each name is also the key into rubyList, so the two must
    /// stay in step.
    /// </summary>
    public static string[] areaList = {"前橋","伊勢崎","太田","館林","桐生","高崎","佐野","小山","足利","宇都宮","川口","古河","草加","川越","鴻巣","所沢","鳩ヶ谷","熊谷","上尾","飯能","西武園ゆうえんち"};

    /// <summary>
    /// Keys must match the areaList strings exactly, since the indexer throws for a name that has
    /// no entry. Add or rename an area in both places together.
    /// </summary>
    public static Dictionary<string,string> rubyList = new Dictionary<string,string>{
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
    /// This field has no initializer, so it stays null until something assigns it. Guard reads that
    /// may run before that.
    /// </summary>
    public static Dictionary<string,Prize.PrizeSettingBase> kaishimeBonus;
    /// <summary>
    /// Starts empty, and reading a missing rank through the indexer throws rather than yielding 0.
    /// </summary>
    private static Dictionary<int,int> rankBonus = new Dictionary<int,int>();

    /// <summary>
    /// Outer key is the character type ("A", "B" or "C") and inner key is the grade, which exists
    /// only as "A" or "C". An indexer lookup with any other key, such as grade "B", throws
    /// KeyNotFoundException. Every array lists the same seven traits in the same order with min no
    /// greater than max, e.g. 20 to 30. Keep new rows in that order and shape.
    /// </summary>
    private static Dictionary<string,Dictionary<string,PropertySettingBase[]>> girlBaseData =
        new Dictionary<string,Dictionary<string,PropertySettingBase[]>>
        {
            {
                "A",new Dictionary<string,PropertySettingBase[]>{
                    {"A", new PropertySettingBase[]{
                        new PropertySettingBase("ドキドキ度",20,30),
                        new PropertySettingBase("敏感素質",20,30),
                        new PropertySettingBase("自信",7,17),
                        new PropertySettingBase("恥らい",0,15),
                        new PropertySettingBase("落ち着き",5,15),
                        new PropertySettingBase("それっぽさ",7,13),
                        new PropertySettingBase("ビジネス",7,17)
                    }
                    },
                    {"C", new PropertySettingBase[]{
                        new PropertySettingBase("ドキドキ度",15,25),
                        new PropertySettingBase("敏感素質",15,25),
                        new PropertySettingBase("自信",5,15),
                        new PropertySettingBase("恥らい",2,17),
                        new PropertySettingBase("落ち着き",3,13),
                        new PropertySettingBase("それっぽさ",5,15),
                        new PropertySettingBase("ビジネス",5,15)
                    }
                    }
                }
            },
            {
                "B",new Dictionary<string,PropertySettingBase[]>{
                    {"A", new PropertySettingBase[]{
                        new PropertySettingBase("ドキドキ度",15,20),
                        new PropertySettingBase("敏感素質",15,25),
                        new PropertySettingBase("自信",5,15),
                        new PropertySettingBase("恥らい",5,15),
                        new PropertySettingBase("落ち着き",5,15),
                        new PropertySettingBase("それっぽさ",7,13),
                        new PropertySettingBase("ビジネス",5,15)
                    }
                    },
                    {"C", new PropertySettingBase[]{
                        new PropertySettingBase("ドキドキ度",10,20),
                        new PropertySettingBase("敏感素質",10,20),
                        new PropertySettingBase("自信",5,15),
                        new PropertySettingBase("恥らい",5,17),
                        new PropertySettingBase("落ち着き",3,13),
                        new PropertySettingBase("それっぽさ",4,12),
                        new PropertySettingBase("ビジネス",6,14)
                    }
                    }
                }
            },
            {
                "C",new Dictionary<string,PropertySettingBase[]>{
                    {"A", new PropertySettingBase[]{
                        new PropertySettingBase("ドキドキ度",10,16),
                        new PropertySettingBase("敏感素質",12,18),
                        new PropertySettingBase("自信",5,15),
                        new PropertySettingBase("恥らい",12,20),
                        new PropertySettingBase("落ち着き",2,12),
                        new PropertySettingBase("それっぽさ",5,12),
                        new PropertySettingBase("ビジネス",6,14)
                    }
                    },
                    {"C", new PropertySettingBase[]{
                        new PropertySettingBase("ドキドキ度",8,16),
                        new PropertySettingBase("敏感素質",10,18),
                        new PropertySettingBase("自信",5,15),
                        new PropertySettingBase("恥らい",10,18),
                        new PropertySettingBase("落ち着き",3,13),
                        new PropertySettingBase("それっぽさ",4,12),
                        new PropertySettingBase("ビジネス",5,13)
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
