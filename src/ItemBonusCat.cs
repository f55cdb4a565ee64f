/*
 * Shows a cat popup that advertises one or more queued item bonuses and opens the full-screen
 * bonus window when tapped. SetItemBonusCat is the only entry point: the first call spawns the
 * prefab and starts the animations, and later calls only append to the shared bonusItem list while
 * a cat is showing. Every visual effect is an entry in one Animator, which Update advances each
 * frame. Deactivating the object by a tap ends the cat and clears isCatEnable, but bonusItem stays
 * filled so ItemBonusFullScreenController can read it.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;
using System.Collections.Generic;
using Animator = com.dornetro.unityLibraries.L2.Animator;

public class ItemBonusCat : MonoBehaviour
{
	private SpriteManager spriteManeger;

	private Animator animator = new Animator();
	
	/// <summary>
	/// True from the moment a cat is spawned until OnDisable clears it; while true, SetItemBonusCat
	/// queues bonuses instead of spawning another cat.
	/// </summary>
	public static bool isCatEnable;
	
	public static Transform prefabParent;
	
	/// <summary>
	/// Static handle to the most recently awakened cat, used by the tap handler to deactivate it.
	/// </summary>
	public static GameObject GO;
	private Transform TF;
	private SpriteRenderer CatSR;
	private SpriteRenderer TailSR;
	private GameObject FukidashiGO;
	private Transform FukidashiTF;
	private Transform FlashTF;
	private SpriteRenderer ItemSR;
	private SpriteRenderer[] SmokeSR;
	private GameObject[] SmokeGO;
	private Transform[] SmokeTF;
	
	/// <summary>
	/// Shared with ItemBonusFullScreenController.SetStart, which iterates it. It is only replaced
	/// when a new cat spawns, so it still holds the cat's bonuses after the cat is gone.
	/// </summary>
	public static List<BonusData> bonusItem = new List<BonusData>();
	
	public class BonusData 
	{
		public int itemId;
		public int bonusNumber;
	}
	
	/// <summary>
	/// While a cat is showing, only appends the bonus; otherwise it starts a fresh list with this
	/// bonus, spawns the prefab under prefabParent and starts it, so bonusItem is never empty when
	/// SetStart runs.
	/// </summary>
	public static void SetItemBonusCat(int setItemId, int setBonusNumber)
	{
		if (isCatEnable) {
			ItemBonusCat.bonusItem.Add(new BonusData { 
				itemId = setItemId,
				bonusNumber = setBonusNumber
			});
		}
		else {
			ItemBonusCat.bonusItem = new List<BonusData>();
			ItemBonusCat.bonusItem.Add(new BonusData { 
				itemId = setItemId,
				bonusNumber = setBonusNumber
			});
			isCatEnable = true;
			// Instantiate runs Awake on the new component, so every cached reference below is set
			// before SetStart uses it.
			GameObject obj = Instantiate(Resources.Load("Scenes/FarmScene/ItemBonusCat/ItemBonusCatPrefab")) as GameObject;
			Transform tf = obj.transform;
			tf.parent = prefabParent;
			tf.localScale = new Vector3(1f, 1f, 1f);
			tf.localPosition = new Vector3(0f, 0f, 0f);
			var script = obj.GetComponent<ItemBonusCat>();
			script.SetStart();
		}
	}
	
	public void Awake()
	{
		spriteManeger = (Resources.Load("Scenes/FarmScene/ItemBonusCat/ItemBonusCatTexture_Prefab") as GameObject).GetComponent<SpriteManager>();
		
		GO = gameObject;
		TF = transform;
		CatSR = TF.Find("Cat").GetComponent<SpriteRenderer>();
		TailSR = TF.Find("Cat/Tail").GetComponent<SpriteRenderer>();
		FukidashiTF = TF.Find("Fukidashi");
		FukidashiGO = FukidashiTF.gameObject;
		FlashTF = TF.Find("Fukidashi/Flash");
		ItemSR = TF.Find("Fukidashi/Item").GetComponent<SpriteRenderer>();
		SmokeSR = new SpriteRenderer[4];
		SmokeGO = new GameObject[4];
		SmokeTF = new Transform[4];
		// Children Smoke_1 to Smoke_4 map to array indices 0 to 3.
		for (int i = 0; i < 4; i++) {
			SmokeTF[i] = TF.Find("Smoke/Smoke_" + (i + 1).ToString());
			SmokeGO[i] = SmokeTF[i].gameObject;
			SmokeSR[i] = SmokeTF[i].GetComponent<SpriteRenderer>();
		}	
		// Cat and bubble stay hidden until SetStart reveals them.
		CatSR.gameObject.SetActive(false);
		FukidashiGO.SetActive(false);
		
		var catItemClickScript = TF.Find("ClickTarget").GetComponent<ClickTargetController>();
		// Deactivating the object triggers OnDisable, which clears isCatEnable and destroys the
		// cat. bonusItem is left untouched, so SetWindow can still list these bonuses.
		catItemClickScript.onClickAction = () => {
			GO.SetActive(false);
			ItemBonusFullScreenController.SetWindow();
		};
	}

	public void Update()
	{
		// The animator is driven by absolute game time rather than by a per-frame delta.
		animator.Update(Time.time);
		FlashTF.Rotate(0, 0, 30f * Time.deltaTime);
	}

	/// <summary>
	/// Any deactivation, including the tap above, ends this cat for good, so the next
	/// SetItemBonusCat call spawns a new one.
	/// </summary>
	public void OnDisable()
	{
		isCatEnable = false;
		Destroy(gameObject);
	}

	private void SetStart()
	{
		CatSR.gameObject.SetActive(true);
		animator.AllClear();
		this.SmokeAnimation();
		itemImageStep = 0;
		// Index 0 always exists here, because SetItemBonusCat adds an entry before calling
		// SetStart.
		this.FukidashiAnimation(bonusItem[itemImageStep].itemId);
		this.SetCatAnimation();
		this.SetTailAnimation();
	}
	
	private void SmokeAnimation()
	{
		// Each puff is reset to the centre, fully opaque, when it starts. As r goes from 0 to 1 it
		// fades to alpha 0 while moving outward: puff 0 ends at (120,120), puff 1 at (-120,120),
		// puff 2 at (-60,240) and puff 3 at (60,240). Each puff hides itself when it ends.
		animator.Add("Smoke0", 1.2f, 0, 0, 1, Animator.Animation.QuadraticOut, null, () => {
			SmokeTF[0].localPosition = new Vector3(0, 0, 0);
			SmokeSR[0].color = new Color(1f, 1f, 1f, 1);
			SmokeGO[0].SetActive(true);
		}, (float r) => {
			SmokeSR[0].color = new Color(1f, 1f, 1f, 1f-r);
			SmokeTF[0].localPosition = new Vector3(0 + r * 120, 0 + r * 120, 0);
		}, () => {
			SmokeGO[0].SetActive(false);
		});	
		
		animator.Add("Smoke1", 1.2f, 0, 0, 1, Animator.Animation.QuadraticOut, null, () => {
			SmokeTF[1].localPosition = new Vector3(0, 0, 0);
			SmokeSR[1].color = new Color(1f, 1f, 1f, 1);
			SmokeGO[1].SetActive(true);
		}, (float r) => {
			SmokeSR[1].color = new Color(1f, 1f, 1f, 1f-r);
			SmokeTF[1].localPosition = new Vector3(0 - r * 120, 0 + r * 120, 0);
		}, () => {
			SmokeGO[1].SetActive(false);
		});	
		
		animator.Add("Smoke2", 1.2f, 0, 0, 1, Animator.Animation.QuadraticOut, null, () => {
			SmokeTF[2].localPosition = new Vector3(0, 0, 0);
			SmokeSR[2].color = new Color(1f, 1f, 1f, 1);
			SmokeGO[2].SetActive(true);
		}, (float r) => {
			SmokeSR[2].color = new Color(1f, 1f, 1f, 1f-r);
			SmokeTF[2].localPosition = new Vector3(0 - r * 60, 0 + r * 240, 0);
		}, () => {
			SmokeGO[2].SetActive(false);
		});	
		
		animator.Add("Smoke3", 1.2f, 0, 0, 1, Animator.Animation.QuadraticOut, null, () => {
			SmokeTF[3].localPosition = new Vector3(0, 0, 0);
			SmokeSR[3].color = new Color(1f, 1f, 1f, 1);
			SmokeGO[3].SetActive(true);
		}, (float r) => {
			SmokeSR[3].color = new Color(1f, 1f, 1f, 1f-r);
			SmokeTF[3].localPosition = new Vector3(0 + r * 60, 0 + r * 240, 0);
		}, () => {
			SmokeGO[3].SetActive(false);
		});	
	}
	
	private void FukidashiAnimation(int itemId)
	{
		// The bubble starts tilted 60 degrees at zero scale, so it stays invisible until the scale
		// entry grows it.
		FukidashiTF.eulerAngles = new Vector3(0, 0, 60);
		FukidashiTF.localScale = new Vector3(0, 0, 0);
		ItemSR.sprite = FallItemController.spriteCache["Food_" + itemId];
		// Three rotation entries share one key: 40 to 0 over 0.4 s, then 0 to 5, then 5 to 0,
		// giving a settle-and-wobble. r is used directly as degrees.
		animator.Add("FukidashiRotate", 0.4f, 0, 40, 0, Animator.Animation.Linear, null, null, (float r) => {
			FukidashiTF.eulerAngles = new Vector3(0, 0, r);
		}, null);
		animator.Add("FukidashiRotate", 0.1f, 0, 0, 5, Animator.Animation.Linear, null, null, (float r) => {
			FukidashiTF.eulerAngles = new Vector3(0, 0, r);
		}, null);
		animator.Add("FukidashiRotate", 0.1f, 0, 5, 0, Animator.Animation.Linear, null, null, (float r) => {
			FukidashiTF.eulerAngles = new Vector3(0, 0, r);
		}, null);
		// r is written straight into localScale on all three axes.
		animator.Add("FukidashiScale", 0.3f, 0, 20, 100, Animator.Animation.QuarticIn, null, null, (float r) => {
			FukidashiTF.localScale = new Vector3(r, r, r);
		}, null);
		this.SetItemImage();
		FukidashiGO.SetActive(true);
	}
	
	private int itemImageStep;
	/// <summary>
	/// Each 2 s entry ends by advancing to the next bonus, wrapping to 0, and re-adding itself, so
	/// the loop lasts as long as the cat. With 3 bonuses the index goes 0→1→2→0; with 1 bonus it
	/// reselects the same sprite. Bonuses appended later join the rotation.
	/// </summary>
	private void SetItemImage()
	{
		animator.Add("FukidashiNextWait", 2f, 0, 0, 0, Animator.Animation.Empty, null, null, null, () => {
			itemImageStep++;
			if (itemImageStep >= bonusItem.Count) {
				itemImageStep = 0;
			}
			ItemSR.sprite = FallItemController.spriteCache["Food_" + bonusItem[itemImageStep].itemId];
			SetItemImage();
		});
	}
	
	
	/// <summary>
	/// Cat_1 is shown for a random 1–5 s; each entry's end callback then swaps in Cat_2, Cat_3 and
	/// Cat_4 after 0.3 s and 0.8 s. The final 0.3 s entry restarts the cycle with Cat_1 and a new
	/// random rest.
	/// </summary>
	private void SetCatAnimation()
	{
	    CatSR.sprite = spriteManeger.GetSprite("Cat_1");
		animator.Add("CatAnimation", UnityEngine.Random.Range(1f, 5f), 0, 0, 0, Animator.Animation.Empty, null, null, null, () => {
	        CatSR.sprite = spriteManeger.GetSprite("Cat_2");
	    });
	    animator.Add("CatAnimation", 0.30f, 0, 0, 0, Animator.Animation.Empty, null, null, null, () => {
	        CatSR.sprite = spriteManeger.GetSprite("Cat_3");
	    });
	    animator.Add("CatAnimation", 0.8f, 0, 0, 0, Animator.Animation.Empty, null, null, null, () => {
	        CatSR.sprite = spriteManeger.GetSprite("Cat_4");
	    });
	    animator.Add("CatAnimation", 0.3f, 0, 0, 0, Animator.Animation.Empty, null, null, null, () => {
	        SetCatAnimation();
	    });
	}
	
	private void SetTailAnimation()
	{
	    // Tail_1 rests for a random 2–3 s. End callbacks then step through Tail_2 to Tail_6 and
	    // Tail_1 to Tail_6 at 0.1 s each, which makes two wags, before the last entry restarts the
	    // cycle.
	    TailSR.sprite = spriteManeger.GetSprite("Tail_1");
	    animator.Add("TailAnimation", UnityEngine.Random.Range(2f, 3f), 0, 0, 0, Animator.Animation.Empty, null, null, null, () => {
	        TailSR.sprite = spriteManeger.GetSprite("Tail_2");
	    });
	    animator.Add("TailAnimation", 0.1f, 0, 0, 0, Animator.Animation.Empty, null, null, null, () => {
	        TailSR.sprite = spriteManeger.GetSprite("Tail_3");
	    });
	    animator.Add("TailAnimation", 0.1f, 0, 0, 0, Animator.Animation.Empty, null, null, null, () => {
	        TailSR.sprite = spriteManeger.GetSprite("Tail_4");
	    });
	    animator.Add("TailAnimation", 0.1f, 0, 0, 0, Animator.Animation.Empty, null, null, null, () => {
	        TailSR.sprite = spriteManeger.GetSprite("Tail_5");
	    });
	    animator.Add("TailAnimation", 0.1f, 0, 0, 0, Animator.Animation.Empty, null, null, null, () => {
	        TailSR.sprite = spriteManeger.GetSprite("Tail_6");
	    });
		
	    animator.Add("TailAnimation", 0.1f, 0, 0, 0, Animator.Animation.Empty, null, null, null, () => {
	        TailSR.sprite = spriteManeger.GetSprite("Tail_1");
	    });
	    animator.Add("TailAnimation", 0.1f, 0, 0, 0, Animator.Animation.Empty, null, null, null, () => {
	        TailSR.sprite = spriteManeger.GetSprite("Tail_2");
	    });
	    animator.Add("TailAnimation", 0.1f, 0, 0, 0, Animator.Animation.Empty, null, null, null, () => {
	        TailSR.sprite = spriteManeger.GetSprite("Tail_3");
	    });
	    animator.Add("TailAnimation", 0.1f, 0, 0, 0, Animator.Animation.Empty, null, null, null, () => {
	        TailSR.sprite = spriteManeger.GetSprite("Tail_4");
	    });
	    animator.Add("TailAnimation", 0.1f, 0, 0, 0, Animator.Animation.Empty, null, null, null, () => {
	        TailSR.sprite = spriteManeger.GetSprite("Tail_5");
	    });
	    animator.Add("TailAnimation", 0.1f, 0, 0, 0, Animator.Animation.Empty, null, null, null, () => {
	        TailSR.sprite = spriteManeger.GetSprite("Tail_6");
	    });
		
	    animator.Add("TailAnimation", 0.1f, 0, 0, 0, Animator.Animation.Empty, null, null, null, () => {
	        SetTailAnimation();
	    });
	}	
}
