/*
 * Contracts for results output. A competition ranker names its type, says whether it can handle a
 * given list of races, and writes its ranking to a file. A ranking item gives a runner's position
 * and whether the runner is classified.
 */
using System.Collections.Generic;

namespace OLib
{
	public enum CompetitionRankerType
	{
		SeparatedRaceTimeByCourse,
		SeparatedRaceTimeByCategory,
		SeparatedRaceTimeByReducedCategory,
		TimeAdditionByCourse,
		TimeAdditionByCategory,
		TimeAdditionByReducedCategory
	}

	public interface ICompetitionRanker
	{
		CompetitionRankerType Type { get; }
		string Name { get; }
		void PrintToFile(string filename);
		bool CanHandleRaces(List<RaceDefinitionBase> races);
	}

	public interface IRaceRanker
	{
		RaceRanking Ranking { get; }
	}

	public interface IRankingItem
	{
		ResultItem ResultItem { get; }
		int Position { get; set; }
		Runner Runner { get; }
		bool IsClassified { get; }
		string RankingKeyToString { get; }
	}
}
