/*
 * On click, runs the assigned onClickAction, which defaults to an empty action.
 */
using UnityEngine;
using System;

public class ClickTargetController : MonoBehaviour {

    public System.Action onClickAction = () => { };

    public void OnClick()
    {
        onClickAction();
    }
}
