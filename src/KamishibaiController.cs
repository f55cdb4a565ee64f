/*
 * Builds a picture-story layout from a prefab under the layout root, stores its background and
 * three image slots in static fields, then passes control to the instance's KamishibaiStart. Each
 * click advances a sub-step within a step. When the steps run out, the previous BGM is restored,
 * the finish action runs, and everything fades out before the object is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.L2;

public class KamishibaiController : MonoBehaviour {

		/// <summary>
		/// For each story number, the array holds the sub-step count of each step, and its length
		/// is the step count. Each value must be at most maxFrameCount, because sub-step n shows
		/// slots 1 to n.
		/// </summary>
		static Dictionary<int,int[]> kamishibaiSetting =new Dictionary<int, int[]>(){ {1, new int[]{1,2,1,2,1,1}}
																					,{2, new int[]{2,2,1}}
																					,{3, new int[]{1,1,2,2}}
																				     };
		static int maxFrameCount=3;
		/// <summary>
		/// Filled by SetKamishibai before KamishibaiStart runs; keyed 1 to maxFrameCount.
		/// </summary>
		static Dictionary<int, UITexture> imageTexture;

		//背景描画
		static UITexture  backgroundTexture;




	public static void SetKamishibai(int kamishibaiNumber,System.Action setFinishAction=null)
	{	


		var kamishibaiObject = Instantiate(Resources.Load("Common/Story/Layout_Kamishibai",typeof(GameObject)) as GameObject) as GameObject;

		kamishibaiObject.transform.parent = L2_LayoutRoot.lyaoutRootObject.transform;
		kamishibaiObject.transform.localScale = new Vector3(1,1,1);
		kamishibaiObject.transform.localPosition = new Vector3(0,0,0);
		
		backgroundTexture = kamishibaiObject.transform.Find("Background").GetComponent<UITexture>();
		backgroundTexture.alpha = 0;
	
		
		imageTexture = new Dictionary<int, UITexture>();
		
		for(int index = 1; index <= maxFrameCount; index++)
		{
			imageTexture[index] = kamishibaiObject.transform.Find("Image_"+index).GetComponent<UITexture>();
			imageTexture[index].gameObject.SetActive(false);
		}


		// Must come after the statics are set, since KamishibaiStart reads imageTexture[1] and
		// backgroundTexture.
		kamishibaiObject.GetComponent<KamishibaiController>().KamishibaiStart(kamishibaiNumber,setFinishAction);

	}


	//***************************************************分割線************************************************


		//紙芝居スタート 
		//プログレス（ステップ）クリックでどんどん進む
		int KamishibaiNumber;
		int KamishibaiStep = 1;
		int KamishibaiSubStep = 1;

		System.Action finishAction;


		AudioClip beforPlayBGM;
		float beforPlayBGMVolume;

		/// <summary>
		/// Driven each frame by Update with Time.time.
		/// </summary>
		Animator animator = new Animator();

		public void Update()
		{
			animator.Update(Time.time);
		}


		//共通スタート処理
		public void KamishibaiStart(int setKamishibaiNumber,System.Action setFinishAction)
		{


			finishAction = setFinishAction;


			//ステップ数初期化
			//set画像
			KamishibaiNumber = setKamishibaiNumber;
			KamishibaiStep =  1;
			KamishibaiSubStep = 1;

			imageTexture[1].alpha = 0;
			// The path is number_step_substep; story 2 starts with "2_1_1".
			imageTexture[1].mainTexture =  Resources.Load("Common/Image/Kamishibai/"+KamishibaiNumber+"_"+KamishibaiStep+"_"+KamishibaiSubStep)as Texture2D;

			imageTexture[1].gameObject.SetActive(true);

			// Remembered so KamishibaiEnd can restore it.
			beforPlayBGM =Sound.GetPlayingBGM();
			beforPlayBGMVolume=Sound.GetPlayingBGMVolume();
			// The per-frame callback raises both alphas together; the last callback switches to
			// the story BGM at volume 0.5.
			animator.Add("Start",0.5f,0,0,1,Animator.Animation.Linear,null,null,(float r)=>{
				imageTexture[1].alpha = r;
				backgroundTexture.alpha = r;
			},()=>{
				Sound.PlayBGM(Asset.Load("BGM_Kamishibai",typeof(AudioClip)) as AudioClip,true,0.5f);
			});

			//クリックイベントの追加
			ClickEvent.SetOnClickEvent(transform.Find("ClickTarget"),()=>{Click();});
			endFlag=false;

		}


		bool endFlag =false;

		void Click()
		{

			if(endFlag)
			{
				return;
			}

			//クリックしたら進む

			//次の絵に移動
			KamishibaiSubStep++;
			// Story 2 is {2,2,1}. From step 1 sub 2, a click makes sub 3, which is over 2, so it
			// becomes step 2 sub 1. From step 3 sub 1, a click gives step 4, past length 3, so the
			// story ends.
			if(KamishibaiSubStep>kamishibaiSetting[KamishibaiNumber][KamishibaiStep-1])
			{
				KamishibaiSubStep =1;
				KamishibaiStep++;
			}
			
			if(KamishibaiStep>kamishibaiSetting[KamishibaiNumber].Length)
			{
				KamishibaiEnd();

				return;
			}
			//描画順番チェンジ
			for(int  i = 1; i <= maxFrameCount; i++)
			{
				imageTexture[i].gameObject.SetActive(false);
			}

			// Sub-step n layers slots 1 to n from the current step, so the step's earlier pictures
			// stay visible under the new one.
			for(int  i = 1; i <= KamishibaiSubStep; i++)
			{
				imageTexture[i].mainTexture =  Resources.Load("Common/Image/Kamishibai/"+KamishibaiNumber+"_"+KamishibaiStep+"_"+i)as Texture2D;
				imageTexture[i].gameObject.SetActive(true);
			}
			
			
		}


     void KamishibaiEnd()
		{
						if(beforPlayBGM!=null)
							{
								Sound.PlayBGM(beforPlayBGM,true,beforPlayBGMVolume);
							}

			//紙芝居終了時の不透明度完成形が全て0

			var endImageTexture = imageTexture;
			var endBackgroundTexture = backgroundTexture;
			if(finishAction!=null)
			{
				finishAction();
			}
			// Ignores clicks during the fade-out.
			endFlag=true;
			animator.Add("End",0.5f,0,1,0,Animator.Animation.Linear,null,null,(float r)=>{
				for(int  i = 1; i <= maxFrameCount; i++)
				{
					endImageTexture[i].alpha = r;
				}
				endBackgroundTexture.alpha = r;
			},()=>{Destroy(gameObject);});
			
		}



}
