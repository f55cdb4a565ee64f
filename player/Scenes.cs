// The scene table: stands in for the game's Unity scene files, which the first commit does not
// hold. For each scene that src loads it builds the objects the code needs by name and component;
// everything beneath is a blank placeholder (Transform.Find and GetComponent<T>() make it on
// demand), so the game's own code decides the rest.
using System;
using System.Collections.Generic;
using UnityEngine;
using com.dornetro.unityLibraries;

namespace Player
{
	public static class Scenes
	{
		/// <summary>
		/// The children of LayoutRoot in each scene: layouts and popups, named as src looks them up
		/// (L2_LayoutController.GetLayout, ChangeLayout, ChangeScene's layout, TutorialManager's
		/// targetLayout), with their controller. A layout class marks itself first in its own
		/// Initialize (isFirstLayout); each scene holds exactly one such class, listed first after
		/// GlobalLayout (always active). GlobalLayout comes first so that it registers and
		/// initializes before the others: its Initialize sets GlobalLayoutController's statics,
		/// which the others use.
		/// </summary>
		private static readonly Dictionary<string, (string name, Type controller)[]> layouts = new Dictionary<string, (string, Type)[]>
		{
			// Nothing looks the boot and loading layouts up by name.
			{ "BootScene", new (string, Type)[] {
				("Layout_Boot", typeof(BootScript)),
			} },
			{ "LoadingScene", new (string, Type)[] {
				("Layout_Loading", typeof(LoadingLayout)),
			} },
			{ "TitleScene", new (string, Type)[] {
				("GlobalLayout", typeof(GlobalLayoutController)),
				("Layout_Title", typeof(Layout_Title)),
				("Layout_Init", typeof(Layout_Init)),
				("Popup_CeatDevice", typeof(PopupController)),
				("Popup_Maintenance", typeof(PopupController)),
				("Popup_NeedUpdate", typeof(PopupController)),
				("Popup_AssetBundleError", typeof(PopupController)),
			} },
			// Layout_ItemList and Layout_BigPlantSeed (with Popup_BigPlantConfirm) are left out:
			// nothing changes to them.
			{ "FarmScene", new (string, Type)[] {
				("GlobalLayout", typeof(GlobalLayoutController)),
				("Layout_Farm", typeof(Layout_Farm)),
				("Layout_PresentBox", typeof(Layout_PresentBox)),
				("Layout_TrainDetail", typeof(Layout_TrainDetail)),
				("Layout_ItemSelect", typeof(Layout_ItemSelect)),
				("Layout_ItemSelectList", typeof(Layout_ItemSelectList)),
				("Layout_BonusList", typeof(Layout_BonusList)),
				("Layout_GotBonusList", typeof(Layout_GotBonusList)),
				("Popup_Tutorial", typeof(PopupController)),
				("Popup_Tutorial2", typeof(PopupController)),
				("Popup_Tutorial3", typeof(PopupController)),
				("Popup_GetPresent", typeof(PopupController)),
				("Popup_BigPlantSeedReceived", typeof(PopupController)),
				("Popup_PropertySort", typeof(PopupController)),
				("Popup_NewShelf", typeof(PopupController)),
				("Popup_RockOnEnable", typeof(PopupController)),
				("Popup_RockOnError", typeof(PopupController)),
				("Popup_GotBonusList_Hatena_1", typeof(PopupController)),
				("Popup_GotBonusList_Hatena_2", typeof(PopupController)),
			} },
			{ "ShopScene", new (string, Type)[] {
				("GlobalLayout", typeof(GlobalLayoutController)),
				("Layout_ShopTop", typeof(Layout_ShopTop)),
				("Layout_FarmShop", typeof(Layout_FarmShop)),
				("Layout_BattleShop", typeof(Layout_BattleShop)),
				("Layout_RaidBossShop", typeof(Layout_RaidBossShop)),
				("Layout_BuyDia", typeof(Layout_BuyDia)),
				("Layout_CampaignDetail", typeof(Layout_CampaignDetail)),
				("Popup_Tutorial", typeof(PopupController)),
				("Popup_TutorialTrain", typeof(PopupController)),
				("Popup_Ikenai", typeof(PopupController)),
				("Popup_FarmLvUp", typeof(PopupController)),
				("Popup_FarmShop_FirstStation", typeof(PopupController)),
				("Popup_FarmShop_FirstStationNoBuy", typeof(PopupController)),
				("Popup_FarmShop_MainShop", typeof(PopupController)),
				("Popup_FarmShop_Station", typeof(PopupController)),
				("Popup_FarmShop_BigMashroom", typeof(PopupController)),
				("Popup_FarmShop_BuyConfirmCat", typeof(PopupController)),
				("Popup_FarmShop_BuyConfirm", typeof(PopupController)),
				("Popup_BattleShop_Ex", typeof(PopupController)),
				("Popup_BattleShop_SP", typeof(PopupController)),
				("Popup_RaidBossShop", typeof(PopupController)),
				("Popup_CampaignGet", typeof(PopupController)),
				("Popup_Kiyaku", typeof(PopupController)),
				("Popup_Kiyaku2", typeof(PopupController)),
				("Popup_Tokutei", typeof(PopupController)),
			} },
			{ "PowerUpScene", new (string, Type)[] {
				("GlobalLayout", typeof(GlobalLayoutController)),
				("Layout_PowerUp", typeof(Layout_PowerUp)),
				("Layout_MemberEdit", typeof(Layout_MemberEdit)),
				("Layout_LeaderEdit", typeof(Layout_LeaderEdit)),
				("Layout_CharacterShopTop", typeof(Layout_CharacterShopTop)),
				("Layout_AddCharacter", typeof(Layout_AddCharacter)),
				("Layout_AddExCharacter", typeof(Layout_AddExCharacter)),
				("Layout_AboutExCharacter", typeof(Layout_AboutExCharacter)),
				("Popup_Tutorial", typeof(PopupController)),
				("Popup_AboutStatus", typeof(PopupController)),
				("Popup_Ikkatsu", typeof(PopupController)),
				("Popup_LimitOverConfirm", typeof(Popup_LimitOverConfirm)),
				("Popup_CharaStatus", typeof(PopupController)),
				("Popup_Sort", typeof(PopupController)),
				("Popup_AboutRestTime", typeof(PopupController)),
				("Popup_CharaBuyConfirm", typeof(PopupController)),
				("Popup_CharaBuyDone", typeof(PopupController)),
				("Popup_BattleShop_Ex", typeof(PopupController)),
			} },
			{ "BattleScene", new (string, Type)[] {
				("GlobalLayout", typeof(GlobalLayoutController)),
				("Layout_Battle", typeof(Layout_Battle)),
				("PopupMovieAd", typeof(PopupController)),
				("Popup_Tutorial", typeof(PopupController)),
			} },
			// The property layouts live here too: tab 5 and Layout_RaidBossTop change to
			// Layout_PropertyShop in this scene, and the tutorials wait for them here.
			{ "RaidBossScene", new (string, Type)[] {
				("GlobalLayout", typeof(GlobalLayoutController)),
				("Layout_RaidBossTop", typeof(Layout_RaidBossTop)),
				("Layout_RaidBoss", typeof(Layout_RaidBoss)),
				("Layout_RaidBossRanking", typeof(Layout_RaidBossRanking)),
				("Layout_RaidBossRankingPrize", typeof(Layout_RaidBossRankingPrize)),
				("Layout_RaidBossTeamEffect", typeof(Layout_RaidBossTeamEffect)),
				("Layout_PropertyShop", typeof(Layout_PropertyShop)),
				("Layout_PropertyArea", typeof(Layout_PropertyArea)),
				("Layout_PropertyList", typeof(Layout_PropertyList)),
				("Popup_Tutorial", typeof(PopupController)),
				("Popup_Rule", typeof(PopupController)),
				("Popup_BossChange", typeof(PopupController)),
				("Popup_NameInput", typeof(Popup_NameInput)),
				("Popup_StageKakunin", typeof(Popup_StageKakunin)),
				("Popup_StageKakunin2", typeof(Popup_StageKakunin)),
				("Popup_StaminaRepair", typeof(Popup_StaminaRepair)),
				("Popup_PropertyListConfirm", typeof(PopupController)),
				("Popup_PropertyListHelp1", typeof(PopupController)),
				("Popup_PropertyListHelp2", typeof(PopupController)),
				("Popup_PropertyListHelp3", typeof(PopupController)),
			} },
			{ "RaidBossBattleScene", new (string, Type)[] {
				("GlobalLayout", typeof(GlobalLayoutController)),
				("Layout_RaidBossBattle", typeof(Layout_RaidBossBattle)),
				("Popup_StaminaRepair", typeof(Popup_StaminaRepair)),
			} },
			{ "MenuScene", new (string, Type)[] {
				("GlobalLayout", typeof(GlobalLayoutController)),
				("Layout_Menu", typeof(Layout_Menu)),
				("Layout_ReName", typeof(Layout_ReName)),
				("Layout_Story", typeof(Layout_Story)),
				("Layout_Setting", typeof(Layout_Setting)),
				("Layout_Help", typeof(Layout_Help)),
				("Layout_HelpCategory", typeof(Layout_HelpCategory)),
				("Layout_HelpDetail", typeof(Layout_HelpDetail)),
				("Layout_Support", typeof(Layout_Support)),
				("Layout_KiyakuDetail", typeof(Layout_KiyakuDetail)),
				("Layout_DebugRoom", typeof(Layout_DebugRoom)),
				("Popup_RenameDone", typeof(PopupController)),
			} },
		};

		/// <summary>
		/// Objects inside a layout that no lookup by path would make: lists the code walks by
		/// child count, and controllers that register themselves in Awake or answer a tap with no
		/// caller finding them. Paths are from the layout; the names of the self-registering ones
		/// are this table's (only a big plant's number suffix is read).
		/// </summary>
		private static readonly Dictionary<string, Action<Transform>> extras = new Dictionary<string, Action<Transform>>
		{
			{ "FarmScene", root => {
				Transform farm = root.Find("Layout_Farm");
				// FarmManager.Initialize keys the trees by child name and PositionActive_Tree
				// switches these eight.
				foreach (string tree in new[] { "1", "2", "6", "7", "9", "10", "11", "12" })
				{
					farm.Find("Scroll/Sizer/Ground/Tree/" + tree);
				}
				farm.Find("Scroll/Sizer/Ground/Park/ParkTree").gameObject.AddComponent<ParkTreeController>();
				// Layout_Farm shows or hides this object; a tap on it opens Layout_GotBonusList.
				farm.Find("Scroll/Sizer/BonusCatObject").gameObject.AddComponent<BonusCatObjectController>();
				// Plots 1 to 12 and 1 to 4, as Layout_BigPlantSeed plants them.
				for (int i = 1; i <= 12; i++)
				{
					farm.Find("Scroll/Sizer/MiddleSoil/MiddleSoil_" + i).gameObject.AddComponent<BigPlantController>();
				}
				for (int i = 1; i <= 4; i++)
				{
					farm.Find("Scroll/Sizer/SuperBigSoil/SuperBigSoil_" + i).gameObject.AddComponent<SuperBigPlantController>();
				}
				// BigMashroomManager counts the mushrooms of a bed by its children; each bed holds
				// 30 spots (0 to 29, as DebugHelper harvests them).
				foreach (string bed in new[] { "BigMashroom", "BigBambooShoot", "BigSerebuMashroom" })
				{
					for (int i = 1; i <= 30; i++)
					{
						farm.Find("Scroll/Sizer/" + bed + "/BigMashrooms/" + i).gameObject.AddComponent<BigMashroomController>();
					}
				}
			} },
			// The first visit's name popup is opened on its input step, whose field is typed into.
			{ "RaidBossScene", root => {
				root.Find("Popup_NameInput/Alpha/Contents/Input/Input").gameObject.AddComponent<UIInput>();
			} },
			// BattleManager calls the static StageNumberEffectController.EffectStart, which uses
			// what the component's Awake keeps.
			{ "BattleScene", root => {
				root.Find("Layout_Battle/UI/StageNumberEffect").gameObject.AddComponent<StageNumberEffectController>();
			} },
		};

		/// <summary>
		/// Builds a scene's objects; Engine.LoadScene calls it with the old scene gone, and runs
		/// Awake and OnEnable on what is active once it returns.
		/// </summary>
		public static void Build(string sceneName)
		{
			BuildL2();

			if (sceneName == "AssetBundleLoadScene")
			{
				Root("AssetBundleLoadSceneScript").AddComponent<AssetBundleLoadSceneScript>();
				return;
			}
			if (!layouts.ContainsKey(sceneName))
			{
				throw new ArgumentException("no such scene: " + sceneName);
			}

			// L2_Initializer destroys its own GameObject once its startup steps are done, so it has
			// an object of its own; L2_Main, which calls L2.Loop every frame, is on the L2 root.
			Root("Initializer").AddComponent<Initializer>();

			// The layouts start inactive: L2_LayoutRoot.Start activates them all so each one's
			// Start registers it, the initializer then initializes and hides them all and shows
			// the first layout (or the one ChangeScene asked for).
			GameObject layoutRoot = Root("LayoutRoot");
			layoutRoot.AddComponent<L2_LayoutRoot>();
			foreach ((string name, Type controller) in layouts[sceneName])
			{
				GameObject layout = Child(layoutRoot.transform, name);
				layout.AddComponent(controller);
				layout.SetActive(false);
				// GlobalLayoutController.OnActiveLayout hides all its children before it looks up
				// the server-error buttons, so the overlay is there to be hidden.
				if (controller == typeof(GlobalLayoutController)) Child(layout.transform, "ServerError");
			}
			if (extras.ContainsKey(sceneName))
			{
				extras[sceneName](layoutRoot.transform);
			}
		}

		/// <summary>
		/// The L2 root is made once and kept through scene loads (DontDestroyOnLoad): one L2_Main
		/// drives L2.Loop in every scene, and the loading overlay under it lives on across the load
		/// it starts. L2_LoadingLayoutController counts frames after Application.LoadLevel and then
		/// shows the new scene's step initialization, and each scene's initializer hides it at step
		/// 5 (BootScene, where it has not been shown, fades in instead), so it is not a scene's own
		/// object. It starts inactive: ChangeScene activates it after OnActive has set it up.
		/// L2.loadingLayoutController is the LS_LoadingLayout at L2/LS_LoadingLayout.
		/// </summary>
		private static void BuildL2()
		{
			foreach (GameObject root in Engine.Roots)
			{
				if (root.name == "L2")
				{
					return;
				}
			}
			GameObject l2 = Root("L2");
			l2.AddComponent<L2_Main>();
			GameObject loading = Child(l2.transform, "LS_LoadingLayout");
			loading.AddComponent<LS_LoadingLayout>();
			loading.SetActive(false);
			UnityEngine.Object.DontDestroyOnLoad(l2);
		}

		private static GameObject Root(string name)
		{
			return new GameObject(name) { blank = true };
		}

		private static GameObject Child(Transform parent, string name)
		{
			GameObject go = new GameObject(name) { blank = true };
			go.transform.SetParent(parent);
			return go;
		}
	}
}
