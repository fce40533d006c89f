/*
 * Holds one string constant used as an achievement identifier.
 */
using UnityEngine;

public static class Assets
{
    public const string achievement_achieve_100_points = "ACHIEVEMENT_ID_PLACEHOLDER";
}
