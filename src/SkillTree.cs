/*
 * Static methods that raise CharacterStatsMaster health by 25 and jumpCount by 1. Both are private
 * by default.
 */
using UnityEngine;

public static class SkillTree{
    static void UpgradeHealthTier1() {
        CharacterStatsMaster.health += 25;
    }

    static void UpgradeJumpCountTier1() {
        CharacterStatsMaster.jumpCount += 1;
    }
}   
