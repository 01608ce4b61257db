/*
 * Binds ACHIEVEMENT_TYPES.BEAT_FRIENDS to a tracker that overrides nothing of AchievementTracker.
 */
using UnityEngine;


public class Achievement_BEAT_FRIEND : AchievementTracker
{
	public Achievement_BEAT_FRIEND (): base (ACHIEVEMENT_TYPES.BEAT_FRIENDS)
	{
	}
}
