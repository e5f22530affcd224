/*
 * Global static settings for debug logging, visitor cost and rewards.
 */
using UnityEngine;


public class Config
{
    /// <summary>
    /// BuildManager.Update checks this before logging Y and N key presses.
    /// </summary>
    public static bool Debug = true;

    public static int visitorCost = 20;

    //rewark setting
    public static int RewardCash = 2000;
    public static int RewardDiamond = 3;
}
