/*
 * Serializable value holding a car's identity, tuning numbers, HP and player name.
 */
using System;
using UnityEngine;

[Serializable]
public struct CarInfo
{
    public string id;
    public string name;
    public float power;
    public float maxSpeed;
    public float damageImpackCoef;
    public float HP;
    [HideInInspector]
    public string playerName;

    /// <summary>
    /// Squares maxSpeed on every read, so a maxSpeed of 20 gives 400.
    /// </summary>
    public float MaxSpeedSqr
    {
        get
        {
            return maxSpeed * maxSpeed;
        }
    }
}
