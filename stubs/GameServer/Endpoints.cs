// Stand-in for the game's server: its endpoints and the state they keep (users, paid-currency
// balances, presents, login bonus, the raid boss period with teams, stamina, damage and points,
// claps, notices). Every request is a flat JSON object of strings; every number in a reply is a
// string, as the game reads them. Days are counted in Japan time (UTC+9), as the game does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameServer
{
	public partial class Server
	{
		const int japanOffsetSecond = 32400;
		const int daySecond = 86400;
		const int raidPeriodDays = 7;
		const int staminaBase = 3;
		const int staminaBoosterMax = 2;
		const int staminaRepairCycle = 1800;
		const int staminaRepairPrice = 100;
		const int clapMax = 5;
		const int clapRepairCycle = 3600;
		const int rankingListCount = 100;

		class User
		{
			public string id;
			public string uuid;
			public string name = string.Empty;
			public string deviceId = string.Empty;
			public Dictionary<string, string> basicData = new Dictionary<string, string>();
			public long stones;
			public List<Present> presents = new List<Present>();
			public List<string> itemBonuses = new List<string>();
			public bool loginBonusEnabled;
			public int loginBonusDay;
			public int loginBonusYmd;
			public int staminaRepairTime;
			public int staminaBooster;
			public int clapRepairTime;
			public int raidBossId;
			public int team;
			public long point;
			public bool arrived;
			public int lastAttackTime;
			public int lastStage;
			public RaidResult result;

			public string LeaderGirlId
			{
				get { return basicData.ContainsKey("leader_girl_id") ? basicData["leader_girl_id"] : string.Empty; }
			}
		}

		class Present
		{
			public int id;
			public string distributedType;
			public int setTime;
			public Dictionary<string, string> prize;
		}

		class Boss
		{
			public int id;
			public int startTime;
			public int attackTimeLimit;
			public long[] damage = new long[2];
			public long[] point = new long[2];
			public long[] arrived = new long[2];

			public int WinTeam
			{
				get { return point[0] >= point[1] ? 0 : 1; }
			}
		}

		class Rank
		{
			public int rank;
			public string userId;
			public string name;
			public long point;
			public int team;
		}

		class RaidResult
		{
			public int team;
			public bool win;
			public int rank;
			public List<Dictionary<string, string>> winPrize;
			public List<Dictionary<string, string>> rankingPrize;
		}

		class Attack
		{
			public string userId;
			public int bossId;
		}

		class Clap
		{
			public string fromId;
			public string toId;
			public int time;
		}

		class Notice
		{
			public int id;
			public string category;
			public string title;
			public string body;
			public int time;
		}

		readonly Dictionary<string, User> users = new Dictionary<string, User>();
		readonly Dictionary<string, User> usersByUuid = new Dictionary<string, User>();
		readonly HashSet<string> creditedPurchaseTokens = new HashSet<string>();
		readonly Dictionary<int, Attack> attacks = new Dictionary<int, Attack>();
		readonly List<Clap> claps = new List<Clap>();
		readonly List<Notice> notices = new List<Notice>();
		readonly List<Dictionary<string, string>> analysisLog = new List<Dictionary<string, string>>();
		int lastUserId;
		int lastPresentId;
		int lastAttackId;
		Boss boss;
		Boss previousBoss;
		List<Rank> previousRanking = new List<Rank>();

		// Login bonus of each day, 1 to 10; after day 10 no more is given.
		static readonly Dictionary<string, string>[] loginBonus =
		{
			Prize("gold", "10000", "ログインボーナス 1日目"),
			Prize("girl", "CandySakura", "ログインボーナス 2日目"),
			Prize("medal", "10", "ログインボーナス 3日目"),
			Prize("gold", "30000", "ログインボーナス 4日目"),
			Prize("medal", "20", "ログインボーナス 5日目"),
			Prize("gold", "50000", "ログインボーナス 6日目"),
			Prize("medal", "30", "ログインボーナス 7日目"),
			Prize("gold", "100000", "ログインボーナス 8日目"),
			Prize("medal", "50", "ログインボーナス 9日目"),
			Prize("medal", "100", "ログインボーナス 10日目"),
		};

		// Raid boss: stages of sub-stages before the last boss.
		const int raidStageCount = 3;
		const int raidSubStageCount = 3;
		const int lastBossHpAt1Meter = 100000;
		const int lastBossMeterCount = 10;

		static readonly Dictionary<string, string>[] winPrize =
		{
			Prize("gold", "100000", "レイドボス 勝利報酬"),
			Prize("medal", "30", "レイドボス 勝利報酬"),
		};

		// Ranking prizes by tier: a rank gets the first tier at or above it (1, 2-10, 11-100, 101-1000).
		static readonly int[] rankingTiers = { 1, 10, 100, 1000 };
		static readonly Dictionary<int, Dictionary<string, string>[]> rankingPrize = new Dictionary<int, Dictionary<string, string>[]>
		{
			{ 1, new[] { Prize("girl", "TrainidolKyouka", "レイドボス ランキング報酬"), Prize("medal", "300", "レイドボス ランキング報酬") } },
			{ 10, new[] { Prize("gold", "500000", "レイドボス ランキング報酬"), Prize("medal", "200", "レイドボス ランキング報酬") } },
			{ 100, new[] { Prize("gold", "300000", "レイドボス ランキング報酬"), Prize("medal", "100", "レイドボス ランキング報酬") } },
			{ 1000, new[] { Prize("girl", "TrainidolSakura", "レイドボス ランキング報酬"), Prize("medal", "50", "レイドボス ランキング報酬") } },
		};

		public Server()
		{
			notices.Add(new Notice
			{
				id = 1,
				category = "info",
				title = "お知らせ",
				body = "いつも遊んでいただきありがとうございます。",
				time = (int)Clock(),
			});
		}

		string Handle(string path, Dictionary<string, string> request)
		{
			switch (path)
			{
				case "base_api/server_status.php": return ServerStatus();
				case "base_api/server_time.php": return Now.ToString(CultureInfo.InvariantCulture);
				case "base_api/user_login.php": return UserLogin(request);
				case "base_api/gentleman_stone.php": return GentlemanStone(request);
				case "base_api/gentleman_stone_use.php": return GentlemanStoneUse(request);
				case "app_api/user/basic_data.php": return BasicData(request);
				case "app_api/prize/prize_list.php": return PrizeList(request);
				case "app_api/prize/prize_receive.php": return PrizeReceive(request);
				case "app_api/prize/login_bonus_enable.php": return LoginBonusEnable(request);
				case "app_api/itemBonus/item_bonus_receive.php": return ItemBonusReceive(request);
				case "app_api/raidboss/current_boss_id.php": return CurrentBossId();
				case "app_api/raidboss/raid_boss_data.php": return RaidBossData(request);
				case "app_api/raidboss/stamina_use.php": return StaminaUse(request);
				case "app_api/raidboss/stamina_repair.php": return StaminaRepair(request);
				case "app_api/raidboss/stamina_booster_get.php": return StaminaBoosterGet(request);
				case "app_api/raidboss/attack_result.php": return AttackResult(request);
				case "app_api/raidboss/ranking_list.php": return RankingList(request);
				case "app_api/raidboss/team_member_list.php": return TeamMemberList(request);
				case "app_api/raidboss/send_clap.php": return SendClap(request);
				case "app_api/raidboss/recieve_clap_list.php": return ClapList(request, true);
				case "app_api/raidboss/send_clap_list.php": return ClapList(request, false);
				case "app_api/analysis/active_user.php":
				case "app_api/analysis/battle_log.php":
					request["api"] = path;
					request["time"] = S(Now);
					analysisLog.Add(request);
					return "1";
				case "app_api/notice/notice_list.php": return NoticeList(request);
				case "app_api/notice/notice_detail.php": return NoticeDetail(request);
			}
			return null;
		}

		//////////////////// base_api ////////////////////

		string ServerStatus()
		{
			return Json(new Dictionary<string, string>
			{
				{ "maintenanceFlag", Maintenance ? "1" : "0" },
				{ "maintenanceBody", Maintenance ? MaintenanceBody : string.Empty },
				// The lowest app version that must update; every version of this build is above it.
				{ "needUpdateVersionAndroid", "0" },
			});
		}

		string UserLogin(Dictionary<string, string> request)
		{
			string uuid = Field(request, "uuid");
			if (uuid == string.Empty)
			{
				throw new BadRequest("uuid is empty");
			}
			User user;
			if (!usersByUuid.TryGetValue(uuid, out user))
			{
				lastUserId++;
				user = new User { id = S(lastUserId), uuid = uuid, name = Field(request, "name") };
				users[user.id] = user;
				usersByUuid[uuid] = user;
			}
			else if (Field(request, "rename_flag") == "1")
			{
				user.name = Field(request, "name");
			}
			user.deviceId = Field(request, "deviceId");
			return Json(new Dictionary<string, string> { { "id", user.id }, { "name", user.name } });
		}

		string GentlemanStone(Dictionary<string, string> request)
		{
			User user = UserOf(request, "user_id");
			switch (Field(request, "mode"))
			{
				case "currentStoneCount":
					return S(user.stones);
				case "upStone":
					// A purchase that the store confirms as paid: its stones are credited once per purchase token.
					string token = Field(request, "purchase_token");
					string productId = Field(request, "product_id");
					int count = ProductStoneCount(productId);
					if (token == string.Empty || count <= 0 || IsPaidPurchase == null || !IsPaidPurchase(productId, token))
					{
						throw new BadRequest("no purchase");
					}
					if (creditedPurchaseTokens.Add(token))
					{
						user.stones += count;
					}
					return S(user.stones);
			}
			throw new BadRequest("unknown mode");
		}

		/// <summary>The stones of a product id "stone_N": N; 0 for any other id.</summary>
		static int ProductStoneCount(string productId)
		{
			int count;
			if (!productId.StartsWith("stone_", StringComparison.Ordinal) || !int.TryParse(productId.Substring("stone_".Length), NumberStyles.None, CultureInfo.InvariantCulture, out count))
			{
				return 0;
			}
			return count;
		}

		string GentlemanStoneUse(Dictionary<string, string> request)
		{
			User user;
			int count;
			if (!usersByUuid.TryGetValue(Field(request, "uuid"), out user) || !int.TryParse(Field(request, "count"), out count) || count <= 0 || user.stones < count)
			{
				return "0";
			}
			user.stones -= count;
			return "1";
		}

		//////////////////// app_api/user ////////////////////

		string BasicData(Dictionary<string, string> request)
		{
			User user = UserOf(request, "user_id");
			foreach (KeyValuePair<string, string> pair in request)
			{
				if (pair.Key != "user_id")
				{
					user.basicData[pair.Key] = pair.Value;
				}
			}
			Boss current = CurrentBoss();
			Join(user, current);

			int loginBonusGet = 0;
			int today = Ymd(Now);
			if (user.loginBonusEnabled && user.loginBonusYmd != today && user.loginBonusDay < loginBonus.Length)
			{
				user.loginBonusDay++;
				user.loginBonusYmd = today;
				AddPresent(user, "loginBonus", loginBonus[user.loginBonusDay - 1]);
				loginBonusGet = user.loginBonusDay;
			}

			Dictionary<string, object> reply = new Dictionary<string, object>
			{
				{ "userName", user.name },
				{ "raidBossStaminaRepairTime", S(user.staminaRepairTime) },
				{ "raidBossStaminaMax", S(StaminaMax(user)) },
				{ "raidBossStaminaRepairCycle", S(staminaRepairCycle) },
				{ "raid_boss_stamina_booster", S(user.staminaBooster) },
				{ "raidBossTeamId", S(user.team) },
				{ "isBossChange", user.result != null ? "1" : "0" },
			};
			if (user.result != null)
			{
				reply["beforSelfTeamId"] = S(user.result.team);
				reply["isTeamWin"] = user.result.win ? "1" : "0";
				reply["getRankingPrizeRank"] = S(user.result.rank);
				reply["getWinPrize"] = user.result.winPrize;
				reply["getRankingPrize"] = user.result.rankingPrize;
				user.result = null;
			}
			reply["loginBonusGet"] = S(loginBonusGet);
			reply["getItemBonus"] = string.Join(",", user.itemBonuses);
			reply["presentCount"] = S(user.presents.Count);
			reply["lastNoticeId"] = S(notices.Count == 0 ? 0 : notices.Max(n => n.id));
			return Json(reply);
		}

		//////////////////// app_api/prize, itemBonus ////////////////////

		string PrizeList(Dictionary<string, string> request)
		{
			User user = UserOf(request, "user_id");
			if (user.presents.Count == 0)
			{
				return "null";
			}
			List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
			foreach (Present present in user.presents)
			{
				list.Add(new Dictionary<string, string>
				{
					{ "id", S(present.id) },
					{ "distributed_type", present.distributedType },
					{ "set_time", S(present.setTime) },
					{ "prize_json", Json(present.prize) },
				});
			}
			return Json(list);
		}

		string PrizeReceive(Dictionary<string, string> request)
		{
			User user = UserOf(request, "user_id");
			string id = Field(request, "prize_id");
			int removed = user.presents.RemoveAll(p => S(p.id) == id && p.distributedType == Field(request, "distributed_type"));
			return removed > 0 ? "1" : "0";
		}

		string LoginBonusEnable(Dictionary<string, string> request)
		{
			User user = UserOf(request, "user_id");
			if (!user.loginBonusEnabled)
			{
				// The first day is given at once; the game shows its popup itself.
				user.loginBonusEnabled = true;
				user.loginBonusDay = 1;
				user.loginBonusYmd = Ymd(Now);
				AddPresent(user, "loginBonus", loginBonus[0]);
			}
			return "1";
		}

		string ItemBonusReceive(Dictionary<string, string> request)
		{
			User user = UserOf(request, "user_id");
			string itemId = Field(request, "item_id");
			if (itemId == string.Empty || Field(request, "prize_type") == string.Empty)
			{
				throw new BadRequest("no item bonus");
			}
			if (!user.itemBonuses.Contains(itemId))
			{
				user.itemBonuses.Add(itemId);
				// value2 carries the bonus id, which the game marks as got when the present is received.
				Dictionary<string, string> prize = Prize(Field(request, "prize_type"), Field(request, "prize_value"), Field(request, "item_name") + "の販売ボーナス");
				prize["value2"] = itemId;
				AddPresent(user, "itemBonus", prize);
			}
			return "1";
		}

		//////////////////// app_api/raidboss ////////////////////

		string CurrentBossId()
		{
			return Json(new Dictionary<string, string> { { "bossId", S(CurrentBoss().id) } });
		}

		string RaidBossData(Dictionary<string, string> request)
		{
			User user = UserOf(request, "user_id");
			Boss current = CurrentBoss();
			Join(user, current);

			Dictionary<string, object> stageSetting = new Dictionary<string, object>();
			Dictionary<string, object> subStageSetting = new Dictionary<string, object>();
			for (int stage = 1; stage <= raidStageCount; stage++)
			{
				stageSetting[S(stage)] = new Dictionary<string, string>
				{
					{ "name", "ステージ" + stage },
					{ "background", "RaidBossStageBackground_" + stage },
					{ "bgm", "BGM_RaidBossStage" },
				};
				Dictionary<string, object> subStages = new Dictionary<string, object>();
				for (int subStage = 1; subStage <= raidSubStageCount; subStage++)
				{
					int number = (stage - 1) * raidSubStageCount + subStage;
					Dictionary<string, string> data = new Dictionary<string, string>
					{
						{ "enemy_hp", S(1000 * number) },
						{ "enemy_image", "RaidBossEnemy_" + stage },
						{ "get_item_count", "3" },
						{ "get_point", S(10 * number) },
					};
					AddPrizeSlots(data, "get", Prize("medal", S(number)), Prize("gold", S(500 * number)));
					subStages[S(subStage)] = data;
				}
				subStageSetting[S(stage)] = subStages;
			}

			Dictionary<string, object> bossSetting = new Dictionary<string, object>
			{
				{ "last_boss_hp_at_1meter", S(lastBossHpAt1Meter) },
				{ "last_boss_hp_meter_count", S(lastBossMeterCount) },
				{ "last_boss_image", "RaidBoss_" + current.id },
				{ "last_boss_background", "RaidBossBackground" },
				{ "last_boss_bgm", "BGM_RaidBoss" },
				{ "last_boss_get_point_at_dead", "1000" },
				{ "last_boss_get_point_at_1meter", "100" },
				{ "bonus_boss_hp_at_1meter", S(lastBossHpAt1Meter) },
				{ "bonus_boss_image", "RaidBonusBoss" },
				{ "bonus_boss_background", "RaidBonusBossBackground" },
				{ "bonus_boss_bgm", "BGM_RaidBoss" },
				{ "bonus_boss_get_point_at_1meter", "50" },
			};
			Dictionary<string, string> lastBossPrize = new Dictionary<string, string>();
			AddPrizeSlots(lastBossPrize, "last_boss_at_1meter_get", Prize("medal", "5"), Prize("gold", "5000"));
			Dictionary<string, string> bonusBossPrize = new Dictionary<string, string>();
			AddPrizeSlots(bonusBossPrize, "bonus_boss_at_1meter_get", Prize("medal", "3"), Prize("gold", "3000"));
			foreach (KeyValuePair<string, string> pair in lastBossPrize.Concat(bonusBossPrize))
			{
				bossSetting[pair.Key] = pair.Value;
			}
			bossSetting["stage_setting"] = stageSetting;
			bossSetting["sub_stage_setting"] = subStageSetting;

			Dictionary<string, object> ranking = new Dictionary<string, object>();
			foreach (int tier in rankingTiers)
			{
				ranking[S(tier)] = rankingPrize[tier].Select(PrizeOnly).ToList();
			}

			return Json(new Dictionary<string, object>
			{
				{ "raidBossId", S(current.id) },
				{ "attackTimeLimit", S(current.attackTimeLimit) },
				{ "damageBoss0", S(current.damage[0]) },
				{ "damageBoss1", S(current.damage[1]) },
				{ "pointBoss0", S(current.point[0]) },
				{ "pointBoss1", S(current.point[1]) },
				{ "clearPlayerCount0", S(current.arrived[0]) },
				{ "clearPlayerCount1", S(current.arrived[1]) },
				{ "raid_boss_stamina_repair_time_cycle", S(staminaRepairCycle) },
				{ "dornetroCountMaxCount", S(clapMax) },
				{ "dornetroCountRepairCycleSecond", S(clapRepairCycle) },
				{ "userData", new Dictionary<string, string>
					{
						{ "raid_boss_stamina_repair_time", S(user.staminaRepairTime) },
						{ "raid_boss_stamina_booster", S(user.staminaBooster) },
						{ "raid_boss_stamina_max", S(StaminaMax(user)) },
						{ "raid_boss_ranking_point", S(user.point) },
						{ "raid_boss_team_id", S(user.team) },
						{ "raid_boss_clap_count_repair_time", S(user.clapRepairTime) },
					}
				},
				{ "raidBossSetting", bossSetting },
				{ "win_prize", winPrize.Select(PrizeOnly).ToList() },
				{ "ranking_prize", ranking },
			});
		}

		/// <summary>Spends one stamina and answers a new attack id; an empty answer when none is left.</summary>
		string StaminaUse(Dictionary<string, string> request)
		{
			User user = UserOf(request, "user_id");
			Boss current = CurrentBoss();
			Join(user, current);
			int now = Now;
			int stamina = Remaining(user.staminaRepairTime, StaminaMax(user), staminaRepairCycle, now);
			if (stamina <= 0)
			{
				return string.Empty;
			}
			user.staminaRepairTime = (stamina == StaminaMax(user) ? now : user.staminaRepairTime) + staminaRepairCycle;
			lastAttackId++;
			attacks[lastAttackId] = new Attack { userId = user.id, bossId = current.id };
			return S(lastAttackId);
		}

		string StaminaRepair(Dictionary<string, string> request)
		{
			User user = UserOf(request, "user_id");
			if (user.stones < staminaRepairPrice)
			{
				return "0";
			}
			user.stones -= staminaRepairPrice;
			user.staminaRepairTime = 0;
			return "1";
		}

		/// <summary>Raises the stamina maximum by one, up to two boosters; the game has spent the stones before.</summary>
		string StaminaBoosterGet(Dictionary<string, string> request)
		{
			User user = UserOf(request, "user_id");
			if (user.staminaBooster >= staminaBoosterMax)
			{
				return "0";
			}
			user.staminaBooster++;
			return "1";
		}

		string AttackResult(Dictionary<string, string> request)
		{
			User user = UserOf(request, "user_id");
			Boss current = CurrentBoss();
			int attackId;
			Attack attack;
			if (!int.TryParse(Field(request, "attack_id"), out attackId) || !attacks.TryGetValue(attackId, out attack) || attack.userId != user.id)
			{
				return "0";
			}
			attacks.Remove(attackId);
			if (attack.bossId != current.id)
			{
				return "0";
			}
			long damage = Number(request, "damage");
			long point = Number(request, "get_point");
			int stage = (int)Number(request, "last_play_stageNumber");
			user.point += point;
			user.lastAttackTime = Now;
			user.lastStage = stage;
			current.point[user.team] += point;
			// Stage 0 is the last boss; a stage past the last one means every stage is cleared.
			if (stage == 0 || stage > raidStageCount)
			{
				if (stage == 0)
				{
					current.damage[user.team] += damage;
				}
				if (!user.arrived)
				{
					user.arrived = true;
					current.arrived[user.team]++;
				}
			}
			return "1";
		}

		string RankingList(Dictionary<string, string> request)
		{
			User user = UserOf(request, "user_id");
			Boss current = CurrentBoss();
			bool previous = Field(request, "rankingIndex") == "-1";
			Boss target = previous ? previousBoss : current;
			List<Rank> ranks = previous ? previousRanking : Ranking(current);

			Rank self = ranks.FirstOrDefault(r => r.userId == user.id);
			Rank above = self != null && self.rank > 1 ? ranks[self.rank - 2] : null;
			Dictionary<string, object> list = new Dictionary<string, object>();
			foreach (Rank rank in ranks.Take(rankingListCount))
			{
				list[S(rank.rank)] = new Dictionary<string, string>
				{
					{ "rank", S(rank.rank) },
					{ "user_id", rank.userId },
					{ "name", rank.name },
					{ "point", S(rank.point) },
					{ "team", S(rank.team) },
				};
			}
			return Json(new Dictionary<string, object>
			{
				{ "selfRank", new Dictionary<string, string>
					{
						{ "rank", S(self != null ? self.rank : 0) },
						{ "point", S(self != null ? self.point : (!previous && user.raidBossId == current.id ? user.point : 0)) },
						{ "nextGap", S(above != null ? above.point - self.point : 0) },
					}
				},
				// The game reads startDate as the boss id of the period.
				{ "rankingDetail", new Dictionary<string, string>
					{
						{ "startDate", S(target != null ? target.id : 0) },
						{ "startTime", S(target != null ? target.startTime : 0) },
						{ "attackTimeLimit", S(target != null ? target.attackTimeLimit : 0) },
						{ "endTime", S(target != null ? target.attackTimeLimit : 0) },
						{ "winTeam", S(target != null ? target.WinTeam : 0) },
					}
				},
				{ "ranking", list },
			});
		}

		string TeamMemberList(Dictionary<string, string> request)
		{
			User user = UserOf(request, "user_id");
			Boss current = CurrentBoss();
			Join(user, current);
			List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
			foreach (User member in users.Values.Where(u => u.raidBossId == current.id && u.team == user.team))
			{
				list.Add(new Dictionary<string, string>
				{
					{ "user_id", member.id },
					{ "name", member.name },
					{ "leader_girl_id", member.LeaderGirlId },
					{ "raid_boss_last_attack_time", S(member.lastAttackTime) },
					{ "raid_boss_playing_stage_number", S(member.lastStage) },
				});
			}
			return Json(new Dictionary<string, object> { { "count", S(list.Count) }, { "list", list } });
		}

		string SendClap(Dictionary<string, string> request)
		{
			User from = UserOf(request, "from_id");
			User to = UserOf(request, "to_id");
			int now = Now;
			int remaining = Remaining(from.clapRepairTime, clapMax, clapRepairCycle, now);
			if (remaining <= 0)
			{
				return "0";
			}
			from.clapRepairTime = (remaining == clapMax ? now : from.clapRepairTime) + clapRepairCycle;
			claps.Add(new Clap { fromId = from.id, toId = to.id, time = now });
			return "1";
		}

		string ClapList(Dictionary<string, string> request, bool received)
		{
			User user = UserOf(request, "user_id");
			List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
			foreach (Clap clap in claps.Where(c => (received ? c.toId : c.fromId) == user.id))
			{
				User other = users[received ? clap.fromId : clap.toId];
				list.Add(new Dictionary<string, string>
				{
					{ received ? "from_user_id" : "to_user_id", other.id },
					{ "name", other.name },
					{ "leader_girl_id", other.LeaderGirlId },
					{ "send_time", S(clap.time) },
				});
			}
			return Json(list);
		}

		//////////////////// app_api/notice ////////////////////

		string NoticeList(Dictionary<string, string> request)
		{
			int count;
			if (!int.TryParse(Field(request, "list_count"), out count))
			{
				count = notices.Count;
			}
			Dictionary<string, object> list = new Dictionary<string, object>();
			foreach (Notice notice in notices.OrderByDescending(n => n.id).Take(count))
			{
				list[S(notice.id)] = new Dictionary<string, string>
				{
					{ "id", S(notice.id) },
					{ "category", notice.category },
					{ "title", notice.title },
					{ "time", S(notice.time) },
				};
			}
			return Json(list);
		}

		string NoticeDetail(Dictionary<string, string> request)
		{
			Notice notice = notices.FirstOrDefault(n => S(n.id) == Field(request, "noticeId"));
			if (notice == null)
			{
				throw new BadRequest("no such notice");
			}
			return Json(new Dictionary<string, string>
			{
				{ "id", S(notice.id) },
				{ "category", notice.category },
				{ "title", notice.title },
				{ "body", notice.body },
				{ "time", S(notice.time) },
			});
		}

		//////////////////// raid period ////////////////////

		/// <summary>
		/// The boss of the period now. A period ends at 23:59:59 (Japan time) of its seventh day;
		/// when it has ended, its results are given and the next boss starts.
		/// </summary>
		Boss CurrentBoss()
		{
			int now = Now;
			if (boss == null)
			{
				int dayStart = (now + japanOffsetSecond) / daySecond * daySecond - japanOffsetSecond;
				boss = new Boss { id = 1, startTime = now, attackTimeLimit = dayStart + raidPeriodDays * daySecond - 1 };
			}
			while (now > boss.attackTimeLimit)
			{
				EndPeriod();
			}
			return boss;
		}

		/// <summary>
		/// Every user who scored in the period gets the result at the next basic data: the team's win
		/// prize when the team with more points is theirs, the prize of their ranking tier; both go
		/// to the present box.
		/// </summary>
		void EndPeriod()
		{
			List<Rank> ranks = Ranking(boss);
			int winTeam = boss.WinTeam;
			foreach (Rank rank in ranks)
			{
				User user = users[rank.userId];
				RaidResult result = new RaidResult
				{
					team = rank.team,
					win = rank.team == winTeam,
					rank = rank.rank,
					winPrize = new List<Dictionary<string, string>>(),
					rankingPrize = new List<Dictionary<string, string>>(),
				};
				if (result.win)
				{
					foreach (Dictionary<string, string> prize in winPrize)
					{
						result.winPrize.Add(PrizeOnly(prize));
						AddPresent(user, "raidWin", prize);
					}
				}
				int tier = rankingTiers.FirstOrDefault(t => rank.rank <= t);
				if (tier != 0)
				{
					foreach (Dictionary<string, string> prize in rankingPrize[tier])
					{
						result.rankingPrize.Add(PrizeOnly(prize));
						AddPresent(user, "raidRanking", prize);
					}
				}
				user.result = result;
			}
			previousBoss = boss;
			previousRanking = ranks;
			boss = new Boss { id = boss.id + 1, startTime = boss.attackTimeLimit + 1, attackTimeLimit = boss.attackTimeLimit + raidPeriodDays * daySecond };
		}

		/// <summary>The users who scored in the period, most points first.</summary>
		List<Rank> Ranking(Boss target)
		{
			List<Rank> ranks = new List<Rank>();
			foreach (User user in users.Values.Where(u => u.raidBossId == target.id && u.point > 0).OrderByDescending(u => u.point).ThenBy(u => int.Parse(u.id)))
			{
				ranks.Add(new Rank { rank = ranks.Count + 1, userId = user.id, name = user.name, point = user.point, team = user.team });
			}
			return ranks;
		}

		/// <summary>Puts the user in the period's boss, in the team with fewer members.</summary>
		void Join(User user, Boss target)
		{
			if (user.raidBossId == target.id)
			{
				return;
			}
			int team0 = users.Values.Count(u => u.raidBossId == target.id && u.team == 0);
			int team1 = users.Values.Count(u => u.raidBossId == target.id && u.team == 1);
			user.raidBossId = target.id;
			user.team = team0 <= team1 ? 0 : 1;
			user.point = 0;
			user.arrived = false;
			user.lastStage = 0;
		}

		//////////////////// helpers ////////////////////

		int Now
		{
			get { return (int)Clock(); }
		}

		static int StaminaMax(User user)
		{
			return staminaBase + user.staminaBooster;
		}

		/// <summary>What is left of a count that refills one per cycle until repairTime (0: full).</summary>
		static int Remaining(int repairTime, int max, int cycle, int now)
		{
			if (repairTime == 0 || repairTime <= now)
			{
				return max;
			}
			return max - (repairTime - now) / cycle - 1;
		}

		/// <summary>Today in Japan as yyyymmdd.</summary>
		static int Ymd(long unixTime)
		{
			DateTime day = DateTimeOffset.FromUnixTimeSeconds(unixTime + japanOffsetSecond).UtcDateTime;
			return day.Year * 10000 + day.Month * 100 + day.Day;
		}

		void AddPresent(User user, string distributedType, Dictionary<string, string> prize)
		{
			lastPresentId++;
			user.presents.Add(new Present { id = lastPresentId, distributedType = distributedType, setTime = Now, prize = new Dictionary<string, string>(prize) });
		}

		static Dictionary<string, string> Prize(string type, string value, string text = null)
		{
			Dictionary<string, string> prize = new Dictionary<string, string> { { "type", type }, { "value", value } };
			if (text != null)
			{
				prize["text"] = text;
			}
			return prize;
		}

		/// <summary>A prize without its present text: type, value (and value2).</summary>
		static Dictionary<string, string> PrizeOnly(Dictionary<string, string> prize)
		{
			return prize.Where(p => p.Key != "text").ToDictionary(p => p.Key, p => p.Value);
		}

		/// <summary>Slots prefix1_type/_value .. prefix5_type/_value; unused slots are empty.</summary>
		static void AddPrizeSlots(Dictionary<string, string> data, string prefix, params Dictionary<string, string>[] prizes)
		{
			for (int i = 1; i <= 5; i++)
			{
				data[prefix + i + "_type"] = i <= prizes.Length ? prizes[i - 1]["type"] : string.Empty;
				data[prefix + i + "_value"] = i <= prizes.Length ? prizes[i - 1]["value"] : string.Empty;
			}
		}

		User UserOf(Dictionary<string, string> request, string key)
		{
			User user;
			if (!users.TryGetValue(Field(request, key), out user))
			{
				throw new BadRequest("unknown user");
			}
			return user;
		}

		static string Field(Dictionary<string, string> request, string key)
		{
			string value;
			return request.TryGetValue(key, out value) && value != null ? value : string.Empty;
		}

		static long Number(Dictionary<string, string> request, string key)
		{
			long value;
			return long.TryParse(Field(request, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		static string S(long value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}
	}
}
