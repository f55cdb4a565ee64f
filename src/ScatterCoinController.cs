/*
 * Keeps a fixed pool of scattered coin objects cloned from one template and plays a short toss
 * animation on each coin that is handed out. The template calls Initialize once, which hides the
 * template and fills instances with clones under ScatterCoinParent. Later, SetNewStart on the
 * template starts a hidden clone through SetStart, or restarts the clone that was started
 * earliest. Animation runs through the task methods inherited from L2_MonoBehaviour. Harvest and
 * HarvestReady stop a coin and move it under ScatterCoinParent2; Harvest also sends a flying coin
 * from the coin's screen position and hides it so its slot is free again.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;

#region ScatterCoinController
public class ScatterCoinController : com.dornetro.unityLibraries.L2_MonoBehaviour
{//MonoBehaviour
 //--------------------------------------------------------------
     #region インスタンス変数
 //--------------------------------------------------------------

    private ScatterCoinController[] instances;

    /// <summary>
    /// Pool size; Initialize replaces this default with its maxCoinCount argument, which also sizes
    /// instances.
    /// </summary>
    private int maxInstanceCount = 50;
    private GameObject baseObject;
    private Transform baseTransform;

    public Transform parentTransform;
    public Transform parent2Transform;

    /// <summary>
    /// Scratch values for SetNewStart, reset on each call: the smallest startTime seen so far
    /// during its scan and the clone that had it.
    /// </summary>
    private float oldestStartTime;
    private ScatterCoinController oldestStartController;
    #endregion

    #region インスタンス変数
    //--------------------------------------------------------------

    public GameObject GO;
    public Transform TF;
    /// <summary>
    /// Time.time when SetStart last ran on this clone; SetNewStart compares these values to choose
    /// which clone to recycle when every clone is active.
    /// </summary>
    private float startTime;

    private float targetX;
    private float targetY;

    /// <summary>
    /// Screen-space point computed by Harvest and passed to the flying coin controller.
    /// </summary>
    private Vector3 screenPosition;
    #endregion
    //--------------------------------------------------------------
    #region インスタンスメソッド
    //--------------------------------------------------------------
    private static float totalAnimatinTime = 0.7f;

    // Use this for initialization
    public void Initialize(int maxCoinCount = 50)
    {
        maxInstanceCount = maxCoinCount;

        // Initialize runs on the template, so these caches hold the template's own object and
        // transform, and both containers are looked up as siblings of it.
        baseObject = this.gameObject;
        baseTransform = this.transform;

        parentTransform = baseTransform.parent.Find("ScatterCoinParent");
        parent2Transform = baseTransform.parent.Find("ScatterCoinParent2");

        // Hiding the template before cloning makes every clone start inactive, and SetNewStart
        // treats an inactive clone as free.
        baseObject.SetActive(false);

        instances = new ScatterCoinController[maxInstanceCount];

        for(int i = 0;i<maxInstanceCount;i++){
            GameObject instance = (GameObject)GameObject.Instantiate(baseObject);

            // Unity keeps world position and scale when the parent changes, so localScale is set
            // afterwards to match the template's local scale under the new container.
            instance.transform.parent = parentTransform;
            instance.transform.localScale = baseTransform.localScale;
            // Caches the clone's own GameObject and Transform in GO and TF; SetStart, Harvest and
            // the activeSelf check in SetNewStart use them.
            instance.GetComponent<ScatterCoinController>().InstanceInitialize();

            instances[i] = instance.GetComponent<ScatterCoinController>();
            // Clones never run Initialize, so the container references are copied in from the
            // template.
            instances[i].parentTransform = parentTransform;
            instances[i].parent2Transform = parent2Transform;

        }

    }

    /// <summary>
    /// Called on the template. It walks instances in array order, starts the first inactive clone
    /// and returns. While walking, it records the clone with the smallest startTime, so when all
    /// clones are active that oldest one is restarted instead. For example, with active clones
    /// started at 2.0, 1.5 and 3.0 s, the second is reused.
    /// </summary>
    public void SetNewStart(bool directFieldFlag = false,float widthRange = 300){

        oldestStartController = null;
        oldestStartTime = -1;
        foreach(ScatterCoinController instance in instances){

            // The -1 sentinel makes the first instance the initial candidate; startTime comes from
            // Time.time, so it is never negative.
            if( oldestStartTime == -1 || oldestStartTime > instance.startTime ){
                oldestStartTime = instance.startTime;
                oldestStartController = instance;
            }
            if(!instance.GO.activeSelf){
                instance.SetStart(directFieldFlag,widthRange);
                return;
            }

        }

        oldestStartController.SetStart(directFieldFlag,widthRange);

        return;

    }

    public ScatterCoinController[] GetInstances()
    {
        return instances;
    }

    public void InstanceInitialize(){

        GO = this.gameObject;
        TF = this.transform;

    }

    /// <summary>
    /// Launches this clone from the container origin. With directFieldFlag it is placed straight at
    /// its random landing point and shown; otherwise animation tasks carry it there.
    /// </summary>
    public void SetStart(bool directFieldFlag,float widthRange = 300){

        TF.parent = parentTransform;
        TF.localPosition = new Vector3(0,0,0);

        // posX lies within plus or minus widthRange/2, for example -150 to 150 with the default
        // 300. posY uses the int overload of Random.Range, so it is a whole number between -100
        // and -80.
        float posX = UnityEngine.Random.Range(-widthRange/2, widthRange/2);
        float posY = UnityEngine.Random.Range (-80, -100);

        startTime = Time.time;

        if(directFieldFlag){

            TF.localPosition = new Vector3(posX,posY,0);

            GO.SetActive(true);

            return;
        }

        // Clearing first stops tasks left over from an earlier launch of this recycled clone from
        // also moving it.
        TaskAllClear();

        GO.SetActive (true);

        // The four AnimationY tasks write only y and the AnimationX task writes only x, so the two
        // axes are driven separately. With totalAnimatinTime at 0.7, the Y steps last 0.3, 0.05,
        // 0.05 and 0.2 s, and X lasts 0.7 s.
        string key3 = "AnimationY";
        float time3 = totalAnimatinTime/7f*3;
        float delay3 = 0f;
        float offset3 = 0f;
        float startValueFloat3 = 0f;
        float endValueFloat3 = 50f;
        System.Func<float, float, float, float, float> func3 = com.dornetro.unityLibraries.L2.Animator.Animation.QuinticJump;
        System.Action startFunc3 = () => { };
        System.Action stayingFunc3 = () => { };
        System.Action<float> stayingFunc3_2 = (r) => {
            TF.localPosition = new Vector3(TF.localPosition.x,r,0);
        };
        System.Action endFunc3 = () => { };

        AddAnimationTask(key3, time3, delay3, offset3, startValueFloat3, endValueFloat3, func3, startFunc3, stayingFunc3, stayingFunc3_2, endFunc3);


        string key2 = "AnimationY";
        float time2 = totalAnimatinTime/70f*5f;
        float delay2 = 0f;
        float offset2 = 0f;
        float startValueFloat2 = 0f;
        // For posY = -90, this step runs from 0 to -27.
        float endValueFloat2 = posY*0.3f;
        System.Func<float, float, float, float, float> func2 = com.dornetro.unityLibraries.L2.Animator.Animation.Linear;
        System.Action startFunc2 = () => { };
        System.Action stayingFunc2 = () => { };
        System.Action<float> stayingFunc = (r) => {
            TF.localPosition = new Vector3(TF.localPosition.x,r,0);
        };
        System.Action endFunc2 = () => { };

        AddAnimationTask(key2, time2, delay2, offset2, startValueFloat2, endValueFloat2, func2, startFunc2, stayingFunc2, stayingFunc, endFunc2);


        string key2_2 = "AnimationY";
        float time2_2 = totalAnimatinTime/70f*5f;
        float delay2_2 = 0f;
        float offset2_2 = 0f;
        // Starts from -70 rather than from the previous step's end; for posY = -90 it runs from
        // -70 to -63.
        float startValueFloat2_2 = -70f;
        float endValueFloat2_2 = posY*0.7f;
        System.Func<float, float, float, float, float> func2_2 = com.dornetro.unityLibraries.L2.Animator.Animation.Linear;
        System.Action startFunc2_2 = () => { };
        System.Action stayingFunc2_2 = () => { };
        System.Action<float> stayingFunc2_2_2 = (r) => {
            TF.localPosition = new Vector3(TF.localPosition.x,r,0);
        };
        System.Action endFunc2_2 = () => { };

        AddAnimationTask(key2_2, time2_2, delay2_2, offset2_2, startValueFloat2_2, endValueFloat2_2, func2_2, startFunc2_2, stayingFunc2_2, stayingFunc2_2_2, endFunc2_2);


        string key4 = "AnimationY";
        float time4 = totalAnimatinTime/7f*2f;
        float delay4 = 0f;
        float offset4 = 0f;
        // For posY = -90, this QuinticJump step goes from -90 to -60.
        float startValueFloat4 = posY;
        float endValueFloat4 = posY+30f;
        System.Func<float, float, float, float, float> func4 = com.dornetro.unityLibraries.L2.Animator.Animation.QuinticJump;
        System.Action startFunc4 = () => { };
        System.Action stayingFunc4 = () => { };
        System.Action<float> stayingFunc4_2 = (r) => {
            TF.localPosition = new Vector3(TF.localPosition.x,r,0);
        };
        System.Action endFunc4 = () => { };

        AddAnimationTask(key4, time4, delay4, offset4, startValueFloat4, endValueFloat4, func4, startFunc4, stayingFunc4, stayingFunc4_2, endFunc4);


        string key5 = "AnimationX";
        float time5 = totalAnimatinTime;
        float delay5 = 0f;
        float offset5 = 0f;
        float startValueFloat5 = 0f;
        // X moves linearly from 0 to posX over the whole 0.7 s.
        float endValueFloat5 = posX;
        System.Func<float, float, float, float, float> func5 = com.dornetro.unityLibraries.L2.Animator.Animation.Linear;
        System.Action startFunc5 = () => { };
        System.Action stayingFunc5 = () => { };
        System.Action<float> stayingFunc5_2 = (r) => {
            TF.localPosition = new Vector3(r,TF.localPosition.y,0);
        };
        System.Action endFunc5 = () => { };

        AddAnimationTask(key5, time5, delay5, offset5, startValueFloat5, endValueFloat5, func5, startFunc5, stayingFunc5, stayingFunc5_2, endFunc5);
    }


    /// <summary>
    /// Stops the coin's tasks, then gets a screen point by adding its local position to
    /// parentScreenPosition. It asks the flying coin controller to launch gold from that point
    /// under coin group 1, then hides the coin so SetNewStart sees it as free.
    /// </summary>
    public void Harvest(Vector3 parentScreenPosition,long getGold = 0){

        TaskAllClear();

        // Reparenting before reading TF.localPosition makes that offset relative to
        // ScatterCoinParent2, because Unity keeps the world position when the parent changes.
        TF.parent = parent2Transform;
        screenPosition = FarmManager.GetScreenPosition(parentScreenPosition.x + TF.localPosition.x, parentScreenPosition.y + TF.localPosition.y);

        Layout_Farm.flyingCoinController.SetNewCoinsWithCoinGroupId(1,getGold,screenPosition,true);
        GO.SetActive (false);
    }


    /// <summary>
    /// Freezes the coin under ScatterCoinParent2 and leaves it visible, without producing a flying
    /// coin.
    /// </summary>
    public void HarvestReady(){
        TaskAllClear();
        TF.parent = parent2Transform;
    }

    #endregion
    //--------------------------------------------------------------
    #region 参照メソッド
    //--------------------------------------------------------------

    #endregion
    //--------------------------------------------------------------

    //--------------------------------------------------------------
}
#endregion
