/*
 * Shows a speech bubble above a walking cat that spells out a purchase count with one sprite per
 * digit. The static Initialize fills a name-to-sprite cache that every instance shares, so it must
 * run before any SpeakBuyCount call. Reset must also run first on each instance: it caches the
 * child transforms and renderers under "Base" and hides the object. SpeakBuyCount then picks a
 * background by size, sets and shows the digit renderers for each place, shifts the text and
 * number groups, rescales against the farm sizer and shows the object. FukidashiOff hides it
 * again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WalkCatFukidashiController : MonoBehaviour {
	private GameObject GO;
	private Transform TF;
	private SpriteRenderer FukidashiBaseSprite;	//10万単位まで行ける吹き出し背景

	//吹き出し用アセットリスト
	private static Dictionary<string, Sprite> spriteCache = new Dictionary<string, Sprite>();
	public static void Initialize() {
		// Loads every sprite in the farm common sheet once, and each entry below is picked by
		// exact name. Array.Find stores null when a name is absent, so that background or digit
		// would draw nothing instead of raising an error here.
		Sprite[] commonAssets = Resources.LoadAll<Sprite>("Scenes/FarmScene/Image/Common/FarmCommonSprite");
		spriteCache["CatFukidashi_1"]					= Array.Find(commonAssets, sprite => sprite.name.Equals("CatFukidashi_1"));
		spriteCache["CatFukidashi_2"]					= Array.Find(commonAssets, sprite => sprite.name.Equals("CatFukidashi_2"));
		spriteCache["CatFukidashi_3"]					= Array.Find(commonAssets, sprite => sprite.name.Equals("CatFukidashi_3"));
		// SpeakBuyCount builds digit keys by appending a digit from 0 to 9 to this prefix, so
		// these ten names must stay in step with that string.
		spriteCache["CatSerifu_Number_0"]			= Array.Find(commonAssets, sprite => sprite.name.Equals("CatSerifu_Number_0"));
		spriteCache["CatSerifu_Number_1"]			= Array.Find(commonAssets, sprite => sprite.name.Equals("CatSerifu_Number_1"));
		spriteCache["CatSerifu_Number_2"]			= Array.Find(commonAssets, sprite => sprite.name.Equals("CatSerifu_Number_2"));
		spriteCache["CatSerifu_Number_3"]			= Array.Find(commonAssets, sprite => sprite.name.Equals("CatSerifu_Number_3"));
		spriteCache["CatSerifu_Number_4"]			= Array.Find(commonAssets, sprite => sprite.name.Equals("CatSerifu_Number_4"));
		spriteCache["CatSerifu_Number_5"]			= Array.Find(commonAssets, sprite => sprite.name.Equals("CatSerifu_Number_5"));
		spriteCache["CatSerifu_Number_6"]			= Array.Find(commonAssets, sprite => sprite.name.Equals("CatSerifu_Number_6"));
		spriteCache["CatSerifu_Number_7"]			= Array.Find(commonAssets, sprite => sprite.name.Equals("CatSerifu_Number_7"));
		spriteCache["CatSerifu_Number_8"]			= Array.Find(commonAssets, sprite => sprite.name.Equals("CatSerifu_Number_8"));
		spriteCache["CatSerifu_Number_9"]			= Array.Find(commonAssets, sprite => sprite.name.Equals("CatSerifu_Number_9"));
	}

	//初期化
	public void Reset() {
		// GO and TF are cached for SetActive calls and for the child lookups below. Every lookup
		// uses a path relative to this object, so renaming or moving a child under Base breaks it.
		GO							= gameObject;
		TF							= transform;
		BaseTF					= TF.Find("Base");
		SerifuTF				= TF.Find("Base/Serifu1");
		NumberTF				= TF.Find("Base/Number");
		BaseSprite			= TF.Find("Base").GetComponent<SpriteRenderer>();
		Number_1Sprite	= NumberTF.Find("Number_1").GetComponent<SpriteRenderer>();
		Number_10Sprite = NumberTF.Find("Number_10").GetComponent<SpriteRenderer>();
		Number_100Sprite= NumberTF.Find("Number_100").GetComponent<SpriteRenderer>();
		Number_1000Sprite = NumberTF.Find("Number_1000").GetComponent<SpriteRenderer>();
		Number_10000Sprite = NumberTF.Find("Number_10000").GetComponent<SpriteRenderer>();
		Number_100000Sprite = NumberTF.Find("Number_100000").GetComponent<SpriteRenderer>();
		// The ones digit has no GameObject field because it is never hidden. Every other place and
		// the comma are switched on or off for each count.
		CommaGO					= NumberTF.Find("Number_Comma").gameObject;
		Number_10GO			= Number_10Sprite.gameObject;
		Number_100GO		= Number_100Sprite.gameObject;
		Number_1000GO		= Number_1000Sprite.gameObject;
		Number_10000GO	= Number_10000Sprite.gameObject;
		Number_100000GO	= Number_100000Sprite.gameObject;

		// Stays hidden until SpeakBuyCount turns it on.
		GO.SetActive(false);
	}


	private Transform BaseTF;			//台詞+「を購入しました」
	private Transform SerifuTF;		//数の台詞
	private Transform NumberTF;		//数字部分

	private SpriteRenderer BaseSprite;					//吹き出し背景のスプライト

	private SpriteRenderer Number_1Sprite;			//1の位
	private SpriteRenderer Number_10Sprite;			//10の位
	private SpriteRenderer Number_100Sprite;		//100の位
	private SpriteRenderer Number_1000Sprite;		//1000の位
	private SpriteRenderer Number_10000Sprite;		//10000の位
	private SpriteRenderer Number_100000Sprite;		//100000の位

	private GameObject CommaGO;				//カンマのGO
	private GameObject Number_10GO;					//10の位のGameObject
	private GameObject Number_100GO;				//100の位のGameObject
	private GameObject Number_1000GO;				//1000の位のGameObject
	private GameObject Number_10000GO;			//10000の位のGameObject
	private GameObject Number_100000GO;		//100000の位のGameObject


	//購入数を吹き出しにして表示する
	public void SpeakBuyCount(int buyCount, float positionZ){
		// Each step of positionZ moves the bubble 30 units along Z from a base of -3000. For
		// example, positionZ 2 gives -3000 + 60 = -2940, so different values keep overlapping
		// bubbles apart in depth.
		BaseTF.localPosition = new Vector3(0f, 48f, (-3000f) + (positionZ * 30f));

		//購入数によって背景スプライトを変更
		if(buyCount < 100){
			BaseSprite.sprite		= spriteCache["CatFukidashi_1"];
		}else if(buyCount < 10000){
			BaseSprite.sprite		= spriteCache["CatFukidashi_2"];
		}else{
			BaseSprite.sprite		= spriteCache["CatFukidashi_3"];
		}

		// Each branch handles one digit count. It sets the needed digit sprites, places the text
		// and number groups for that width, and enables exactly the places in use, so a shorter
		// count after a longer one hides the leftover digits.
		if(buyCount <= 9){
			// A single digit indexes the cache directly, so 7 looks up CatSerifu_Number_7.
			Number_1Sprite.sprite		= spriteCache["CatSerifu_Number_" + buyCount];
			SerifuTF.localPosition	= new Vector3(0.61f, 0.23f, -0.1f);
			NumberTF.localPosition	= new Vector3(-0.55f, 0f, -0.1f);
			CommaGO.SetActive(false);																			//カンマ非表示
			Number_10GO.SetActive(false);																	//10の位非表示
			Number_100GO.SetActive(false);																//100の位非表示
			Number_1000GO.SetActive(false);																//1000の位非表示
			Number_10000GO.SetActive(false);															//10000の位非表示
			Number_100000GO.SetActive(false);															//100000の位非表示
		}else if(buyCount <= 99){
			Number_1Sprite.sprite	= spriteCache["CatSerifu_Number_" + (buyCount % 10)];			//1の位
			Number_10Sprite.sprite	= spriteCache["CatSerifu_Number_" + (buyCount / 10)];			//10の位
			// The text group moves right and the number group moves toward zero as digits are
			// added: from 0.61 and -0.55 at one digit to 1.16 and 0.00 at six.
			SerifuTF.localPosition	= new Vector3(0.66f, 0.23f, -0.1f);
			NumberTF.localPosition	= new Vector3(-0.50f, 0f, -0.1f);
			CommaGO.SetActive(false);																							//カンマ非表示
			Number_10GO.SetActive(true);																					//10の位表示
			Number_100GO.SetActive(false);																				//100の位非表示
			Number_1000GO.SetActive(false);																				//1000の位非表示
			Number_10000GO.SetActive(false);																			//10000の位非表示
			Number_100000GO.SetActive(false);																		//100000の位非表示
		}else if(buyCount <= 999){
			// Places come from integer division followed by modulo 10. For 456: 456 % 10 = 6, 456
			// / 10 % 10 = 5 and 456 / 100 = 4. The top place needs no modulo because the branch
			// bound keeps it under 10.
			Number_1Sprite.sprite		= spriteCache["CatSerifu_Number_" + (buyCount % 10)];				//1の位
			Number_10Sprite.sprite	= spriteCache["CatSerifu_Number_" + (buyCount / 10 % 10)];	//10の位
			Number_100Sprite.sprite	= spriteCache["CatSerifu_Number_" + (buyCount / 100)];			//100の位
			SerifuTF.localPosition	= new Vector3(0.85f, 0.23f, -0.1f);
			NumberTF.localPosition	= new Vector3(-0.32f, 0f, -0.1f);
			CommaGO.SetActive(false);																							//カンマ非表示
			Number_10GO.SetActive(true);																					//10の位表示
			Number_100GO.SetActive(true);																					//100の位表示
			Number_1000GO.SetActive(false);																				//1000の位非表示
			Number_10000GO.SetActive(false);																			//10000の位非表示
			Number_100000GO.SetActive(false);																		//100000の位非表示
		}else if(buyCount <= 9999){
			Number_1Sprite.sprite		= spriteCache["CatSerifu_Number_" + (buyCount % 10)];				//1の位
			Number_10Sprite.sprite	= spriteCache["CatSerifu_Number_" + (buyCount / 10 % 10)];	//10の位
			Number_100Sprite.sprite	= spriteCache["CatSerifu_Number_" + (buyCount / 100 % 10)];	//100の位
			Number_1000Sprite.sprite	= spriteCache["CatSerifu_Number_" + (buyCount / 1000)];		//1000の位
			SerifuTF.localPosition	= new Vector3(0.92f, 0.23f, -0.1f);
			NumberTF.localPosition	= new Vector3(-0.23f, 0f, -0.1f);
			// The comma appears from four digits upward, as a single thousands separator.
			CommaGO.SetActive(true);																							//カンマ表示
			Number_10GO.SetActive(true);																					//10の位表示
			Number_100GO.SetActive(true);																					//100の位表示
			Number_1000GO.SetActive(true);																				//1000の位表示
			Number_10000GO.SetActive(false);																			//10000の位非表示
			Number_100000GO.SetActive(false);																			//100000の位非表示
		}else if(buyCount <= 99999){
			Number_1Sprite.sprite		= spriteCache["CatSerifu_Number_" + (buyCount % 10)];					//1の位
			Number_10Sprite.sprite	= spriteCache["CatSerifu_Number_" + (buyCount / 10 % 10)];		//10の位
			Number_100Sprite.sprite	= spriteCache["CatSerifu_Number_" + (buyCount / 100 % 10)];		//100の位
			Number_1000Sprite.sprite	= spriteCache["CatSerifu_Number_" + (buyCount / 1000 % 10)];//1000の位
			Number_10000Sprite.sprite= spriteCache["CatSerifu_Number_" + (buyCount / 10000)];		//10000の位
			SerifuTF.localPosition	= new Vector3(1.10f, 0.23f, -0.1f);
			NumberTF.localPosition	= new Vector3(-0.08f, 0f, -0.1f);
			CommaGO.SetActive(true);																							//カンマ表示
			Number_10GO.SetActive(true);																					//10の位表示
			Number_100GO.SetActive(true);																					//100の位表示
			Number_1000GO.SetActive(true);																				//1000の位表示
			Number_10000GO.SetActive(true);																				//10000の位表示
			Number_100000GO.SetActive(false);																			//100000の位非表示
		}else if(buyCount <= 999999){
			// Six digits is the largest layout. For 123456 the places read 6, 5, 4, 3, 2, and then
			// 123456 / 100000 = 1 in the top place.
			Number_1Sprite.sprite		= spriteCache["CatSerifu_Number_" + (buyCount % 10)];							//1の位
			Number_10Sprite.sprite	= spriteCache["CatSerifu_Number_" + (buyCount / 10 % 10)];				//10の位
			Number_100Sprite.sprite	= spriteCache["CatSerifu_Number_" + (buyCount / 100 % 10)];				//100の位
			Number_1000Sprite.sprite	= spriteCache["CatSerifu_Number_" + (buyCount / 1000 % 10)];			//1000の位
			Number_10000Sprite.sprite= spriteCache["CatSerifu_Number_" + (buyCount / 10000 % 10)];			//10000の位
			Number_100000Sprite.sprite= spriteCache["CatSerifu_Number_" + (buyCount / 100000)];						//100000の位
			SerifuTF.localPosition	= new Vector3(1.16f, 0.23f, -0.1f);
			NumberTF.localPosition	= new Vector3(-0.00f, 0f, -0.1f);
			CommaGO.SetActive(true);																							//カンマ表示
			Number_10GO.SetActive(true);																					//10の位表示
			Number_100GO.SetActive(true);																					//100の位表示
			Number_1000GO.SetActive(true);																				//1000の位表示
			Number_10000GO.SetActive(true);																				//10000の位表示
			Number_100000GO.SetActive(true);																			//100000の位表示
		}

		// Each axis is 100 divided by the sizer's scale on that axis, so the product of the two is
		// always 100. For example, a sizer x of 0.5 gives 200 and an x of 2 gives 50.
		BaseTF.localScale				= new Vector3(1f/Layout_Farm.sizerTF.localScale.x*100,
																					1f/Layout_Farm.sizerTF.localScale.y*100,
																					1f/Layout_Farm.sizerTF.localScale.z*100);	//サイズ固定

		// This undoes the hide from Reset and FukidashiOff. Calling SpeakBuyCount again while the
		// bubble is visible just updates it in place.
		GO.SetActive(true);																																		//表示
	}

	//吹き出しOFF
	public void FukidashiOff(){
		// Only hides the object. The cached references and the last digits remain, and the next
		// SpeakBuyCount overwrites them.
		GO.SetActive(false);
	}
}
