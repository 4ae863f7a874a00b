/*
 * Holds the arena's respawn transforms and exposes the latest awakened copy statically. Each
 * getter picks uniformly; the upper bound of the int Random.Range is exclusive, so every index is
 * in range, and an empty array throws.
 */
using UnityEngine;

public class ArenaScript : MonoBehaviour {
	public static ArenaScript instance;
	public Transform[] RespawnPoints;
	public Transform[] PlayerRespawnPoints;
	public Transform posForHiddenCar;

	void Awake () {
		instance = this;
	}

	public int GetRandomCarRespawnPointIndex() {
		return Random.Range (0, RespawnPoints.Length);
	}

	public Transform GetRandomCarRespawnPoint() {
		return RespawnPoints[GetRandomCarRespawnPointIndex ()];
	}

	public Transform GetRandomPlayerRespawnPoint() {
		return PlayerRespawnPoints[Random.Range (0, PlayerRespawnPoints.Length)];
	}
}
