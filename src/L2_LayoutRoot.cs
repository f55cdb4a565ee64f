/*
 * Records its GameObject as the shared layout root and activates its children.
 */
using UnityEngine;
using com.dornetro.unityLibraries;

public class L2_LayoutRoot : MonoBehaviour
{
	public static GameObject lyaoutRootObject;

	void Start()
	{
		lyaoutRootObject = this.gameObject;
		L2.Control.SetChildrenActive(this.gameObject,true);
	}
}
