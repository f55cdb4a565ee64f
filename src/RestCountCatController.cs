/*
 * Shows the shelf item count next to an animated cat. Initialize reads
 * MainShopController.GetShelfItemCount, caps it at 9999 and displays it. A count of zero shows the
 * sold-out frame with the number hidden; otherwise it starts a polling loop. SetAnimation waits 2
 * seconds and reads the count again. It repeats itself if the count is unchanged, switches to
 * SetUrikire on zero, and otherwise plays SetCountChangeAnimation, which returns to SetAnimation
 * at its last frame. A separate tail loop cycles on its own entry name, and every step advances
 * only through Update.
 */
using UnityEngine;
using System;
using L2 = com.dornetro.unityLibraries.L2;

public class RestCountCatController : MonoBehaviour
{
	#region ResourceCache変数

	/// <summary>
	/// Must be assigned before Initialize, which calls GetSprite on it straight away.
	/// </summary>
	public SpriteManager spriteManager;

	#endregion

	#region アニメーション変数
	
	ImageNumber itemCountNumber;
	Transform itemCountNumberTF;
	SpriteRenderer catSR;
	SpriteRenderer tailSR;

	#endregion

	#region アニメーション制御変数

	bool Initialized = false;

	/// <summary>
	/// Last count shown on screen, capped at 9999; each poll compares the fresh reading against it.
	/// </summary>
	int beforCount;
	int nowCount;
	
	L2.Animator animator = new L2.Animator();

	#endregion

	#region パブリックメソッド

	public void Initialize()
	{
		this.itemCountNumberTF = this.transform.Find("NumberPosition");
		this.itemCountNumber = this.itemCountNumberTF.Find("ItemCountNumber").GetComponent<ImageNumber>();
		this.itemCountNumber.Initialize(Resources.LoadAll<Sprite>("Scenes/FarmScene/Image/MainShop/RestCountCatTexture"));

		this.catSR = this.transform.Find("CatImage").GetComponent<SpriteRenderer>();
		this.tailSR = this.transform.Find("TailImage").GetComponent<SpriteRenderer>();

		// Clearing first stops a repeated Initialize from stacking a second cat loop and a second
		// tail loop on top of the old ones.
		animator.AllClear();

		this.beforCount = MainShopController.GetShelfItemCount();
		// Counts above the cap display as 9999, e.g. 12345 shows 9999, and the same cap is applied
		// at every later read.
		if(beforCount > 9999)
			beforCount = 9999;
		this.itemCountNumber.SetNumber(beforCount);

		if(beforCount == 0)
		{
			this.catSR.sprite = spriteManager.GetSprite("RestCountCat_2_11");
			this.itemCountNumberTF.gameObject.SetActive(false);
		}
		else
		{
			this.catSR.sprite = spriteManager.GetSprite("RestCountCat_1_1");
			this.itemCountNumberTF.gameObject.SetActive(true);
			SetAnimation();
		}
		SetTailAnimation();
	}

	#endregion

	#region ユニティメソッド
	public void Update()
	{
		animator.Update(Time.time);
	}
	#endregion

	#region プライベートメソッド

	void SetAnimation()
	{
		this.catSR.sprite = spriteManager.GetSprite("RestCountCat_1_1");
		this.itemCountNumberTF.localPosition = new Vector3(0, 0, 0);
		// An Empty entry with a 2-second duration and no-op callbacks works only as a timer; the
		// logic lives in its completion callback.
		animator.Add("CatAnimation", 2.0f, 0f, 0, 0, L2.Animator.Animation.Empty, () => {}, () => {}, r => {},
				() =>
			{
				nowCount = MainShopController.GetShelfItemCount();
				if(nowCount > 9999)
					nowCount = 9999;
				// An unchanged count reschedules the same 2-second wait, forming the polling loop.
				if(beforCount == nowCount)
				{
					SetAnimation();
				}
				else
				{
					if(nowCount == 0)
						SetUrikire();
					else
						SetCountChangeAnimation();
				}
			});
	}

	void SetCountChangeAnimation()
	{
		// Queues frames 2 to 10 at 0.2 s each, about 1.8 s in all; the number's Y offset is set
		// per frame to follow the cat's pose.
		for(int i = 2; i <= 10; i++)
		{
			int i_copy = i;
			animator.Add("CatAnimation", 0.2f, 0f, 0, 0, L2.Animator.Animation.Empty, null, null, null, () =>
					{
						this.catSR.sprite = spriteManager.GetSprite("RestCountCat_1_" + i_copy);
						if(i_copy == 2)
							this.itemCountNumberTF.localPosition = new Vector3(0, -5, 0);
						else if(i_copy == 3 || i_copy == 4 || i_copy == 6 || i_copy == 7)
							this.itemCountNumberTF.localPosition = new Vector3(0, -7, 0);
						else if(i_copy == 5 || i_copy == 10)
							this.itemCountNumberTF.localPosition = new Vector3(0, -6, 0);
						else if(i_copy == 8 || i_copy == 9)
							this.itemCountNumberTF.localPosition = new Vector3(0, -8, 0);

						// The count is re-read here rather than taking nowCount, so a change made
						// during the first frames is still the one displayed.
						if(i_copy == 8)
						{
							beforCount = MainShopController.GetShelfItemCount();
							if(beforCount > 9999)
								beforCount = 9999;
							this.itemCountNumber.SetNumber(beforCount);
						}
						// Only the last frame restarts polling, so the cat stays in this sequence
						// until frame 10 completes.
						if(i_copy == 10)
							SetAnimation();
					});
		}
	}

	void SetUrikire()
	{
		// Frames 2 to 11 play and nothing is queued afterwards, so polling stops on sold-out until
		// Initialize runs again; frame 11 matches the sprite Initialize uses for a zero count.
		for(int i = 2; i <= 11; i++)
		{
			int i_copy = i;
			animator.Add("CatAnimation", 0.2f, 0f, 0, 0, L2.Animator.Animation.Empty, null, null, null, () =>
					{
						this.catSR.sprite = spriteManager.GetSprite("RestCountCat_2_" + i_copy);
						if(i_copy == 2)
							this.itemCountNumberTF.localPosition = new Vector3(0, -5, 0);
						else if(i_copy == 3 || i_copy == 4 || i_copy == 6 || i_copy == 7)
							this.itemCountNumberTF.localPosition = new Vector3(0, -7, 0);
						else if(i_copy == 5 || i_copy == 10)
							this.itemCountNumberTF.localPosition = new Vector3(0, -6, 0);
						else if(i_copy == 8 || i_copy == 9)
							this.itemCountNumberTF.localPosition = new Vector3(0, -8, 0);
						else if(i_copy == 11)
							this.itemCountNumberTF.localPosition = new Vector3(0, 0, 0);
						// The number disappears midway, at frame 8, while the cat finishes its
						// frames.
						if(i_copy == 8)
							this.itemCountNumberTF.gameObject.SetActive(false);
					});
		}
	}

	void SetTailAnimation()
	{	
		this.tailSR.sprite = spriteManager.GetSprite("RestCountCatTail_1");
		// After a random 2 to 3 second pause the tail shows frame 2, then frames 3 through 6, 1,
		// and 2 through 6 at 0.1 s each. A final 0.1 s entry restarts the cycle, so one cycle
		// lasts about 3.1 to 4.1 s.
		animator.Add("TailAnimation", UnityEngine.Random.Range(2.0f, 3.0f), 0f, 0, 0, L2.Animator.Animation.Empty, null, null, null, () =>
				{
					this.tailSR.sprite = spriteManager.GetSprite("RestCountCatTail_2");
				});
		animator.Add("TailAnimation", 0.1f, 0f, 0, 0, L2.Animator.Animation.Empty, null, null, null, () =>
				{
					this.tailSR.sprite = spriteManager.GetSprite("RestCountCatTail_3");
				});
		animator.Add("TailAnimation", 0.1f, 0f, 0, 0, L2.Animator.Animation.Empty, null, null, null, () =>
				{
					this.tailSR.sprite = spriteManager.GetSprite("RestCountCatTail_4");
				});

		animator.Add("TailAnimation", 0.1f, 0f, 0, 0, L2.Animator.Animation.Empty, null, null, null, () =>
				{
					this.tailSR.sprite = spriteManager.GetSprite("RestCountCatTail_5");
				});
		animator.Add("TailAnimation", 0.1f, 0f, 0, 0, L2.Animator.Animation.Empty, null, null, null, () =>
				{
					this.tailSR.sprite = spriteManager.GetSprite("RestCountCatTail_6");
				});

		animator.Add("TailAnimation", 0.1f, 0f, 0, 0, L2.Animator.Animation.Empty, null, null, null, () =>
				{
					this.tailSR.sprite = spriteManager.GetSprite("RestCountCatTail_1");
				});
		animator.Add("TailAnimation", 0.1f, 0f, 0, 0, L2.Animator.Animation.Empty, null, null, null, () =>
				{
					this.tailSR.sprite = spriteManager.GetSprite("RestCountCatTail_2");
				});
		animator.Add("TailAnimation", 0.1f, 0f, 0, 0, L2.Animator.Animation.Empty, null, null, null, () =>
				{
					this.tailSR.sprite = spriteManager.GetSprite("RestCountCatTail_3");
				});

		animator.Add("TailAnimation", 0.1f, 0f, 0, 0, L2.Animator.Animation.Empty, null, null, null, () =>
				{
					this.tailSR.sprite = spriteManager.GetSprite("RestCountCatTail_4");
				});
		animator.Add("TailAnimation", 0.1f, 0f, 0, 0, L2.Animator.Animation.Empty, null, null, null, () =>
				{
					this.tailSR.sprite = spriteManager.GetSprite("RestCountCatTail_5");
				});
		animator.Add("TailAnimation", 0.1f, 0f, 0, 0, L2.Animator.Animation.Empty, null, null, null, () =>
				{
					this.tailSR.sprite = spriteManager.GetSprite("RestCountCatTail_6");
				});

		animator.Add("TailAnimation", 0.1f, 0f, 0, 0, L2.Animator.Animation.Empty, null, null, null, () =>
				{
					// The restart sets frame 1 again and draws a new random pause, so the tail
					// loop never ends on its own.
					SetTailAnimation();
				});
	}

	#endregion
}
