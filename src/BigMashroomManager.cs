/*
 * Runs a group of BigMashroomController children that fill in one at a time every growUpCycle
 * seconds and are all harvested together by one click. Awake gathers the children and numbers
 * them, and wires the click target. Initialize restores the saved state from UserData, adds the
 * growth owed for the time elapsed since the stored start time, and starts a self-repeating timer.
 * The timer stops once every slot is active, and a click restarts it after a three-second wait.
 * Update drives the animator and every 0.2 seconds shows or hides the group depending on whether
 * it is on screen.
 */
using UnityEngine;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.L2;
using Animator = com.dornetro.unityLibraries.L2.Animator;

public class BigMashroomManager : MonoBehaviour {
	/// <summary>
	/// Seconds per growth step; Initialize divides elapsed seconds by this, so 10 seconds elapsed
	/// gives 3 steps.
	/// </summary>
	private const float		growUpCycle	= 3f;

	private Transform	TF;

	private Transform	mashroomsParentTF;
	private GameObject	mashroomsParentGO;
	private GameObject	objsGO;
	private BigMashroomController[]	bigMashroomController;

	public	int		groupId;
	public	bool	isEnable;

	public	bool	isFullGrowUp;
	private	bool	harvestingFlag;

	Animator	animator	= new Animator();

	public	void	Awake(){
		TF	= transform;
		mashroomsParentTF	= TF.Find("BigMashrooms");
		bigMashroomController	= new BigMashroomController[mashroomsParentTF.childCount];
		for(int i=0;i<mashroomsParentTF.childCount;i++){
			bigMashroomController[i]	= mashroomsParentTF.GetChild(i).GetComponent<BigMashroomController>();
			// The child index doubles as the key for this slot's stored value in UserData.
			bigMashroomController[i].selfNumber	= i;
		}
		mashroomsParentGO	= mashroomsParentTF.gameObject;
		objsGO				= TF.Find("Objs").gameObject;
		TF.Find("ClickTarget").GetComponent<ClickTargetController>().onClickAction	= () => { Click(); };
	}


	public	void	Initialize(int setGroupId){
		groupId	= setGroupId;

		isEnable	= UserData.Farm_IsBigMashroomEnable(groupId);
		gameObject.SetActive(isEnable);

		// Counts the slots restored from saved data so the catch-up below adds only the missing
		// steps.
		int		grownNumber	= 0;
		foreach(BigMashroomController c in bigMashroomController){
			if(UserData.Farm_GetGrownBigMashroom(groupId, c.selfNumber) != 0){
				c.GrowUp(UserData.Farm_GetGrownBigMashroom(groupId, c.selfNumber), true);
				grownNumber++;
			}
		}

		int		passTime		= LGS.Time.GetUnixTime() - UserData.Farm_GetBigMashroomGrowStartTime(groupId);
		// Float division, then truncated: 8 seconds gives 2.67, which becomes 2.
		int		grownCount		= (int) (passTime / growUpCycle);
		grownCount	-= grownNumber;
		// Example: 4 slots, 1 restored, 20 seconds elapsed gives 6 - 1 = 5, which is capped to 4.
		// GrowOne stops adding once no inactive slot remains.
		if(grownCount > bigMashroomController.Length){ grownCount	= bigMashroomController.Length; }
		for(int i=1;i<=grownCount;i++){
			GrowOne(true);
		}

		SetGrowTimer();
	}


	public	void	Update(){
		animator.Update(Time.time);
		// Runs the on-screen check every 0.2 seconds rather than every frame.
		positionActiveCheckWait	-= Time.deltaTime;
		if(positionActiveCheckWait < 0f){
			positionActiveCheckWait	= 0.2f;
			PositionActive();
		}
	}

	private	float	positionActiveCheckWait	= 0.2f;


	private	void	Click(){
		// Ignores clicks during the three-second wait that follows a harvest.
		if(harvestingFlag){ return; }


		harvestingFlag	= true;

		foreach(BigMashroomController c in bigMashroomController){
			c.Harvest();
			UserData.Farm_SetGrownBigMashroom(groupId, c.selfNumber, 0);
		}

		// Restarts the elapsed-time count, so the next Initialize measures growth from this
		// harvest.
		UserData.Farm_SetBigMashroomGrowStartTime(groupId, LGS.Time.GetUnixTime());

		// After 3 seconds this clears both flags and re-arms the timer. isFullGrowUp must be
		// cleared first, or SetGrowTimer and GrowOne would return at once.
		animator.Add("HarvestWait",	3f, 0f,	0f, 0f, Animator.Animation.Empty, () => {}, () => {}, (r) => {}, () => { harvestingFlag	= false; isFullGrowUp = false;SetGrowTimer(); });

	}


	private	void	SetGrowTimer(){
		// Once full, no timer is queued until a harvest resets the flag.
		if(isFullGrowUp){ return; }
		// The last callback grows one slot and queues the next cycle, forming a chain of one step
		// per growUpCycle.
		animator.Add("SetGrowTimer", growUpCycle, 0f, 0f, 0f, Animator.Animation.Linear, null, null, null, () => { GrowOne();SetGrowTimer(); });
	}



	private	List<BigMashroomController>	GrowOne_temp;



	private	void	GrowOne(bool directFlag = false){
		if(isFullGrowUp){ return; }
		if(harvestingFlag){ return; }



		// Candidates are the slots whose GameObject is inactive.
		GrowOne_temp	= new List<BigMashroomController>();
		foreach(BigMashroomController c in bigMashroomController){
			if(c.GO.activeSelf){ continue; }
			GrowOne_temp.Add(c);
		}
		// With no inactive slot left, the group is marked full, which also ends the timer chain.
		if(GrowOne_temp.Count == 0){
			isFullGrowUp	= true;
			return;
		}
		int	lotNumber	= Random.Range(0, GrowOne_temp.Count);
		
		// Reuses a stored value if one exists, so restored slots keep their result; otherwise it
		// draws one from BigMashroomSetting and saves it.
		if(UserData.Farm_GetGrownBigMashroom(groupId, GrowOne_temp[lotNumber].selfNumber) == 0){
			UserData.Farm_SetGrownBigMashroom(groupId, GrowOne_temp[lotNumber].selfNumber, BigMashroomSetting.LotBigMashroom(groupId));
		}
		GrowOne_temp[lotNumber].GrowUp(UserData.Farm_GetGrownBigMashroom(groupId, GrowOne_temp[lotNumber].selfNumber), directFlag);

		return;
	}
	
	private	void	PositionActive(){
		
		// Skips the check until the farm layout has been initialized.
		if(!L2_LayoutController.GetLayout("Layout_Farm").initialized){ return; }
		
		Vector3	ancorPosition	= mashroomsParentTF.localPosition;
		if(FarmManager.IsInScreen(ancorPosition.x, mashroomsParentTF.localPosition.y, 1.8f)){
			mashroomsParentGO.SetActive(true);
			objsGO.SetActive(true);
		}else{
			mashroomsParentGO.SetActive(false);
			objsGO.SetActive(false);
		}
		
	}


}
