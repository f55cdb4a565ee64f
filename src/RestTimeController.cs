/*
 * Shows the time left until a Unix timestamp, together with a plant icon. It picks one of three
 * child layouts: days with hours, hours with minutes, or minutes with seconds. Digit sprites sit
 * in a static cache that the first Awake fills and all instances share. A static reference keeps
 * at most one instance visible: SetFinishTimeAndView toggles the caller and hides any other. While
 * visible, Update redraws every 0.1 s, and SetImage hides the display once the time has run out.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using L2 = com.dornetro.unityLibraries.L2;

public class RestTimeController : MonoBehaviour
{
    #region Private Var

    /// <summary>
    /// Maps digit 0 to 9 to its sprite, filled once on the first Awake; Array.Find leaves null for
    /// a name it cannot find.
    /// </summary>
    static Dictionary<int, Sprite> spriteCache = null;

    /// <summary>
    /// The instance currently on screen, or null when none is shown.
    /// </summary>
    static RestTimeController enableRestTimeController;

    // set name変数
    public GameObject GO;
    Transform TF;
	GameObject type1GO;
	GameObject type1Second_10;
	GameObject type1TextMinuteGO;
    GameObject type1Minute_1GO;
    GameObject type1Minute_10GO;

    GameObject type2GO;
	GameObject type2Hour_10GO;

    GameObject type3GO;
    GameObject type3Day_10GO;

    SpriteRenderer type1Second_1Sprite;
    SpriteRenderer type1Second_10Sprite;
    SpriteRenderer type1Minute_1Sprite;
    SpriteRenderer type1Minute_10Sprite;
    SpriteRenderer type2Minute_1Sprite;
    SpriteRenderer type2Minute_10Sprite;
    SpriteRenderer type2Hour_1Sprite;
    SpriteRenderer type2Hour_10Sprite;
    SpriteRenderer type3Hour_1Sprite;
    SpriteRenderer type3Hour_10Sprite;
    SpriteRenderer type3Day_1Sprite;
    SpriteRenderer type3Day_10Sprite;
    int finishUnixTime;

    string plantID = string.Empty;

    SpriteManager spriteManager;
    SpriteRenderer icon_Sprite;

    /// <summary>
    /// Seconds left before the next redraw, counted down by Update.
    /// </summary>
    float updateWait = 0.1f;

    #endregion

    #region Public Function

    public void Awake()
    {
        if (spriteCache == null)
        {
            spriteCache = new Dictionary<int, Sprite>();
            Sprite[] sprites = Resources.LoadAll<Sprite>("Scenes/FarmScene/Image/Common/FarmCommonSprite");
            spriteCache[0] = Array.Find<Sprite>(sprites, sprite => sprite.name.Equals("RestTime_Number_0") );
            spriteCache[1] = Array.Find<Sprite>(sprites, sprite => sprite.name.Equals("RestTime_Number_1") );
            spriteCache[2] = Array.Find<Sprite>(sprites, sprite => sprite.name.Equals("RestTime_Number_2") );
            spriteCache[3] = Array.Find<Sprite>(sprites, sprite => sprite.name.Equals("RestTime_Number_3") );
            spriteCache[4] = Array.Find<Sprite>(sprites, sprite => sprite.name.Equals("RestTime_Number_4") );
            spriteCache[5] = Array.Find<Sprite>(sprites, sprite => sprite.name.Equals("RestTime_Number_5") );
            spriteCache[6] = Array.Find<Sprite>(sprites, sprite => sprite.name.Equals("RestTime_Number_6") );
            spriteCache[7] = Array.Find<Sprite>(sprites, sprite => sprite.name.Equals("RestTime_Number_7") );
            spriteCache[8] = Array.Find<Sprite>(sprites, sprite => sprite.name.Equals("RestTime_Number_8") );
            spriteCache[9] = Array.Find<Sprite>(sprites, sprite => sprite.name.Equals("RestTime_Number_9") );
        }
        GO = gameObject;
        TF = transform;

        type1GO = TF.Find("Type1").gameObject;
        type1Second_10 = TF.Find("Type1/Second_10").gameObject;
		type1TextMinuteGO = TF.Find("Type1/TextMinute").gameObject;
        type1Minute_1GO = TF.Find("Type1/Minute_1").gameObject;
        type1Minute_10GO = TF.Find("Type1/Minute_10").gameObject;

        type2GO = TF.Find("Type2").gameObject;
        type2Hour_10GO = TF.Find("Type2/Hour_10").gameObject;

        type3GO = TF.Find("Type3").gameObject;
        type3Day_10GO = TF.Find("Type3/Day_10").gameObject;

        type1Second_1Sprite = TF.Find("Type1/Second_1").GetComponent<SpriteRenderer>();
        type1Second_10Sprite = TF.Find("Type1/Second_10").GetComponent<SpriteRenderer>();
        type1Minute_1Sprite = TF.Find("Type1/Minute_1").GetComponent<SpriteRenderer>();
        type1Minute_10Sprite = TF.Find("Type1/Minute_10").GetComponent<SpriteRenderer>();

        type2Minute_1Sprite = TF.Find("Type2/Minute_1").GetComponent<SpriteRenderer>();
        type2Minute_10Sprite = TF.Find("Type2/Minute_10").GetComponent<SpriteRenderer>();
        type2Hour_1Sprite = TF.Find("Type2/Hour_1").GetComponent<SpriteRenderer>();
        type2Hour_10Sprite = TF.Find("Type2/Hour_10").GetComponent<SpriteRenderer>();

        type3Hour_1Sprite = TF.Find("Type3/Hour_1").GetComponent<SpriteRenderer>();
        type3Hour_10Sprite = TF.Find("Type3/Hour_10").GetComponent<SpriteRenderer>();
        type3Day_1Sprite = TF.Find("Type3/Day_1").GetComponent<SpriteRenderer>();
        type3Day_10Sprite = TF.Find("Type3/Day_10").GetComponent<SpriteRenderer>();

        // Starts hidden; Unity does not call Update on an inactive object, so no redraws happen
        // until SetFinishTimeAndView shows it.
        GO.SetActive(false);
        // Prefab参照機能付き
        spriteManager = (Resources.Load("Scenes/FarmScene/Image/Common/FarmCommonSprite_Prefab") as GameObject).GetComponent<SpriteManager>();
        icon_Sprite = TF.Find("Icon").GetComponent<SpriteRenderer>();
    }
    
    public void SetFinishTimeAndView(int setFinishUnixTime, string iconImageName = "")
    {
        // A second call on the visible instance hides it and ignores the new time and icon, making
        // the method a toggle.
        if (enableRestTimeController == this)
        {
            enableRestTimeController.GO.SetActive(false);
            enableRestTimeController = null;
        }
        else
        {
            if (enableRestTimeController != null)
                enableRestTimeController.GO.SetActive(false);
            enableRestTimeController = this;
            plantID = iconImageName;
            finishUnixTime = setFinishUnixTime;
            // Digits are drawn before activation so the first visible frame is already correct.
            SetImage();
            // Scale is 1.5 divided by each axis of Layout_Farm.sizerTF's local scale; for example,
            // a sizer axis of 0.5 gives 3.0.
            TF.localScale = new Vector3(1.0f/Layout_Farm.sizerTF.localScale.x*1.5f, 1.0f/Layout_Farm.sizerTF.localScale.y*1.5f, 1.0f/Layout_Farm.sizerTF.localScale.z*1.5f
                    );
            GO.SetActive(true);
        }
    }

    #endregion

    #region Unity Function

    public void Update()
    {
        updateWait -= Time.deltaTime;

        if (updateWait > 0.0f)
            return;
        // Resetting to 0.1 rather than adding to it means a long frame delays the next redraw
        // instead of catching up.
        updateWait = 0.1f;

        SetImage();
    }

    #endregion

    #region Private Function

    void SetImage()
    {
        // One second is subtracted from the gap, e.g. a finish 100 s away displays 99; at zero or
        // below the display hides and clears the shared reference.
        int timeGap = finishUnixTime - L2.LGS.Time.GetUnixTime() - 1;
        if (timeGap <= 0)
        {
            enableRestTimeController = null;
            GO.SetActive(false);
        }
        else
        {
            icon_Sprite.sprite =  spriteManager.GetSprite("Icon_" + plantID);
            // Example: 93784 s is 1 day 2 h 3 min 4 s. Hours give 93784/3600 = 26, which becomes 2
            // after % 24, so the hour digits are 0 and 2. The day units are 93784/86400 = 1, and
            // the day tens stay hidden because the gap is under 864000.
            if (timeGap >= 86400)
            {   // 1Day
                type3Day_10GO.SetActive(timeGap >= 10 * 86400);

                type3Hour_1Sprite.sprite = spriteCache[timeGap / 3600 % 24 % 10];
                type3Hour_10Sprite.sprite = spriteCache[timeGap / 3600 % 24 / 10];
                type3Day_1Sprite.sprite = spriteCache[timeGap / 86400 % 10];
                type3Day_10Sprite.sprite = spriteCache[timeGap / 864000];

                type1GO.SetActive(false);
                type2GO.SetActive(false);
                type3GO.SetActive(true);
            }
            else if (timeGap >= 3600)
            {   // 60Min1
                // Example: 5025 s is 1 h 23 min 45 s. The minute units are 5025 % 600 / 60 = 3 and
                // the minute tens 5025 % 3600 / 600 = 2. The hour units are 1, and the hour tens
                // stay hidden below 36000.
                type2Hour_10GO.SetActive(timeGap >= 36000);

                type2Minute_1Sprite.sprite = spriteCache[timeGap % 600 / 60];
                type2Minute_10Sprite.sprite = spriteCache[timeGap % 3600 / 600];
                type2Hour_1Sprite.sprite = spriteCache[timeGap / 3600 % 10];
                type2Hour_10Sprite.sprite = spriteCache[timeGap / 36000];

                type1GO.SetActive(false);
                type2GO.SetActive(true);
                type3GO.SetActive(false);
            }
            else
            {
                // Leading digits are hidden below their threshold. Under 60 s the minute text and
                // digit disappear, and under 10 s only the seconds unit shows.
                type1Second_10.SetActive(timeGap >= 10);
				type1TextMinuteGO.SetActive(timeGap >= 60);
                type1Minute_1GO.SetActive(timeGap >= 60);
                type1Minute_10GO.SetActive(timeGap >= 600);

                // Example: 754 s gives seconds 4 and 3 (754 % 60 = 34) and minutes 2 (754 % 600 =
                // 154, divided by 60) and 1 (754/600), i.e. 12:34.
                type1Second_1Sprite.sprite = spriteCache[timeGap % 10];
                type1Second_10Sprite.sprite = spriteCache[timeGap % 60 / 10];
                type1Minute_1Sprite.sprite = spriteCache[timeGap % 600 / 60];
                type1Minute_10Sprite.sprite = spriteCache[timeGap / 600];

                type1GO.SetActive(true);
                type2GO.SetActive(false);
				type3GO.SetActive(false);
            }
        }
    }

    #endregion
}
