/*
 * While the object is enabled, bobs its child "Image" up and down in an endless loop. Two linear
 * tasks move y from 0 to 5 and back, and the second task's completion queues the pair again.
 */
using UnityEngine;
using com.dornetro.unityLibraries;
using L2 = com.dornetro.unityLibraries.L2;

public class CampaignFukidashiController : L2_MonoBehaviour
{
    private Transform imageTF;

    private void OnEnable()
    {
        imageTF = transform.Find("Image");
        TaskAllClear();
        SetAnimation();
    }

    private void SetAnimation()
    {
        AddAnimationTask("Animation", 1, 0, 0, 0, 5, L2.Easing.Linear, null, null, (r) => { imageTF.localPosition = new Vector3(0, r, 0); }, null);
        AddAnimationTask("Animation", 1, 0, 0, 5, 0, L2.Easing.Linear, null, null, (r) => { imageTF.localPosition = new Vector3(0, r, 0); }, () => { SetAnimation(); });
    }
}
