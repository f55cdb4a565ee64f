/*
 * Runs a fixed pool of 20 sprite-based hit effects cloned from a template. Initialize must run
 * after baseObject and parentTransform are set. It builds the pool, a sprite table from the
 * texture sheets, and per-effect sound, volume and channel tables from
 * AttackEffectSetting.effectSetting. SetNewStart reuses the first inactive instance, or restarts
 * the earliest-started one when all are busy. Each instance then swaps frames through its own
 * L2.Animator, which Update ticks, and hides itself after the last frame.
 */
using UnityEngine;
using System.Collections.Generic;
using L2 = com.dornetro.unityLibraries.L2;

public class AttackEffectController : MonoBehaviour
{
    /// <summary>
    /// All sprites from every sheet go into one table keyed by sprite name, so a later sheet's
    /// sprite with the same name replaces an earlier one.
    /// </summary>
    private static string[] textures = new string[]{
        "AttackEffectTexture_1", "AttackEffectTexture_2", "AttackEffectTexture_3", "AttackEffectTexture_4", "AttackEffectTexture_5", "AttackEffectTexture_6", "AttackEffectTexture_7", "AttackEffectTexture_8", "AttackEffectTexture_9"
    };

    private static Dictionary<string, Sprite> spriteCache;

    private static int maxInstanceCount = 20;

    private static AttackEffectController[] instances;

    public static GameObject baseObject;
    private static Transform baseTransform;
    public static Transform parentTransform;

    private static Dictionary<string, AudioClip> SE_cache;
    private static Dictionary<string, float> SEVolume_cache;
    private static Dictionary<string, int> SE_Channel;

    public static bool enableEffect;

    public static void Initialize()
    {
        // The template is deactivated before cloning so that every copy also starts inactive and
        // is free for SetNewStart.
        baseObject.SetActive(false);
        baseTransform = baseObject.transform;

        instances = new AttackEffectController[maxInstanceCount];
        for (int i = 0; i < maxInstanceCount; i++)
        {
            GameObject newInstance = Instantiate(baseObject) as GameObject;
            newInstance.transform.parent = parentTransform;
            newInstance.transform.localScale = baseTransform.localScale;
            newInstance.GetComponent<AttackEffectController>().InstanceInitialize();
            instances[i] = newInstance.GetComponent<AttackEffectController>();
        }

        // Sprites load only on the first Initialize, while the sound tables below are rebuilt on
        // every call.
        if (spriteCache == null)
        {
            spriteCache = new Dictionary<string, Sprite>();

            foreach (string textureSheetName in textures)
            {
                Sprite[] sprites = L2.Asset.LoadAllSprite(textureSheetName);

                foreach (Sprite thisSprite in sprites)
                {
                    spriteCache[thisSprite.name] = thisSprite;
                }
            }
        }


        SE_cache = new Dictionary<string, AudioClip>();
        SEVolume_cache = new Dictionary<string, float>();
        SE_Channel = new Dictionary<string, int>();
        foreach (var row in AttackEffectSetting.effectSetting)
        {
            SE_cache[row.Key] = L2.Asset.Load(row.Value.soundFileName, typeof(AudioClip)) as AudioClip;
            SEVolume_cache[row.Key] = row.Value.soundVolume;
            // Random.Range with int arguments excludes the upper bound, so each effect keeps a
            // channel from 5 to 9 until the next Initialize.
            SE_Channel[row.Key] = UnityEngine.Random.Range(5, 10);
        }
    }


    public GameObject GO;
    private Transform TF;

    private SpriteRenderer imageSprite;


    private static float oldestStartTime;
    private static AttackEffectController oldestStartController;

    private float startTime;

    public static void SetNewStart(string setEffectName, Vector3 setPosition)
    {
        if (!enableEffect)
            return;

        oldestStartController = null;
        oldestStartTime = -1;

        // Tracks the earliest startTime among the instances scanned so far. The loop returns at
        // the first inactive instance, so the earliest start matters only when every instance is
        // active and the whole array has been scanned. The value -1 is just a marker, because
        // Time.time is never negative.
        foreach (AttackEffectController checkInstance in instances)
        {
            if (oldestStartTime == -1 || oldestStartTime > checkInstance.startTime)
            {
                oldestStartTime = checkInstance.startTime;
                oldestStartController = checkInstance;
            }

            if (checkInstance.GO.activeSelf)
                continue;

            checkInstance.SetStart(setEffectName, setPosition);

            return;
        }


        // Example: with all 20 effects active and started between 1.0 and 2.9 seconds, the one
        // started at 1.0 is restarted.
        oldestStartController.SetStart(setEffectName, setPosition);

        return;
    }

    private L2.Animator animator = new L2.Animator();

    private AttackEffectSetting.EffectSettingBase effectSetting;

    private void Update()
    {
        animator.Update(Time.time);
    }

    public void InstanceInitialize()
    {
        GO = gameObject;
        TF = transform;

        imageSprite = TF.Find("Image").GetComponent<SpriteRenderer>();
    }

    public void SetStart(string setEffectName, Vector3 setPosition)
    {
        startTime = Time.time;

        // Clearing first drops a recycled instance's pending frame and hide steps, so they cannot
        // overwrite the new effect's frames or hide it.
        animator.AllClear();

        // Uses the template's z so all effects draw at the same depth.
        TF.localPosition = new Vector3(setPosition.x, setPosition.y, baseTransform.localPosition.z);
        // Frame sprites are named as the effect name plus "_1", "_2" and so on. A missing name
        // throws KeyNotFoundException from the dictionary.
        imageSprite.sprite = spriteCache[setEffectName + "_1"];

        effectSetting = AttackEffectSetting.effectSetting[setEffectName];

        Sound.AttackEffectSE(SE_cache[setEffectName], SE_Channel[setEffectName], SEVolume_cache[setEffectName]);

        // Frames 2 through frameCount each get a 0.04-second empty step whose completion sets the
        // sprite. For example, a frameCount of 4 queues frames 2, 3 and 4, followed by the hide
        // step.
        for (int i = 2; i <= effectSetting.frameCount; i++)
        {
            // A C# for loop shares one variable across iterations. Without this copy, every
            // callback would read the final value frameCount + 1 and look up a sprite that does
            // not exist.
            int i_copy = i;
            animator.Add("attackEffect", 0.04f, 0, 0, 0, L2.Animator.Animation.Empty, null, null, null, () => { imageSprite.sprite = spriteCache[setEffectName + "_" + i_copy]; });
        }

        animator.Add("attackEffect", 0.04f, 0, 0, 0, L2.Animator.Animation.Empty, null, null, null, () => { GO.SetActive(false); });

        // Activating the object last lets Update start advancing the animator.
        GO.SetActive(true);
    }
}
