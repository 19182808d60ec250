// Stand-in for the game's online high-score server: in memory, it keeps the best name and score of
// each board (a game type and a score type, as plain strings) and answers at once.
using System.Collections.Generic;

public static class OnlineScoreServer
{
	static readonly Dictionary<string, KeyValuePair<string, int>> s_boards = new Dictionary<string, KeyValuePair<string, int>>();

	// The best name and score of a board; an empty board answers "" and 0.
	public static void Fetch(string a_gameType, string a_scoreType, out string a_name, out int a_score)
	{
		KeyValuePair<string, int> best;
		s_boards.TryGetValue(a_gameType + "/" + a_scoreType, out best);
		a_name = best.Key ?? string.Empty;
		a_score = best.Value;
	}

	// Keeps the score only when it beats the board's best; answers the best after the submit.
	public static void Submit(string a_gameType, string a_scoreType, string a_name, int a_score, out string a_bestName, out int a_bestScore)
	{
		string key = a_gameType + "/" + a_scoreType;
		KeyValuePair<string, int> best;
		if (!s_boards.TryGetValue(key, out best) || a_score > best.Value)
		{
			s_boards[key] = new KeyValuePair<string, int>(a_name, a_score);
		}
		Fetch(a_gameType, a_scoreType, out a_bestName, out a_bestScore);
	}
}
