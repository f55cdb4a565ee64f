/*
 * Keeps a pool of 50 scattered tambourine objects cloned from one template and plays a short toss
 * animation on each one handed out. Initialize on the template hides it and fills instances with
 * clones under ScatterTambourineParent; SetNewStart then starts a hidden clone or recycles the one
 * started earliest. Each component owns an Animator, which Update advances with Time.time only
 * while animatorEnable is set. The X task's last callback clears that flag. HarvestAll on the
 * template harvests every visible clone, sending a flying tambourine from each one's screen
 * position.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;

#region ScatterTambourineController
public class ScatterTambourineController : MonoBehaviour
{//MonoBehaviour
 //--------------------------------------------------------------
	#region インスタンス変数
 //--------------------------------------------------------------

    private ScatterTambourineController[] instances;

    /// <summary>
    /// Fixed at 50, because this Initialize takes no size argument.
    /// </summary>
    private int maxInstanceCount = 50;
    private GameObject baseObject;
    private Transform baseTransform;

    public Transform parentTransform;
    public Transform parent2Transform;

    private float oldestStartTime;
    private ScatterTambourineController oldestStartController;

    /// <summary>
    /// This component's own task list for the toss animation; it is advanced only while
    /// animatorEnable is true.
    /// </summary>
    private com.dornetro.unityLibraries.L2.Animator animator = new com.dornetro.unityLibraries.L2.Animator ();
    #endregion

    #region インスタンス変数
    //--------------------------------------------------------------

    public GameObject GO;
    public Transform TF;
    private float startTime;
    /// <summary>
    /// Set when an animated launch begins and cleared by the X task's last callback, so idle clones
    /// skip animator updates.
    /// </summary>
    private bool animatorEnable = false;

    private float targetX;
    private float targetY;
    #endregion
    //--------------------------------------------------------------
    #region インスタンスメソッド
    //--------------------------------------------------------------
    private static float totalAnimatinTime = 0.7f;
    
    // Use this for initialization
    public void Initialize()
    {
        baseObject = this.gameObject;
        baseTransform = this.transform;

        // Both containers are looked up as siblings of the template.
        parentTransform = baseTransform.parent.Find("ScatterTambourineParent");
        parent2Transform = baseTransform.parent.Find("ScatterTambourineParent2");

        // Clones are made from the hidden template, so they all start inactive and count as free.
        baseObject.SetActive(false);

        instances = new ScatterTambourineController[maxInstanceCount];

        for(int i = 0;i<maxInstanceCount;i++){
            GameObject instance = (GameObject)GameObject.Instantiate(baseObject);

            instance.transform.parent = parentTransform;
            instance.transform.localScale = baseTransform.localScale;
            instance.GetComponent<ScatterTambourineController>().InstanceInitialize();

            instances[i] = instance.GetComponent<ScatterTambourineController>();
            instances[i].parentTransform = parentTransform;
            instances[i].parent2Transform = parent2Transform;

        }

    }

    /// <summary>
    /// Uses the same choice as the coin pool: the first inactive clone in array order, or else the
    /// active clone with the smallest startTime.
    /// </summary>
    public void SetNewStart(bool directFieldFlag = false,float widthRange = 300){


        oldestStartController = null;
        oldestStartTime = -1;
        foreach(ScatterTambourineController instance in instances){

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

    /// <summary>
    /// Unity calls this every frame; only SetStart's animated path sets the flag, so clones that
    /// are not animating do no work here.
    /// </summary>
    void Update(){

        if(animatorEnable){
            animator.Update(Time.time);
        }

    }




    public void SetStart(bool directFieldFlag,float widthRange = 300){

        TF.parent = parentTransform;
        TF.localPosition = new Vector3(0,0,0);
        // Random.Range(0,2) returns 0 or 1, giving a yaw of 0 or 180 degrees, so roughly half the
        // tambourines face the other way.
        TF.eulerAngles = new Vector3(0,UnityEngine.Random.Range(0,2)*180,0);

        float posX = UnityEngine.Random.Range(-widthRange/2, widthRange/2);
        float posY = UnityEngine.Random.Range (-80, -100);

        startTime = Time.time;


        if(directFieldFlag){

            TF.localPosition = new Vector3(posX,posY,0);

            GO.SetActive(true);

            return;
        }

        // Drops tasks from an earlier launch of this recycled clone before new ones are added.
        animator.AllClear();
        animatorEnable = true;


        // The Y steps last 0.3, 0.05, 0.05 and 0.2 s with totalAnimatinTime at 0.7; each callback
        // writes only y and keeps x.
        animator.Add (
            "AnimationY",
            totalAnimatinTime/7*3,
            0,
            0f,
            50f,
            com.dornetro.unityLibraries.L2.Animator.Animation.QuinticJump,
            () => {},
            () => {},
            (float r) => {TF.localPosition = new Vector3(TF.localPosition.x,r,0);},
            () => {}
        );

        animator.Add (
            "AnimationY",
            totalAnimatinTime/70*5,
            0,
            0f,
            posY*0.3f,
            com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
            () => {},
            () => {},
            (float r) => {TF.localPosition = new Vector3(TF.localPosition.x,r,0);},
            () => {}
        );

        animator.Add (
            "AnimationY",
            totalAnimatinTime/70*5,
            0,
            -70,
            posY*0.7f,
            com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
            () => {},
            () => {},
            (float r) => {TF.localPosition = new Vector3(TF.localPosition.x,r,0);},
            () => {}
        );

        animator.Add (
            "AnimationY",
            totalAnimatinTime/7*2,
            0,
            posY,
            posY+30,
            com.dornetro.unityLibraries.L2.Animator.Animation.QuinticJump,
            () => {},
            () => {},
            (float r) => {TF.localPosition = new Vector3(TF.localPosition.x,r,0);},
            () => {}
        );

        // X is the longest task at 0.7 s, and its last callback switches the animator updates off.
        animator.Add (
            "AnimationX",
            totalAnimatinTime,
            0,
            0f,
            posX,
            com.dornetro.unityLibraries.L2.Animator.Animation.Linear,
            () => {},
            () => {},
            (float r) => {TF.localPosition = new Vector3(r,TF.localPosition.y,0);},
            () => {
                animatorEnable = false;
            }
        );

        GO.SetActive(true);

    }

    /// <summary>
    /// Called on the template; harvests each clone that is currently visible and passes the count
    /// on to Harvest.
    /// </summary>
    public void HarvestAll(int getTambourine){
        foreach(ScatterTambourineController instance in instances){

            if(instance.GO.activeSelf){
                instance.Harvest(getTambourine);
            }

        }
    }

    public void InstanceInitialize(){

        GO = this.gameObject;
        TF = this.transform;

    }

    /// <summary>
    /// Clears the animator and reparents the clone to ScatterTambourineParent2. It adds
    /// parent2Transform's local position to the tambourine's own local position to get a screen
    /// point for the flying tambourine, then hides the clone to free its slot.
    /// </summary>
    public void Harvest(long getTambourine = 0){

        animator.AllClear();

        TF.parent = parent2Transform;
        Vector3 screenPosition = this.parent2Transform.localPosition;
        screenPosition = FarmManager.GetScreenPosition(screenPosition.x + TF.localPosition.x, parent2Transform.localPosition.y + TF.localPosition.y);

        Layout_Farm.flyingTambourineController.SetNewStart(screenPosition);
        GO.SetActive (false);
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
