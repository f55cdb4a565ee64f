/*
 * Runs the name prompt as two panels under Alpha/Contents: Input, where the name is typed and
 * length-checked, and Confirm, where the trimmed name is shown before sending. PopUpInitialize
 * must run first, since it sets contentsTF for every other member. OpenNameInputPopup resets the
 * panels and rebinds the Input OK button on each opening.
 */
using System;
using UnityEngine;
using static com.dornetro.unityLibraries.L2;

public class Popup_NameInput : PopupController
{
    /// <summary>
    /// Ten fallback names; an empty entry is replaced by one of these picked at random.
    /// </summary>
    private static string[] defaultName = new string[] 
        {
        "通りすがりのねこ",
        "隣町のにゃーた",
        "お金好きにゃんこ",
        "金ずきんちゃん",
        "赤いリボンねこ",
        "メイドにゃんこ",
        "セレブねこ",
        "白いネコ",
        "戦うネコ",
        "札束にゃんこ"
    };

    private Transform contentsTF;

    public override void PopUpInitialize()
    {
        contentsTF = FindTransform("Alpha/Contents");
        ClickEvent.SetOnClickEvent(contentsTF.Find("Confirm/ButtonOK"),() => {Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip); SendName();});
        // Back clears the field only when it holds a default name, so an auto-picked name is
        // dropped and a fresh one is drawn next time. A typed name is kept, unless it equals a
        // default.
        ClickEvent.SetOnClickEvent(contentsTF.Find("Confirm/ButtonBack"),() => {Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip); if(Array.IndexOf(defaultName, contentsTF.Find("Input/Input").GetComponent<UIInput>().value) !=  -1) contentsTF.Find("Input/Input").GetComponent<UIInput>().value = string.Empty; contentsTF.Find("Input").gameObject.SetActive(true);contentsTF.Find("Confirm").gameObject.SetActive(false);});
    }

    public void OpenNameInputPopup()
    {
        contentsTF.Find("Input").gameObject.SetActive(true);
        contentsTF.Find("Input/PopupName_Image1").gameObject.SetActive(true);
        contentsTF.Find("Input/PopupName_Image2").gameObject.SetActive(false);
        contentsTF.Find("Confirm").gameObject.SetActive(false);
        ClickEvent.SetOnClickEvent(contentsTF.Find("Input/ButtonOK"),() =>
        {
            Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip);
            // Checks the trimmed text, so 11 characters are rejected by swapping Image1 for Image2
            // and staying on Input.
            if (contentsTF.Find("Input/Input").GetComponent<UIInput>().value.Trim().Length > 10)
            {
                contentsTF.Find("Input/PopupName_Image1").gameObject.SetActive(false);
                contentsTF.Find("Input/PopupName_Image2").gameObject.SetActive(true);
                return;
            }
            if (contentsTF.Find("Input/Input").GetComponent<UIInput>().value.Trim().Length == 0)
            {
                // Int bounds exclude the upper one, so the index is 0 to 9.
                contentsTF.Find("Input/Input").GetComponent<UIInput>().value = defaultName[UnityEngine.Random.Range(0, defaultName.Length)];
                contentsTF.Find("Confirm/PopupName_Image5").gameObject.SetActive(true);
                contentsTF.Find("Confirm/PopupName_Image4").gameObject.SetActive(true);
            }
            else
            {
                contentsTF.Find("Confirm/PopupName_Image5").gameObject.SetActive(false);
                contentsTF.Find("Confirm/PopupName_Image4").gameObject.SetActive(false);
            }
            contentsTF.Find("Confirm/Label").GetComponent<UILabel>().text = contentsTF.Find("Input/Input").GetComponent<UIInput>().value.Trim();
            contentsTF.Find("Input").gameObject.SetActive(false);
            contentsTF.Find("Confirm").gameObject.SetActive(true);
        }
        );
        OpenPopup();
    }

    private void SendName()
    {
        // The retry hook is set first, so a retry after a server error re-reads and resends
        // whatever the field then holds.
        GlobalLayoutController.serverErrorRetryAction = () => {SendName();};
        GlobalLayoutController.ViewConnecting();
        string newName = contentsTF.Find("Input/Input").GetComponent<UIInput>().value.Trim();
        UserData.Rename(newName, () => { Control.ChangeLayout("Layout_RaidBossTop");},() => { GlobalLayoutController.ViewServerError(); });
    }

}
