/*
 * Builds an in-memory help catalogue as three static lookup tables, filled once by the static
 * constructor. A caller can walk it from the top down. A number from bigCategory picks a heading,
 * and the same number in subCategory gives an inner table of numbered topic titles. Each title
 * string is the key into helpDetail, which holds the text body and a button string for that topic.
 * The tables are linked only by matching keys, so the numbers in the first two tables and the
 * title strings in the last two must be kept in step by hand.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// All members are static, and there are no instance fields, so creating an instance gives nothing
/// useful. The three tables are public and writable. Code anywhere can replace a table, or add and
/// remove entries after start-up, and every later reader sees that change.
/// </summary>
public class HelpSetting
{
    /// <summary>
    /// Value type of helpDetail, holding one topic's display text and its button string. The
    /// attribute lets serializers that check SerializableAttribute handle it, and the two public
    /// fields are its whole state. Entries are built with object initializers inside the static
    /// constructor. Because this is a class, a reader holding an entry shares that object with the
    /// table, so changing a field changes what every later lookup returns.
    /// </summary>
    [System.Serializable]
    public class HelpSettingBase
    {
        /// <summary>
        /// Topic text as one string, assembled from literals joined with +. Line breaks come only
        /// from embedded \n characters, so where a literal ends without one, the next literal
        /// continues on the same line. Blank lines between sections come from a lone "\n" literal
        /// between two text lines.
        /// </summary>
        public string body;
        /// <summary>
        /// Button string for the topic. Most entries set it to string.Empty, and a few carry a word
        /// such as CharaShop, ExCharaShop or RankingPrize. The ゴールド entry holds "\n", which is not
        /// empty, so a test against string.Empty or string.IsNullOrEmpty groups that topic with the
        /// ones carrying a named value. The shown code only stores this field and never reads it.
        /// </summary>
        public string button;
    }

    /// <summary>
    /// Top-level headings keyed 1 to 11. The key is the link into subCategory: bigCategory[4] is
    /// 商品を売る, and subCategory[4] lists that heading's topics. Dictionary does not promise
    /// enumeration order, so a list that must appear as 1, 2, 3 should sort by key rather than rely
    /// on foreach order. An absent key makes the indexer throw KeyNotFoundException, while
    /// TryGetValue returns false instead.
    /// </summary>
    public static Dictionary<int, string> bigCategory;
    public static Dictionary<int, Dictionary<int, string>> subCategory;
    public static Dictionary<string, HelpSettingBase> helpDetail;

    /// <summary>
    /// Runs once, before the first access to any static member of HelpSetting, and the runtime
    /// guarantees that single run even with several threads. Each table is filled by a collection
    /// initializer, which calls Add for every entry, and a repeated key makes Add throw
    /// ArgumentException. An exception escaping a static constructor surfaces as
    /// TypeInitializationException on that access and every later one for the rest of the process.
    /// A single duplicated key therefore disables all help lookups, not just one.
    /// </summary>
    static HelpSetting(){
        // Headings are numbered 1 to 11 with no gaps, matching the outer keys of subCategory one
        // for one. Adding a heading means adding the same number in both tables; a number present
        // here but absent there makes subCategory[n] throw for that heading. The heading 商品を売る is
        // also a topic title under heading 4. This is harmless, because the two tables hold
        // separate key spaces.
        bigCategory = new Dictionary<int, string>(){ {1,"成金電鉄"},{2,"ステータス"},{3,"牧場"},{4,"商品を売る"},{5,"汽車/駅"},{6,"物件"},{7,"バトル"},{8,"キャラ"},{9,"東西戦"},
            {10,"ショップ"},{11,"その他"}
        };

        subCategory = new Dictionary<int, Dictionary<int, string>>()
        {
            { 1, new Dictionary<int, string>() { {1,"成金電鉄とは？"},{2,"遊び方"}}},

            { 2, new Dictionary<int, string>() { {1,"ゴールド"},{2,"にゃんこメダル"},{3,"牧場レベル"},{4,"ダイヤ"},{5,"行動力"}}},

            { 3, new Dictionary<int, string>() { {1,"牧場レベルアップ"},{2,"まんぷく食堂"},{3,"施設"},{4,"通行ねこ"},{5,"コンボボーナス"},{6,"落ちてる札束"}}},

            { 4, new Dictionary<int, string>() { {1,"商品を売る"},{2,"売る場所を増やす"},{3,"販売数ボーナス"}}},

            { 5, new Dictionary<int, string>() { {1,"鉄道を購入"},{2,"汽車について"},{3,"汽車のバージョンアップ"},{4,"駅のバージョンアップ"}}},

            { 6, new Dictionary<int, string>() { {1,"物件とは"},{2,"買占めボーナス"}}},

            { 7, new Dictionary<int, string>() { {1,"バトルについて"},{2,"ロングタップメーター"},{3,"獲得アイテム"},{4,"ステージクリアボーナス"}}},

            { 8, new Dictionary<int, string>() { {1,"通常キャラとは？"},{2,"EXキャラとは？"},{3,"キャラ強化　（限界突破）"},{4,"キャラを増やす"},{5,"キャラ編成"},{6,"リーダー"},{7,"キャラのステータス"}}},

            { 9, new Dictionary<int, string>() { {1,"東西戦とは？"},{2,"軍の振り分け"},{3,"東西戦バトル"},{4,"行動力　"},{5,"東西戦バトル獲得アイテム"},{6,"ランキング"},{7,"ランキング報酬"}}},

            { 10, new Dictionary<int, string>() { {1,"ダイヤの購入"}}},

            { 11, new Dictionary<int, string>() { {1,"お問い合わせ"}}}

        };

        // Entries are grouped under //1 to //11 comments that mirror the heading numbers, but the
        // grouping has no effect; only the title string ties an entry to a topic. Each value is a
        // new HelpSettingBase with both fields set, so neither field is null for the entries
        // written here. Example: heading 9, topic 7 gives subCategory[9][7] = ランキング報酬, whose entry
        // here has the ranking reward body and the button value RankingPrize. Repeating a title
        // key in this initializer throws during type initialisation, as with the other two tables.
        helpDetail = new Dictionary<string, HelpSettingBase>()
        {
            //1
            {"成金電鉄とは？",new HelpSettingBase{body = "日本のどこかにひっそりとある、白ねこたちが住むのどかな牧場。\n"
                                    + "外の世界に憧れ、鉄道会社を買収しちゃいます！\n"
                                    + "しっかり者のねこたちが商品を売って商売をしたり、買収した全国の物件から収益が運ばれてくる豊かな牧場ゲームです。",
                                    button = string.Empty
                }
            },

            {"遊び方",new HelpSettingBase{body = "■ゲームの流れ\n"
                                                + "\n"
                                                + "1.　『バトル』\n"
                                                + "モンスターを倒し食材を集めます\n"
                                                + "\n"
                                                + "2.　『食材を売る』\n"
                                                + "牧場のまんぷく食堂で食材を売り、売上ゴールドを回収しましょう\n"
                                                + "\n"
                                                + "3.　『施設を増やす』\n"
                                                + "貯まったゴールドで、『施設』を増やして牧場を大きくしていきます\n"
                                                + "\n"
                                                + "4.『キャラを強化』\n"
                                                + "キャラを増やしたり強化して、どんどんモンスターを倒してステージを進もう！\n"
                                                + "\n"
                                                + "5.『鉄道を購入』\n"
                                                + "駅を建てよう！汽車が収益を運んでくるようになります。\n"
                                                + "\n"
                                                + "6.　『物件を買収』\n"
                                                + "東西戦でにゃんこメダルをGETしたら、物件を買収しましょう！\n"
                                                + "汽車が買収した物件の収益を運んできてくれます！",
                                                button = string.Empty
                }
            },

            //2
            {"ゴールド",new HelpSettingBase{body = "ゴールドは「牧場」で貯めることができます。\n"
                                                + "\n"
                                                + "《ゴールドの貯め方》\n"
                                                + "・施設の売上ゴールドを回収する\n"
                                                + "・通行ねこをタップする\n"
                                                + "・汽車が運んでくる収益ゴールドを回収する\n"
                                                + "\n"
                                                + "《ゴールドでできること》\n"
                                                + "・キャラを購入\n"
                                                + "・キャラを強化\n"
                                                + "・牧場の施設を購入\n"
                                                + "・汽車や駅の購入/バージョンアップ",
                                                button = "\n"
                }
            },

            {"にゃんこメダル",new HelpSettingBase{body = "にゃんこメダルは「東西戦バトル」で獲得できます。\n"
                                                        + "敵に攻撃を与えたり、撃破すると敵がドロップします。\n"
                                                        + "また軍の勝利報酬やランキング報酬でも貰うことができます。\n"
                                                        + "\n"
                                                        + "《にゃんこメダルでできること》\n"
                                                        + "・『物件』と交換",
                                                        button = string.Empty
                }
            },

            {"牧場レベル",new HelpSettingBase{body = "牧場レベルを上げると、購入できる施設が増えていきます。\n"
                                                    + "店にコインと一緒に散らばる「タンバリン」を回収することで経験値が貯まり、レベルアップします。",
                                                    button = string.Empty
                }
            },

            {"ダイヤ",new HelpSettingBase{body = "ダイヤは「ショップ」で課金購入することができます。\n"
                                                + "ダイヤを使うと各ショップでEXキャラや行動力などを購入することができます。",
                                                button = string.Empty
                }
            },

            {"行動力",new HelpSettingBase{body = "東西戦バトルに挑む際、行動力が１つ消費します。消費した行動力は5分に1回復します。\n"
                                                + "また、ダイヤを使って行動力を回復させることができます。\n"
                                                + "※東西戦ショップで、MAX5つまで増やすことができます。",
                                                button = string.Empty
                }
            },

            //3
            {"牧場レベルアップ",new HelpSettingBase{body = "まんぷく食堂で商品を売ると、売上コインと一緒に「タンバリン」が回収できます。\n"
                                                            + "タンバリンを回収することで経験値が貯まり、経験値メーターがMAXになると牧場レベルがアップします。",
                                                            button = string.Empty
                }
            },

            {"まんぷく食堂",new HelpSettingBase{body = "この村のメインのお店です。\n"
                                                    + "ここでバトルで手に入れた商品を売ることができます。"
                                                    + "店の周りに散らばったゴールドをタップして売上を回収してください。",
                                                    button = string.Empty
                }
            },

            {"施設",new HelpSettingBase{body = "施設は「牧場ショップ」で購入することができます。\n"
                                            + "ゴールドを貯めてどんどん施設を増やしていきましょう。"
                                            + "牧場レベルを上げると、購入できる施設が増えていきます。\n"
                                            + "\n"
                                            + "施設を建てるとその後は猫たちが自動で販売をしていきます。\n"
                                            + "タップして売上を回収しましょう。",
                                            button = string.Empty
                }
            },

            {"通行ねこ",new HelpSettingBase{body = "お買い物にやってきた歩く猫たちです。\n"
                                                + "タップするとゴールドを収穫することができます。\n"
                                                + "たくさんタップしてゴールドをいっぱいGETしましょう！",
                                                button = string.Empty
                }
            },

            {"コンボボーナス",new HelpSettingBase{body = "ゴールドを収穫し続けると『コンボボーナス』が発生します。\n"
                                                        + "コンボ数により牧場のどこかに札束が捨てられたりします♪\n"
                                                        + "どんどんコンボを繋げてさらゴールドをGETしましょう！",
                                                        button = string.Empty
                }
            },

            {"落ちてる札束",new HelpSettingBase{body = "牧場に落ちている札束は収穫ができます。\n"
                                                        + "ランダムで現れるので見つけたらどんどん収穫しましょう。",
                                                        button = string.Empty
                }
            },

            //4
            {"商品を売る",new HelpSettingBase{body = "まんぷく食堂をタップすると、商品を売る画面にいきます。\n"
                                                        + "空のお皿をタップして、商品を選んでください。\n"
                                                        + "売っていた商品が完売しても自動で補充はされないので、完売したらすぐに補充しましょう！",
                                                        button = string.Empty
                }
            },

            {"売る場所を増やす",new HelpSettingBase{body = "ゴールドを使って置き場所を増やすことができます。\n"
                                                            + "置き場所を増やせば一度に売れる商品が増えるので売上アップに繋がります！",
                                                            button = string.Empty
                }
            },

            {"販売数ボーナス",new HelpSettingBase{body = "商品にはそれぞれ販売数目標があり、クリアするとボーナスが貰えます。\n"
                                                            + "達成時には、お店の上にプレゼントを持ったねこが現れます。",
                                                            button = string.Empty
                }
            },

            //5
            {"鉄道を購入",new HelpSettingBase{body = "まずは牧場ショップで鉄道を購入してみましょう！\n"
                                                    + "駅が建ち、牧場に汽車がやってくるようになります♪\n"
                                                    + "※牧場LV5が必要です。",
                                                    button = string.Empty
                }
            },

            {"汽車について",new HelpSettingBase{body = "汽車は5分に1度やってきます。\n"
                                                    + "到着したらタップして収益ゴールドを回収しましょう！\n"
                                                    + "\n"
                                                    + "《汽車が運んでくるもの》\n"
                                                    + "・所持物件の合計収益ゴールド\n"
                                                    + "・物産品　　（物産品つき物件を所持してるときのみ）",
                                                    button = string.Empty
                }
            },

            {"汽車のバージョンアップ",new HelpSettingBase{body = "汽車のバージョンアップが行えます。\n"
                                                            + "バージョンアップをすると、汽車が運んでくる収益がアップします！\n"
                                                            + "※汽車のバージョンアップは「牧場ショップ」から行えます",
                                                            button = string.Empty
                }
            },

            {"駅のバージョンアップ",new HelpSettingBase{body = "駅のバージョンアップが行えます。\n"
                                                        + "バージョンアップをすると、汽車が運んでくる収益がアップします！\n"
                                                        + "※駅のバージョンアップは「牧場ショップ」から行えます",
                                                        button = string.Empty
                }
            },

            //6
            {"物件とは",new HelpSettingBase{body = "にゃんこメダルで買収できる、日本全国の物件です。\n"
                                                    + "\n"
                                                    + "物件を買収すると、汽車がその物件の「収益」や「物産品」を牧場に運んでくるようになります。\n"
                                                    + "また、物件にはそれぞれ「ボーナス」がついており、買収するとその効果が発動します。",
                                                    button = string.Empty
                }
            },

            {"買占めボーナス",new HelpSettingBase{body = "駅の物件を全て買収すると、その駅の「買占めボーナス」がもらえます",
                                                    button = string.Empty
                }
            },

            //7
            {"バトルについて",new HelpSettingBase{body = "編成中のキャラたちが自動で攻撃をしてくれます。\n"
                                                        + "またタップ攻撃をすると全員の総合攻撃力で攻撃を行います。",
                                                        button = string.Empty
                }
            },

            {"ロングタップメーター",new HelpSettingBase{body = "長押しをすると、3秒間だけロングタップ攻撃をします。\n"
                                                            + "0になったメーターは1.5秒で回復します。\n"
                                                            + "\n"
                                                            + "※　「バトルショップ」でロングタップ攻撃の時間を延ばすことができます。",
                                                            button = string.Empty
                }
            },

            {"獲得アイテム",new HelpSettingBase{body = "バトル中に敵を攻撃または撃破すると敵が食材を落とします。\n"
                                                        + "食材はタップすると回収することができます。\n"
                                                        + "\n"
                                                        + "※落とした食材が201個以上になると、それ以上は袋の中に入ります",
                                                        button = string.Empty
                }
            },

            {"ステージクリアボーナス",new HelpSettingBase{body = "各ステージをクリアするとクリアボーナスがもらえます。\n"
                                                                    + "そのステージで貰えるボーナスは、バトル画面で確認できます。",
                                                                    button = string.Empty
                }
            },

            {"ボーナスチャンス",new HelpSettingBase{body = "動画を見ると「ボーナス発動」ボタンが現れます。\n"
                                                        + "ボタンをタップし発動すると30秒間EXキャラが召喚し、敵にたくさんのダメージを与えることができます。\n"
                                                        + "\n"
                                                        + "※動画は30分に一度見ることができます",
                                                        button = string.Empty
                }
            },

            //8
            {"通常キャラとは？",new HelpSettingBase{body = "●通常キャラ　[メインメンバー]\n"
                                                            + "バトルで攻撃を行うメンバーです。19人まで選ぶことができます。\n"
                                                            + "\n"
                                                            + "●通常キャラ　[サブメンバー]\n"
                                                            + "バトルには参加しませんが、EXキャラを持っている場合はサブメンバーの攻撃力もプラスされます。",
                                                            button = "CharaShop"
                }
            },

            {"EXキャラとは？",new HelpSettingBase{body = "その時点で持っている通常キャラ全員分の攻撃力を持つ最強キャラです。\n"
                                                        + "通常キャラを強化すればするだけどんどん強くなっていきます。\n"
                                                        + "タップ攻撃時の攻撃力にもEXキャラの攻撃力がプラスされます。\n"
                                                        + "\n"
                                                        + "※EXキャラはメインメンバーには含まれず、購入したEXキャラ全員がバトルに参加できます。",
                                                        button = "ExCharaShop"
                }
            },

            {"キャラ強化　（限界突破）",new HelpSettingBase{body = "ゴールドを使ってキャラを強くすることができます。\n"
                                                                    + "レベルをMAXまで上げると「限界突破」ができるようになり、そのキャラをさらに強化できるようになります。",
                                                                    button = string.Empty
                }
            },

            {"キャラを増やす",new HelpSettingBase{body = "「キャラショップ」で新しいキャラをどんどん購入していきましょう。\n"
                                                        + "キャラを購入したら「キャラ編成」で使用したいキャラを選択してメインメンバーに追加してください。\n"
                                                        + "\n"
                                                        + "また『EXキャラ』は、メインメンバーだけでなくサブメンバーも含めた全員分の攻撃力を持つ強力キャラです！",
                                                        button = string.Empty
                }
            },

            {"キャラ編成",new HelpSettingBase{body = "キャラを追加したら、「キャラ編成」で使用するキャラを選択してください。\n"
                                                    + "バトルに使用できるキャラは19人までです。\n"
                                                    + "\n"
                                                    + "※EXキャラはメインメンバーの人数に含まれず、購入すると自動でバトル時のメンバーに追加されます。",
                                                    button = string.Empty
                }
            },

            {"リーダー",new HelpSettingBase{body = "リーダーに設定したキャラは、バトル時のタップ攻撃に連動して攻撃を行います。" 
                                                    + "（タップ攻撃力はチーム全員の攻撃力を合わせたものになります。）",
                                                    button = string.Empty
                }
            },

            {"キャラのステータス",new HelpSettingBase{body = "●攻撃力：\n"
                                                        + "バトル時の秒間攻撃力です\n"
                                                        + "\n"
                                                        + "●放置時間：\n"
                                                        + "アプリ終了後、放置している間に自動で戦ってくれる時間です\n"
                                                        + "\n"
                                                        + "●商品ゲット：\n"
                                                        + "バトル中の商品アイテムゲットのしやすさです",
                                                        button = string.Empty
                }
            },

            //9
            {"東西戦とは？",new HelpSettingBase{body = "全プレイヤーが「東軍」と「西軍」に分かれて対戦するレイドボスバトルです。\n"
                                                        + "同軍の仲間たちとボスを倒し、見事あなたの軍が勝利すると同軍のプレイヤー全員に勝利報酬がもらえます",
                                                        button = string.Empty
                }
            },

            {"軍の振り分け",new HelpSettingBase{body = "軍の振り分けは毎回オートで決まります。プレイヤー自身で軍を選ぶことはできません。",
                                                    button = string.Empty
                }
            },

            {"東西戦バトル",new HelpSettingBase{body = "その時点の総秒間攻撃力で10秒間敵にダメージを与え、敵を倒せるだけ倒していきます。（タップ攻撃も有効です。）\n"
                                                    + "ステージを進んでいき、全ステージをクリアするとレイドボスの討伐に挑戦できます。\n"
                                                    + "\n"
                                                    + "敵に攻撃を与えたり、撃破すると貰える「フラッグ」の数を相手の軍と競います。",
                                                    button = string.Empty
                }
            },

            {"行動力　",new HelpSettingBase{body = "東西戦バトルに挑む際に行動力が1つ必要になります。\n"
                                                    +"消費した行動力は、5分に1つ回復します。\n"
                                                    + "\n"
                                                    + "東西戦ショップで、行動力のMAXを5つに増やすこともできます。",
                                                    button = string.Empty
                }
            },

            {"東西戦バトル獲得アイテム",new HelpSettingBase{body = "バトル中に敵を攻撃または撃破すると敵がアイテムを落とします。\n"
                                                            + "タップすると回収することができます。\n"
                                                            + "\n"
                                                            + "《落とすアイテム》\n"
                                                            + " ・フラッグ\n"
                                                            + " ・にゃんこメダル\n"
                                                            + " ・食材",
                                                            button = string.Empty
                }
            },

            {"ランキング",new HelpSettingBase{body = "東西戦バトルで獲得する「フラッグ」を、全ユーザーで競い合います。\n"
                                                    + "フラッグは、バトル中敵に攻撃を与えたり撃破するとGETできます。\n"
                                                    + "どんどんバトルに挑みフラッグを貯めましょう！",
                                                    button = string.Empty
                }
            },

            {"ランキング報酬",new HelpSettingBase{body = "ランキングに入ると、ここでしかもらえない豪華報酬がもらえます！",
                                                    button = "RankingPrize"
                }
            },

            //10
            {"ダイヤの購入",new HelpSettingBase{body = "ゲーム内通貨の「ダイヤ」を有料で購入することができます。\n"
                                                        + "\n"
                                                        + "万が一購入後にダイヤが反映されなかった場合、\n"
                                                        + "「　メニュー ＞ サポート ＞ 課金に関するお問い合わせ　」　\n"
                                                        + "よりご連絡ください。",
                                                        button = string.Empty
                }
            },

            //11
            {"お問い合わせ",new HelpSettingBase{body = "お問い合わせに関しましては、\n"
                                                    + "\n"
                                                    + "　　「　メニュー　＞　サポート　」　　よりお願いいたします。\n"
                                                    + "\n"
                                                    + "※「お問い合わせに関する対応は、土日祝日および弊社休業日を除いた営業時間内のみとさせていただきます。",
                                                    button = string.Empty
                }
            },
        };

    }
}
