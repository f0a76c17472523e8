/*
 * Internal contracts for the native client: a factory for platform configuration, token clients
 * and player-stats lookups through a native API client pointer, a progress-report callback, and a
 * token client that supplies email, access and ID tokens.
 */
namespace GooglePlayGames
{
    internal interface IClientImpl
    {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();

        TokenClient CreateTokenClient(string playerId, bool reset);

        void GetPlayerStats(System.IntPtr apiClientPtr, System.Action<GooglePlayGames.BasicApi.CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);
    }

    internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);

    internal interface TokenClient
    {
        void GetEmail(System.Action<GooglePlayGames.BasicApi.CommonStatusCodes, string> callback);

        string GetEmail();

        string GetAccessToken();

        void GetIdToken(string serverClientId, System.Action<string> idTokenCallback);

        void SetRationale(string rationale);
    }
}
