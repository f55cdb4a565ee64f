/*
 * Shows a promotion popup. SetWindow loads the prefab from Resources and places it at the origin
 * under the layout root with unit scale. On Start the instance wires its two buttons: both play
 * the tap sound and destroy the popup, and the first also opens the shop's buy layout. Its
 * L2.Animator, which Update ticks, fades in the grey backdrop, then fades in the contents while
 * scaling them past full size and back.
 */
using UnityEngine;
using L2 = com.dornetro.unityLibraries.L2;

public class Popup_CampaignPromotionController : MonoBehaviour
{
    private UIWidget alphaController;
    private UISprite AlphaGray;

    public static void SetWindow()
    {
        GameObject window = Instantiate(Resources.Load("Common/Image/Campaign/Popup_CampaignPromotion")) as GameObject;
        Transform windowTF = window.transform;
        windowTF.parent = L2_LayoutRoot.lyaoutRootObject.transform;
        windowTF.localScale = new Vector3(1, 1, 1);
        windowTF.localPosition = new Vector3(0, 0, 0);
        window.SetActive(true);
    }

    private L2.Animator animator = new L2.Animator();

    private void Start()
    {
        // The scene change is requested before Destroy, and Destroy takes effect only at the end
        // of the frame, so the callback runs to its end.
        L2.ClickEvent.SetOnClickEvent(transform.Find("Alpha/Contents/PopupButton"), () => { L2.Sound.PlaySEAutoChannel(L2.Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
                                                                                   L2.Control.ChangeScene("ShopScene", "Layout_BuyDia", false);
                                                                                   Destroy(gameObject);
                                                                                 });
        L2.ClickEvent.SetOnClickEvent(transform.Find("Alpha/Contents/PopupPeke"), () => { L2.Sound.PlaySEAutoChannel(L2.Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
                                                                                          Destroy(gameObject);
                                                                                        });
        ViewAnimation();
    }

    private void Update()
    {
        animator.Update(Time.time);
    }

    private void ViewAnimation()
    {
        // Both layers start at alpha 0 so the fades begin from invisible.
        alphaController = transform.Find("Alpha").GetComponent<UIWidget>();
        alphaController.alpha = 0;
        AlphaGray = transform.Find("AlphaGray").GetComponent<UISprite>();
        AlphaGray.alpha = 0;
        // The backdrop fades from 0 to 0.5 in 0.1 seconds, and its completion starts step 2, so
        // the contents appear only after the backdrop.
        animator.Add("ViewAnimation", 0.1f, 0, 0, 0.5f, L2.Animator.Animation.Linear,  null, null, (r) => { AlphaGray.alpha = r; }, () => { ViewAnimationStep2(); });
    }

    private void ViewAnimationStep2()
    {
        // The contents fade from 0 to 1 over 0.1 seconds, under the name already used for the
        // backdrop fade.
        animator.Add("ViewAnimation", 0.1f, 0, 0, 1f, L2.Animator.Animation.Linear, null, null, (r) => { alphaController.alpha = r; }, () => { });
        // Two scale tasks are queued in this order under one name: 0.9 to 1.05 over 0.2 seconds,
        // then 1.05 to 1 over 0.1 seconds. Together they give a small overshoot that ends at full
        // size.
        animator.Add("ViewAnimation2", 0.2f, 0, 0.9f, 1.05f, L2.Animator.Animation.Linear, null, null, (r) => { alphaController.transform.localScale = new Vector3(r, r, r); }, () => { });
        animator.Add("ViewAnimation2", 0.1f, 0, 1.05f, 1f, L2.Animator.Animation.Linear, null, null, (r) => { alphaController.transform.localScale = new Vector3(r, r, r); }, () => { });
    }
}
