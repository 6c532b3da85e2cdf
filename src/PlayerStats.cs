/*
 * Holds one private static int for health, visible only inside this class.
 */
using UnityEngine;
using UnityEngine.UI;

public static class PlayerStats
{
    static int health_stat;
}
