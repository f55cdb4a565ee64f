/*
 * Pulses a child "Light" sprite's alpha back and forth between 0 and 1, and opens the
 * Layout_GotBonusList layout when clicked.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;

public class BonusCatObjectController : MonoBehaviour
{
    SpriteRenderer lightObject;
    float lightObjectAlpha;
    float lightObjectAlphaDirection;

    public void Awake()
    {
        lightObject = transform.Find("Light").GetComponent<SpriteRenderer>();
        lightObjectAlpha = 0;
        lightObjectAlphaDirection = 1;

        lightObject.color = new Color(1, 1, 1, lightObjectAlpha);
    }

    public void Update()
    {
        // Alpha moves 0.5 per second, so each fade in or out takes 2 s. The clamps below flip the
        // direction at 1 and 0.
        lightObjectAlpha = lightObjectAlpha + (Time.deltaTime * lightObjectAlphaDirection / 2f);

        if (lightObjectAlpha > 1)
        {
            lightObjectAlpha = 1;
            lightObjectAlphaDirection = -1;
        }

        if (lightObjectAlpha < 0)
        {
            lightObjectAlpha = 0;
            lightObjectAlphaDirection = 1;
        }

        lightObject.color = new Color(1, 1, 1, lightObjectAlpha);

    }

    public void OnClick()
    {
        Control.ChangeLayout("Layout_GotBonusList");
    }
}
