// Stand-in for the LORDATIX parts of the publisher's back-end client: the product codes of its purchasing
// calls, the client-side storage of fetched leaderboard scores, and the event type of its event interfaces.
using System.Collections.Generic;

public static class LORDATIXPurchasing
{
	public static class Codetype
	{
		/// <summary>The products sold; BNRFULL is the full game.</summary>
		public enum SKU
		{
			BNRFULL
		}
	}
}

public static class LORDATIXLeaderboards
{
	/// <summary>One board's fetched scores, kept per view: relative or from the top, everyone or friends.</summary>
	public class LeaderboardsStorage
	{
		readonly Dictionary<string, List<TGIAPI.ScoreObject>> mScores = new Dictionary<string, List<TGIAPI.ScoreObject>>();

		/// <summary>The scores last fetched for the view, best first; empty when none were fetched.</summary>
		public List<TGIAPI.ScoreObject> GetScores(bool relative, bool globals)
		{
			List<TGIAPI.ScoreObject> tScores;
			return mScores.TryGetValue(View(relative, globals), out tScores) ? tScores : new List<TGIAPI.ScoreObject>();
		}

		internal void Store(bool relative, bool globals, List<TGIAPI.ScoreObject> scores)
		{
			mScores[View(relative, globals)] = scores;
		}

		static string View(bool relative, bool globals)
		{
			return (relative ? "relative" : "top") + "/" + (globals ? "globals" : "friends");
		}
	}
}

/// <summary>An event of the client, as its event interfaces pass them; the game sends none.</summary>
public class LORDATIXEvent
{
}
