// Stand-in for the Twitter share plug-in: reports the tweet it would send; nothing is posted.
using UnityEngine;

public static class UnityTweet
{
	public static void ShouldCaptureAndShare(long score)
	{
		Debug.Log("UnityTweet: would share \"I scored " + score + " in SideSwype!\" with a screenshot");
	}
}
