/*
 * Declares a player-stats result that carries PlayerStats along with a Status, and a Stats service
 * that loads it through an API client.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Games.Stats {
    public partial interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result {
        PlayerStats getPlayerStats();
    }
    public partial interface Stats {
        Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
    }
}
