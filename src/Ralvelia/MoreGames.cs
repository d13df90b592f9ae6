using System.Collections.Generic;
using UnityEngine;

namespace Ralvelia
{
	// The maker's other games and news, downloaded with WWW from the server at server_url:
	//   gamelist.txt  one game a line: id|name|genre|link|new or soon (blank: neither); '#' lines are comments
	//   news.txt      the news text (empty: none); '#' lines are comments
	// The list leaves out this game's own id. Games seen and news shown are kept in the prefs.
	public static class MoreGames
	{
		// Setting: the address of the server's folder, ending in '/' (empty: no server).
		public static string server_url = string.Empty;

		private static WWW list_www, news_www;
		private static int this_game;
		private static List<string[]> games = new List<string[]>();
		private static string news = string.Empty;
		private static int menu_visits;

		public static void DownloadGameList(int this_game_id)
		{
			this_game = this_game_id;
			games.Clear();
			news = string.Empty;
			menu_visits = 0;
			if (server_url == string.Empty) return;
			list_www = new WWW(server_url + "gamelist.txt");
			news_www = new WWW(server_url + "news.txt");
		}

		public static void CheckWWW(bool force_reload)
		{
			if (force_reload && list_www == null) DownloadGameList(this_game);
			if (list_www == null || !list_www.isDone) return;
			if (list_www.error != null)
			{
				Debug.Log("MoreGames: no game list (" + list_www.error + ")");
			}
			else
			{
				foreach (string line in list_www.text.Split('\n'))
				{
					string[] f = line.Trim().Split('|');
					if (f.Length == 5 && !f[0].StartsWith("#") && f[0] != this_game.ToString()) games.Add(f);
				}
			}
			list_www = null;
		}

		public static void CheckNewsWWW()
		{
			if (news_www == null || !news_www.isDone) return;
			if (news_www.error == null)
			{
				foreach (string line in news_www.text.Split('\n'))
				{
					if (!line.StartsWith("#")) news += line + "\n";
				}
				news = news.Trim();
			}
			news_www = null;
		}

		public static string GetGameName(int i) { return i < games.Count ? games[i][1] : string.Empty; }
		public static string GetGameGenre(int i) { return i < games.Count ? games[i][2] : string.Empty; }
		public static bool GetGameIsNew(int i) { return i < games.Count && games[i][4] == "new"; }
		// coming soon, or no game in that slot: nothing to open
		public static bool GetIsComingSoon(int i) { return i >= games.Count || games[i][4] == "soon"; }

		// a new game among the first n that the more games screen has not shown yet
		public static bool NewGameExists(int n)
		{
			for (int i = 0; i < n; i++)
			{
				if (GetGameIsNew(i) && !PreviewLabs.PlayerPrefs.HasKey("MG_SEEN_" + games[i][0])) return true;
			}
			return false;
		}

		public static void SetMoreGamesUsed()
		{
			for (int i = 0; i < games.Count; i++)
			{
				if (GetGameIsNew(i)) PreviewLabs.PlayerPrefs.SetBool("MG_SEEN_" + games[i][0], true);
			}
		}

		public static void OpenGameLink(int i)
		{
			if (!GetIsComingSoon(i)) Application.OpenURL(games[i][3]);
		}

		public static void OpenAllGames()
		{
			if (server_url != string.Empty) Application.OpenURL(server_url);
		}

		// From the given main menu visit on, news not shown before goes up in the pop-up, once.
		public static void MaybeShowNews(int from_visit)
		{
			menu_visits++;
			if (menu_visits >= from_visit && news != string.Empty && PreviewLabs.PlayerPrefs.GetString("MG_NEWS", string.Empty) != news)
			{
				PreviewLabs.PlayerPrefs.SetString("MG_NEWS", news);
				PopupManager.ShowPopup(news);
			}
		}
	}
}
