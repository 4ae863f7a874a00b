/*
 * Serializable item record with id, display data, prefab, price and type.
 */
using UnityEngine;

[System.Serializable]
public class GoodItem {
	public string id;
	public string name;
	public GameObject prefab;
	public int price;
	public Sprite icon;
	public GoodType goodType;
}
