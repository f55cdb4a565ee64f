/*
 * Sends analytics events to server endpoints as JSON text built by string concatenation, each
 * tagged with UserData.serverUserId. The success and failure callbacks are empty, so responses are
 * ignored. The long overload of SentPartyTotalAttack sends at most once per calendar day, and the
 * stage overload sends on every call.
 */
using UnityEngine;
using L2 = com.dornetro.unityLibraries.L2;

public class Analysis
{
    public static void SendActiveUserData(string target)
    {
        L2.LGS.APIRequestSimpleText("app_api/analysis/active_user.php", "{\"target\":\"" + target + "\",\"user_id\":\"" + UserData.serverUserId + "\"}",
            "abcd",
            "efgh",
            "ijkl",
            "mopq", 0, 5, (t) => { },
            () => { });
    }

    public static void SentPartyTotalAttack(long totalAttack)
    {
        // If the stored value equals today's Ymd, the party attack was already reported today and
        // nothing is sent.
        if (PreviewLabs.PlayerPrefs.GetInt("SentPartyTotalAttack") == L2.LGS.Time.Ymd)
            return;

        // The date is stored before the request is made, so a failed request is not retried on the
        // same day.
        PreviewLabs.PlayerPrefs.SetInt("SentPartyTotalAttack", L2.LGS.Time.Ymd);
        

        L2.LGS.APIRequestSimpleText("app_api/analysis/active_user.php", "{\"target\":\"partyAttack\",\"user_id\":\"" + UserData.serverUserId + "\",\"attack\":\"" + totalAttack + "\"}",
            "abcd",
            "efgh",
            "ijkl",
            "mopq", 0, 5, (t) => {  },
            () => {  });
    }

    public static void SentPartyTotalAttack(int stageNumber, long attack)
    {
        // Posts to battle_log on every call, with no daily limit, reporting attack per stage.
        L2.LGS.APIRequestSimpleText("app_api/analysis/battle_log.php", "{\"user_id\":\"" + UserData.serverUserId + "\",\"stage\":\"" + stageNumber + "\",\"attack\":\"" + attack + "\"}",
            "KEY_PLACEHOLDER_1",
            "KEY_PLACEHOLDER_2", 
            "KEY_PLACEHOLDER_3", 
            "KEY_PLACEHOLDER_4", 0, 5, (t) =>{  },
            () => {  });
    }
}
