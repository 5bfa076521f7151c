// Stand-ins for outside services that are not rebuilt: Game Center sign-in and leaderboards
// (UnityEngine.Social, SocialPlatforms: not signed in, no scores), the ads service
// (UnityEngine.Advertisements: logs that an ad was shown) and the Soomla store (Soomla.Store:
// records that it was initialised, sells nothing).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		class Leaderboard : ILeaderboard
		{
			public string id { get; set; }
			public IScore[] scores => new IScore[0];
			public void LoadScores(Action<bool> callback) => callback(false);
		}

		public static ILeaderboard CreateLeaderboard() => new Leaderboard();
		public static void LoadScores(string leaderboardID, Action<IScore[]> callback) => callback(new IScore[0]);
		public static void ReportScore(long score, string board, Action<bool> callback) => callback(false);
		public static void LoadAchievements(Action<IAchievement[]> callback) => callback(new IAchievement[0]);
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IScore
	{
		string formattedValue { get; }
	}

	public interface IAchievement { }

	public interface ILeaderboard
	{
		string id { get; set; }
		IScore[] scores { get; }
		void LoadScores(Action<bool> callback);
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public static class GameCenterPlatform
	{
		public static void ShowDefaultAchievementCompletionBanner(bool value) { }
	}
}

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static void Show() => Debug.Log("Advertisement: an ad was shown");
	}
}

namespace Soomla.Store
{
	public interface IStoreAssets { }

	public static class SoomlaStore
	{
		public static bool Initialized;

		public static void Initialize(IStoreAssets storeAssets)
		{
			Initialized = true;
			UnityEngine.Debug.Log("SoomlaStore: initialised with " + storeAssets.GetType().Name);
		}
	}
}
