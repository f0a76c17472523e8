/*
 * Holds compile-time identifier strings for five achievements and one leaderboard.
 */
using UnityEngine;

public static class WGNgamenNonstop {
	public const string achievement_miliader = "ACHIEVEMENT_ID_MILIADER";
	public const string achievement_jutawan = "ACHIEVEMENT_ID_JUTAWAN";
	public const string leaderboard_duit_terbanyak = "LEADERBOARD_ID_DUIT_TERBANYAK";
	public const string achievement_antar_kota = "ACHIEVEMENT_ID_ANTAR_KOTA";
	public const string achievement_antar_provinsi = "ACHIEVEMENT_ID_ANTAR_PROVINSI";
	public const string achievement_trilliuner = "ACHIEVEMENT_ID_TRILLIUNER";

}
