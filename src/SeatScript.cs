using UnityEngine;

/// <summary>
/// One seat under a bus's ContainerPosPenonton; a seated spectator marks it taken and frees it when
/// leaving.
/// </summary>
public class SeatScript : MonoBehaviour {
	public bool isTaken;
}
