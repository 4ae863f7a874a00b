/*
 * Skin prefab data: body texture plus flags for the cosmetic slots it allows.
 */
using UnityEngine;

public class Skin : MonoBehaviour {
	public bool canWearEyes;
	public bool canWearSmile;
	public bool canWearHat;
	public Texture texture;
}
