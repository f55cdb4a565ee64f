/*
 * Shows a running coin-combo counter that totals gold from arriving coin groups, counts arrivals,
 * and fires weighted random bonus events at fixed combo counts. Gold for a group is first
 * registered through the static AddCoinGroup. It is claimed when ArrivalFlyingCoin reports that
 * group, which also bumps the combo, animates the gold counter and restarts a 3-second wait. When
 * no coin arrives during that wait, Syuunou plays a sound and slides the panel up while fading it,
 * then clears the totals and hides the object. The running total and the displayed total are
 * static, so every instance shares them.
 */
using UnityEngine;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.L2;
using Animator = com.dornetro.unityLibraries.L2.Animator;

public class CoinComboController : MonoBehaviour
{
    private SpriteManager spriteManager;
    private GameObject GO;
    private Transform TF;
    private Vector3 basePosition;
    private ImageNumber getGoldNumber;
    
    private Transform coinImageTF;
    private SpriteRenderer coinImageSprite;
    private SpriteRenderer comboTextSprite;
    private ImageNumber comboNumber;
    
    class ComboEvent
    {
        public string eventType;
        public int odds;
    }
    /// <summary>
    /// Maps exact combo counts to weighted bonus choices; the odds inside one entry are relative
    /// weights, and in this table each entry's weights sum to 100.
    /// </summary>
    private static Dictionary<int,ComboEvent[]> conboBonusSetting;
    /// <summary>
    /// Builds both static tables once, before any static member is used, so AddCoinGroup works even
    /// before any controller instance exists.
    /// </summary>
    static CoinComboController()
    {
        conboBonusSetting = new Dictionary<int, ComboEvent[]>();
        conboBonusSetting.Add(500,new ComboEvent[]{new ComboEvent(){eventType="wildBill_1",odds=100}});
        conboBonusSetting.Add(1000, new ComboEvent[]{new ComboEvent(){eventType="wildBill_1",odds=100}});
        conboBonusSetting.Add(3000,new ComboEvent[]{new ComboEvent(){eventType="wildBill_1",odds=85},new ComboEvent(){eventType="wildBill_3",odds=15}});
        conboBonusSetting.Add(5000,new ComboEvent[]{new ComboEvent(){eventType="wildBill_1",odds=75},new ComboEvent(){eventType="wildBill_3",odds=15},new ComboEvent(){eventType="captain",odds=10}});
        conboBonusSetting.Add(10000,new ComboEvent[]{new ComboEvent(){eventType="wildBill_1",odds=75},new ComboEvent(){eventType="wildBill_3",odds=15},new ComboEvent(){eventType="captain",odds=10}});
        conboBonusSetting.Add(20000,new ComboEvent[]{new ComboEvent(){eventType="wildBill_1",odds=75},new ComboEvent(){eventType="wildBill_3",odds=15},new ComboEvent(){eventType="captain",odds=10}});
        conboBonusSetting.Add(30000,new ComboEvent[]{new ComboEvent(){eventType="wildBill_1",odds=75},new ComboEvent(){eventType="wildBill_3",odds=15},new ComboEvent(){eventType="captain",odds=10}});
        conboBonusSetting.Add(40000,new ComboEvent[]{new ComboEvent(){eventType="wildBill_1",odds=75},new ComboEvent(){eventType="wildBill_3",odds=15},new ComboEvent(){eventType="captain",odds=10}});
        conboBonusSetting.Add(50000,new ComboEvent[]{new ComboEvent(){eventType="wildBill_1",odds=75},new ComboEvent(){eventType="wildBill_3",odds=15},new ComboEvent(){eventType="captain",odds=10}});
        conboBonusSetting.Add(60000,new ComboEvent[]{new ComboEvent(){eventType="wildBill_1",odds=75},new ComboEvent(){eventType="wildBill_3",odds=15},new ComboEvent(){eventType="captain",odds=10}});
        conboBonusSetting.Add(70000,new ComboEvent[]{new ComboEvent(){eventType="wildBill_1",odds=75},new ComboEvent(){eventType="wildBill_3",odds=15},new ComboEvent(){eventType="captain",odds=10}});
        conboBonusSetting.Add(80000,new ComboEvent[]{new ComboEvent(){eventType="wildBill_1",odds=75},new ComboEvent(){eventType="wildBill_3",odds=15},new ComboEvent(){eventType="captain",odds=10}});
        conboBonusSetting.Add(90000,new ComboEvent[]{new ComboEvent(){eventType="wildBill_1",odds=75},new ComboEvent(){eventType="wildBill_3",odds=15},new ComboEvent(){eventType="captain",odds=10}});
        conboBonusSetting.Add(100000,new ComboEvent[]{new ComboEvent(){eventType="wildBill_12",odds=100}});
        coinGroupGetGold = new Dictionary<int, long>();
    }
    
    /// <summary>
    /// Gold per coin group id, written by AddCoinGroup and removed when that group arrives; a group
    /// that arrives without an entry adds no gold but still counts toward the combo.
    /// </summary>
    private static Dictionary<int,long> coinGroupGetGold;
    private int nowComboCount;
    private static long totalGold;
    /// <summary>
    /// Last value shown by the gold counter, kept so a restarted count animation continues from
    /// what is on screen.
    /// </summary>
    private static int animationgGoldCount;
    
    Animator animator = new Animator();
    
    /// <summary>
    /// Finds child parts by name, so the object needs children CoinImage, Number, ComboText,
    /// ComboNumber and ComboFukidashi, the last with FukidashiBase and FukidashiNumber; the balloon
    /// and the whole panel start hidden until the first arrival.
    /// </summary>
    public void Awake()
    {
        spriteManager = (Resources.Load("Scenes/FarmScene/Image/Common/FarmCommonSprite_Prefab") as GameObject).GetComponent<SpriteManager>();
        GO = gameObject;
        TF = transform;
        basePosition = TF.localPosition;
        coinImageTF = TF.Find("CoinImage");
        coinImageSprite = coinImageTF.GetComponent<SpriteRenderer>();
        getGoldNumber = TF.Find("Number").GetComponent<ImageNumber>();
        comboTextSprite = TF.Find("ComboText").GetComponent<SpriteRenderer>();
        comboNumber = TF.Find("ComboNumber").GetComponent<ImageNumber>();
        comboFukidashiTF = TF.Find("ComboFukidashi");
        comboFukidashiTF.gameObject.SetActive(false);
        comboFukidashiBaseSR = comboFukidashiTF.Find("FukidashiBase").GetComponent<SpriteRenderer>();
        comboFukidashiNumberSR = comboFukidashiTF.Find("FukidashiNumber").GetComponent<SpriteRenderer>();
        GO.SetActive(false);
    }
    
    private Transform comboFukidashiTF;
    private SpriteRenderer comboFukidashiBaseSR;
    private SpriteRenderer comboFukidashiNumberSR;
    
    
    public void Update()
    {
        animator.Update(Time.time);
    }
    /// <summary>
    /// Clears the combo and both gold totals whenever the object is disabled, which also happens
    /// through the hide at the end of Syuunou.
    /// </summary>
    private void OnDisable()
    {
        nowComboCount=0;
        animationgGoldCount=0;
        totalGold=0;
        GO.SetActive(false);
    }
    
    /// <summary>
    /// Supplies the digit sprite sets for the gold display and the combo display, which load from
    /// different sprite sources.
    /// </summary>
    public void Initialize()
    {
        getGoldNumber.Initialize(Asset.LoadAllSprite("CommonSprite"));
        comboNumber.Initialize(Resources.LoadAll<Sprite>("Scenes/FarmScene/Image/Common/FarmCommonSprite"));
    }
    /// <summary>
    /// Registering the same id again overwrites the earlier amount rather than adding to it.
    /// </summary>
    public static void AddCoinGroup(int coinGroupId,long getGold)
    {
        coinGroupGetGold[coinGroupId]=getGold;
    }
    
    public void ArrivalFlyingCoin(int coinGroupId)
    {
        // Undoes any slide and fade from a Syuunou in progress, so a coin arriving during the fade
        // brings the panel back in place at full opacity.
        TF.localPosition = basePosition;
        coinImageSprite.color = new Color(1,1,1,1);
        getGoldNumber.SetAlpha(1);
        comboTextSprite.color = new Color(1,1,1,1);
        comboNumber.SetAlpha(1);
        // Cancelling the wait and the collect animations here, then re-adding the wait below,
        // restarts the 3-second countdown on each arrival, so the combo lasts as long as coins
        // keep arriving within 3 seconds of each other.
        animator.Cancel("IconPoyon");
        animator.Cancel("SyuunouWait");
        animator.Cancel("SyuunouMove");
        animator.Cancel("SyuunouAlpha");

        // Bounce: the icon's scale goes linearly from 150 down to 100 over 0.4 s.
        animator.Add("IconPoyon", 0.4f, 0, 150f, 100f, Animator.Animation.Linear, null, null, (r) => {
            coinImageTF.localScale = new Vector3(r,r,r);
        }, null);

        if (coinGroupGetGold.ContainsKey(coinGroupId))
        {
            totalGold += coinGroupGetGold[coinGroupId];
            // Removing the entry makes each registered amount count once, even if the same group
            // id is reported again.
            coinGroupGetGold.Remove(coinGroupId);
            
            animator.Cancel("CounterAnimation");
            // Counts from the shown value to the new total over 0.7 s; for example, showing 300
            // when a 200-gold group arrives animates 300 to 500, not 0 to 500.
            animator.Add("CounterAnimation", 0.7f, 0, animationgGoldCount, totalGold, Animator.Animation.Linear, null, null, (r) => {
                animationgGoldCount=(int)r;
                getGoldNumber.SetNumber(animationgGoldCount);
            }, null);
        }
        
        nowComboCount++;
        comboNumber.SetNumber(nowComboCount);
        
        // Only exact counts trigger a bonus: 500, 1000, 3000, 5000, 10000 to 90000 in steps of
        // 10000, and 100000; counts such as 501 or 1500 do not.
        if(conboBonusSetting.ContainsKey(nowComboCount))
        {
            ComboBonusOn(nowComboCount);
        }
        
        animator.Add("SyuunouWait", 3, 0, 0, 1, Animator.Animation.Linear, null, null, null, () => {
            Syuunou();
        });
        
        GO.SetActive(true);
    }
    /// <summary>
    /// Collects the combo: the panel rises 60 units and fades to transparent over the same 0.5 s.
    /// Only when the fade completes are the counts reset, the gold display zeroed,
    /// GlobalLayoutController.antiUpdateHeaderData cleared, and the balloon and panel hidden.
    /// </summary>
    private void Syuunou()
    {
        Sound.PlaySEAutoChannel(Asset.Load("SE_regi",typeof(AudioClip)) as AudioClip,0.5f);
        
        animator.Add("SyuunouMove", 0.5f, 0, basePosition.y, basePosition.y + 60, Animator.Animation.Linear, null, null, (r) => {
            TF.localPosition = new Vector3(basePosition.x,r,basePosition.z);
        }, null);
        
        animator.Add("SyuunouAlpha", 0.5f, 0, 1, 0, Animator.Animation.Linear, null, null, (r) => {
            coinImageSprite.color = new Color(1,1,1,r);
            getGoldNumber.SetAlpha(r);
            comboTextSprite.color = new Color(1,1,1,r);
            comboNumber.SetAlpha(r);
        }, () => {
            nowComboCount=0;
            animationgGoldCount=0;
            totalGold=0;
            getGoldNumber.SetNumber(0);
            GlobalLayoutController.antiUpdateHeaderData=false;
            comboNumber.SetAlpha(0);
            comboFukidashiTF.gameObject.SetActive(false);
            GO.SetActive(false);
        });
    }
    
    private void ComboBonusOn(int tagetComboCount)
    {
        Sound.PlaySEAutoChannel(Asset.Load("SE_ComboBonus",typeof(AudioClip)) as AudioClip,1.0f);
        ComboEvent[] targetComboBonus=conboBonusSetting[tagetComboCount];
        
        int odds=0;
        foreach(ComboEvent ce in targetComboBonus)
        {
            odds+= ce.odds;
        }
        // Draws from 1 to the weight sum inclusive, since the int overload's upper bound is
        // exclusive, then subtracts weights in order until the draw reaches zero or less. With
        // 75/15/10, draws of 1–75 give wildBill_1, 76–90 give wildBill_3 and 91–100 give captain.
        int random=Random.Range(1,odds+1);
        // This default is used if the loop picks no entry.
        string eventType="wildBill_1";
        foreach(ComboEvent ce in targetComboBonus)
        {
            random -=ce.odds;
            if(random<=0)
            {
                eventType=ce.eventType;
                break;
            }
        }
        
        // The balloon's base sprite and x position depend on the size of the count: 100000 and up,
        // 10000 and up, or below 10000.
        if(tagetComboCount>=100000)
        {
            comboFukidashiBaseSR.sprite=spriteManager.GetSprite("ComboFukidashi_Base6");
            comboFukidashiTF.localPosition = new Vector3(-495,-52);
        }
        else if(tagetComboCount>=10000)
        {
            comboFukidashiBaseSR.sprite=spriteManager.GetSprite("ComboFukidashi_Base5");
            comboFukidashiTF.localPosition = new Vector3(-465,-52);
        }
        else
        {
            comboFukidashiBaseSR.sprite=spriteManager.GetSprite("ComboFukidashi_Base4");
            comboFukidashiTF.localPosition = new Vector3(-437,-52);
        }
        // The number image is looked up by the exact count, so each key in the bonus table needs a
        // sprite named ComboFukidashi_ followed by that count.
        comboFukidashiNumberSR.sprite=spriteManager.GetSprite("ComboFukidashi_"+tagetComboCount);
        
        // Each case triggers its farm effect, repeating WildBillFall for the multi-bill types, and
        // posts a numbered comment. A type with no case does neither, though the balloon still
        // appears.
        switch(eventType)
        {
        case "catDash_1":
            WalkCatManager.ForceDash(1);
            NiconicoCommentController.SetNewComment(15);
            break;
        case "catDash_2":
            WalkCatManager.ForceDash(2);
            NiconicoCommentController.SetNewComment(14);
            break;
        case "catDash_3":
            WalkCatManager.ForceDash(3);
            NiconicoCommentController.SetNewComment(13);
            break;
        case "wildBill_1":
            Layout_Farm.farmManager.WildBillFall();
            NiconicoCommentController.SetNewComment(3);
            break;
        case "captain":
            WalkCatManager.CaptainCome();
            NiconicoCommentController.SetNewComment(4);
            break;
        case "bakugai":
            NiconicoCommentController.SetNewComment(5);
            break;
        case "wildBill_2":
            for(int i=1;i<=2;i++)
            {
                Layout_Farm.farmManager.WildBillFall();
            }
            NiconicoCommentController.SetNewComment(24);
            break;
        case "wildBill_3":
            for(int i=1;i<=3;i++)
            {
                Layout_Farm.farmManager.WildBillFall();
            }
            NiconicoCommentController.SetNewComment(6);
            break;
        case "wildBill_12":
            for(int i=1;i<=12;i++)
            {
                Layout_Farm.farmManager.WildBillFall();
            }
            NiconicoCommentController.SetNewComment(7);
            break;
        }
        
        // The balloon starts wide and flat at scale (2, 0, 1).
        comboFukidashiTF.localScale = new Vector3(2,0,1);
        animator.Cancel("ComboBonusOn");
        // Because x = 2 − r and y = r, raising r to 1.1 gives (0.9, 1.1) and settling to 1 gives
        // (1, 1), which makes a squash-and-stretch pop. Cancelling first stops the steps of an
        // earlier balloon.
        animator.Add("ComboBonusOn", 0.3f, 0, 0, 1.1f, Animator.Animation.Linear, null, null, (r) => {
            comboFukidashiTF.localScale = new Vector3(2-r,r,1);
        }, () => {
        });
        animator.Add("ComboBonusOn", 0.1f, 0, 1.1f, 1, Animator.Animation.Linear, null, null, (r) => {
            comboFukidashiTF.localScale = new Vector3(2-r,r,1);
        }, () => {
        });
        // With r held at 1 for 3 s, this step only waits before hiding the balloon.
        animator.Add("ComboBonusOn", 3, 0, 1, 1, Animator.Animation.Linear, null, null, null, () => {
            comboFukidashiTF.gameObject.SetActive(false);
        });
        comboFukidashiTF.gameObject.SetActive(true);
    }
}
