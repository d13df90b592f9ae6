// Stand-in for the platform game services (Game Center / Google Play / GameCircle sign-in,
// achievements, leaderboards) and the app store's trial and purchase. Nothing is signed in to a
// real service: reports are logged. The store answers unpaid (trial) and never completes a purchase.
using System.Collections.Generic;
using UnityEngine;

public enum GamePlatform { NONE, IOS, GOOGLE, AMAZON, WP8 }

public static class GameServices
{
	public static GamePlatform platform = GamePlatform.NONE;
	// The store's answer: unpaid. Only a test's own call may set it otherwise.
	public static bool trial_mode = true;
	public static readonly List<string> reported = new List<string>();

	static string[] achievement_ids, leaderboard_ids;
	static bool signed_in;

	public static void InitPlatform()
	{
		switch (Application.platform)
		{
			case RuntimePlatform.IPhonePlayer: platform = GamePlatform.IOS; break;
			case RuntimePlatform.Android: platform = GamePlatform.GOOGLE; break;
			case RuntimePlatform.WP8Player: platform = GamePlatform.WP8; break;
			default: platform = GamePlatform.NONE; break;
		}
		signed_in = false;
	}

	public static void InitAchievements(string[] ids) { achievement_ids = ids; }
	public static void InitLeaderboards(string[] ids) { leaderboard_ids = ids; }

	public static void InitGameServices()
	{
		signed_in = ShowServiceButtons();
		if (signed_in) Debug.Log("GameServices: stand-in player signed in to " + ServiceName());
	}

	static void Report(string s)
	{
		if (!signed_in) return;
		reported.Add(s);
		Debug.Log("GameServices: " + s);
	}

	public static void SetAchievementComplete(int i)
	{
		Report("achievement " + (achievement_ids != null && i < achievement_ids.Length ? achievement_ids[i] : i.ToString()) + " = 100%");
	}

	public static void SendGSScore(long score, int board)
	{
		Report("score " + score + " to leaderboard " + (leaderboard_ids != null && board < leaderboard_ids.Length ? leaderboard_ids[board] : board.ToString()));
	}

	public static bool ShowServiceButtons()
	{
		return platform == GamePlatform.IOS || platform == GamePlatform.GOOGLE || platform == GamePlatform.AMAZON;
	}

	public static string ServiceName()
	{
		switch (platform)
		{
			case GamePlatform.IOS: return "GAME CENTER";
			case GamePlatform.GOOGLE: return "GOOGLE PLAY";
			case GamePlatform.AMAZON: return "GAMECIRCLE";
			default: return string.Empty;
		}
	}

	public static bool GameServicesActive() { return signed_in; }

	public static void ShowGSAchievements() { Report("showing the " + ServiceName() + " achievements overlay"); }
	public static void ShowGSLeaderboard(int board) { Report("showing the " + ServiceName() + " leaderboard " + board); }

	public static bool IsTrialMode() { return trial_mode; }

	public static void PurchaseGame() { Debug.Log("Store: purchase not completed (stand-in store)"); }
}
