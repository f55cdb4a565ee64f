/*
 * Shows floating damage numbers from a pool whose size comes from
 * MachineSpec.GetDamageTextCount(). Initialize clones baseObject under parentTransform,
 * deactivating each copy and then the template. SetNewStart reuses the first inactive instance, or
 * restarts the earliest-started one when all are busy. SetStart resets the number, the optional
 * red multiplier and their alpha, then queues a rise and a delayed fade on the instance's
 * L2.Animator, which Update ticks. When the rise completes, the instance deactivates and returns
 * to the pool.
 */
using UnityEngine;
using L2 = com.dornetro.unityLibraries.L2;

public class DamageTextController : MonoBehaviour
{
    private static int maxInstanceCount;

    private static DamageTextController[] instances;

    public static GameObject baseObject;
    private static Transform baseTransform;
    public static Transform parentTransform;

    public static bool enableEffect;



    public static void Initialize()
    {
        maxInstanceCount = MachineSpec.GetDamageTextCount();

        baseTransform = baseObject.transform;

        instances = new DamageTextController[maxInstanceCount];
        for (int i = 0; i < maxInstanceCount; i++)
        {
            GameObject newInstance = Instantiate(baseObject) as GameObject;
            newInstance.transform.parent = parentTransform;
            newInstance.transform.localScale = baseTransform.localScale;
            newInstance.GetComponent<DamageTextController>().InstanceInitialize();
            instances[i] = newInstance.GetComponent<DamageTextController>();

            newInstance.SetActive(false);
        }

        baseObject.SetActive(false);
    }


    public GameObject GO;
    private Transform TF;

    private ImageNumber2 imageNumber;

    private GameObject magnificationGO;
    private SpriteRenderer magnificationSR;
    private SpriteRenderer batsuSR;


    private static float oldestStartTime;
    private static DamageTextController oldestStartController;

    private float startTime;
    private Vector3 startPosition;

    /// <summary>
    /// A magnification of 1, the default, shows no multiplier.
    /// </summary>
    public static void SetNewStart(int setNumber, Vector3 setPosition, int magnification = 1)
    {
        if (!enableEffect)
            return;

        oldestStartController = null;
        oldestStartTime = -1;

        // The first inactive instance wins. The earliest startTime decides only when every
        // instance is active, since only then is the whole array scanned.
        foreach (DamageTextController checkInstance in instances)
        {
            if (oldestStartTime == -1 || oldestStartTime > checkInstance.startTime)
            {
                oldestStartTime = checkInstance.startTime;
                oldestStartController = checkInstance;
            }

            if (checkInstance.GO.activeSelf)
                continue;

            checkInstance.SetStart(setNumber, setPosition, magnification);

            return;
        }


        oldestStartController.SetStart(setNumber, setPosition, magnification);

        return;
    }


    public void InstanceInitialize()
    {
        GO = gameObject;
        TF = transform;

        imageNumber = TF.Find("ImageNumber").GetComponent<ImageNumber2>();

        magnificationGO = TF.Find("Magnification").gameObject;
        magnificationSR = magnificationGO.GetComponent<SpriteRenderer>();

        batsuSR = TF.Find("Magnification/Batsu").GetComponent<SpriteRenderer>();
    }

    private L2.Animator animator = new L2.Animator();

    private void Update()
    {
        animator.Update(Time.time);
    }

    public void SetStart(int setNumber, Vector3 setPosition, int magnification)
    {
        startTime = Time.time;

        animator.AllClear();

        // Alpha and colours are reset because a recycled instance may have been stopped in the
        // middle of its fade.
        imageNumber.SetAlpha(1);
        imageNumber.SetNumber(setNumber);

        magnificationSR.color = new Color(1, 1, 1, 1);
        batsuSR.color = new Color(1, 1, 1, 1);

        // startPosition is kept because the rise callback adds its offset to it on every step.
        startPosition = setPosition;

        TF.localPosition = new Vector3(setPosition.x, setPosition.y, baseTransform.localPosition.z);

        // Values of 1 or less hide the multiplier. A value of 3, for example, shows the sprite
        // "RedNumber_3" from the number's sprite manager.
        if (magnification <= 1)
        {
            magnificationGO.SetActive(false);
        }
        else
        {
            magnificationSR.sprite = imageNumber.spriteManager.GetSprite("RedNumber_" + magnification);
            magnificationGO.SetActive(true);
        }

        // Rises 150 units above setPosition over 0.63 seconds. Each step writes z as 0, not the
        // template's z, and the completion hides the instance.
        animator.Add("DamageText", 0.63f,
                                                0.0f, //このアニメが開始するのを待つ秒数
                                                0, 150, //座標
                                                L2.Animator.Animation.Linear, () => { }, () => { },
                                                (r) => { TF.localPosition = new Vector3(startPosition.x, startPosition.y + r, 0); }, () => { GO.SetActive(false); });
        // The fade from alpha 1 to 0 waits 0.36 seconds (0.63 × 40/70) and lasts 0.18 seconds
        // (0.63 × 20/70). The text is therefore fully transparent at 0.54 seconds, before the rise
        // ends at 0.63.
        animator.Add("DamageTextAlpha", 0.63f * 20 / 70,
                                                0.63f * 40 / 70, //このアニメが開始するのを待つ秒数
                                                1, 0, //アルファ
                                                L2.Animator.Animation.Linear, () => { }, () => { },
                                                (r) => { imageNumber.SetAlpha(r); magnificationSR.color = new Color(1, 1, 1, r); batsuSR.color = new Color(1, 1, 1, r); }, () => { });
        GO.SetActive(true);
    }
}
