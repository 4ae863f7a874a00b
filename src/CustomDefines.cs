/*
 * Shared enums and serializable data structs used across the game for shop goods, bot names,
 * bullet kinds, car controls, career stages, arenas and camera setups.
 */
using UnityEngine;

public enum GoodType{
	Car = 0,
	Gun = 1,
	Tyre = 2
}
/// <summary>
/// Serializable so Unity can edit and store it in inspector fields.
/// </summary>
[System.Serializable]
public struct BotName
{
	public string name;
	public bool isFree;
}

/// <summary>
/// Explicit values keep each bullet kind tied to a fixed integer, so reordering entries doesn't
/// change their numbers.
/// </summary>
public enum BulletType{
	GunBullet = 0,//枪弹
	BigBullet = 1,//大炮弹
	LineMissile = 2,//直线导弹
	HomingMissile = 3,//追踪导弹
	BigLineMissile = 4,//大型直线导弹
	Bomb = 5,//炸弹
	SmallLineMissile = 6//小型直线导弹
}
internal enum CarControlType{
	ClassicArrows,
	GyroscopeControl,
	VirtJoystick,
	SteeringWheel
}

[System.Serializable] 
public struct CareerUnit
{
	public int id;

	public int reward;

	public string[] cars;
	public string[] players;

	public bool completed;
}

public enum ArenaID
{
	CityArena = 0,
	OffroadArena = 1,
	DerbyArena = 2,
	Count = 4
}

public enum CameraType
{
	Normal, 
	FarTop, 
	OnHood, 
	BackView 
};

public enum CameraMode
{
	TPS,
	FPS,
	CarMode
}
