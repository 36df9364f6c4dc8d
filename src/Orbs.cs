/*
 * Shared orb count: PlayerMovement resets it, Pickups add, ten wins.
 */
using UnityEngine;

public static class Orbs
{
    public static int orbs;
}
