/*
 * Declares two enums with fixed integer values, for node kinds and upgrade kinds.
 */
using UnityEngine;

public enum NodeType {
    Station = 0,
    Tunnel = 1,
    Finish = 2
}

public enum UpgradeType
{
    Engine = 0,
    Brakes = 1,
    Capacity = 2
}
