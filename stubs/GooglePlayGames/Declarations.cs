// Stand-in for the rest of the Google Play Games plug-in: bare declarations of the types that the
// plug-in's pieces in src/GooglePlayGames and src/Com name but nothing here calls.
namespace GooglePlayGames.Native.PInvoke {
	public class PlatformConfiguration {
	}
}

namespace GooglePlayGames.BasicApi {
	public enum CommonStatusCodes {
	}

	public class PlayerStats {
	}

	public enum ResponseStatus {
	}
}

namespace GooglePlayGames.BasicApi.Events {
	public interface IEvent {
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer {
	public class Invitation {
	}

	public class TurnBasedMatch {
	}
}

namespace GooglePlayGames.BasicApi.Nearby {
	public struct EndpointDetails {
	}
}

namespace Com.Google.Android.Gms.Common.Api {
	public class Status {
	}

	public interface GoogleApiClient {
	}

	public interface PendingResult<R> where R : Result {
	}
}

namespace Com.Google.Android.Gms.Games.Stats {
	public interface PlayerStats {
	}

	public interface Stats_LoadPlayerStatsResultObject : Com.Google.Android.Gms.Common.Api.Result {
	}
}
