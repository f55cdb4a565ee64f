/*
 * Shows the "Image" child when the user cannot afford checkCost gold, rechecking every 3 or 4
 * frames (integer Random.Range excludes 5); a checkCost of 0 disables the check.
 */
using UnityEngine;


public class NoBuyableController : MonoBehaviour
{
	GameObject ImageGO;
	public int checkCost;
	int checkWaitCount;

	public void Awake()
	{
		ImageGO = transform.Find("Image").gameObject;
	}

	// Update is called once per frame
	public void Update ()
	{
		if(checkCost == 0)
		{
			return;
		}
		
		checkWaitCount--;
		if(checkWaitCount > 0)
		{
			return;
		}
		
		checkWaitCount = Random.Range(3,5);
		
		
		ImageGO.SetActive(!UserData.IsGoldBuyable(checkCost));
	}
}
