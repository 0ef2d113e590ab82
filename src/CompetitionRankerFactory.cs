/*
 * Builds competition rankers from a ranker type and picks the ones that can handle a given set of
 * race definitions.
 */
using System;
using System.Collections.Generic;

namespace OLib
{
	public class CompetitionRankerFactory
	{
		/// <summary>
		/// Returns the list of rankers valid with these race definitions.
		/// Some type are valid only if all races have the same number and positions of controls.
		/// </summary>
		public static List<ICompetitionRanker> GetValidRankersFor(List<RaceDefinitionBase> races)
		{
			// The Competition built here only gives the rankers something to hold; it creates its
			// races through RaceFactory but is otherwise unused. Of the six types, only the three
			// added below are offered, and each is dropped when CanHandleRaces rejects the races.
			List<ICompetitionRanker> ret = new List<ICompetitionRanker>();
			var competition = new Competition(new CompetitionDefinition() { RacesDefinition = races });

			ret.Add(CreateRanker(CompetitionRankerType.TimeAdditionByCourse, competition));
			ret.Add(CreateRanker(CompetitionRankerType.TimeAdditionByReducedCategory, competition));
			ret.Add(CreateRanker(CompetitionRankerType.SeparatedRaceTimeByCourse, competition));
			ret.RemoveAll(r => !r.CanHandleRaces(races));
			return ret;
		}

		/// <summary>
		/// Time-addition types map to TimeAdditionCompetitionRanker and separated types to
		/// SeparateCompetitionRanker, each keeping its type; any other value throws
		/// NotImplementedException.
		/// </summary>
		public static ICompetitionRanker CreateRanker(CompetitionRankerType rankerType, Competition competition)
		{
			switch (rankerType)
			{
				case CompetitionRankerType.TimeAdditionByCategory:
					return new TimeAdditionCompetitionRanker(CompetitionRankerType.TimeAdditionByCategory, competition);
				case CompetitionRankerType.TimeAdditionByCourse:
					return new TimeAdditionCompetitionRanker(CompetitionRankerType.TimeAdditionByCourse, competition);
				case CompetitionRankerType.TimeAdditionByReducedCategory:
					return new TimeAdditionCompetitionRanker(CompetitionRankerType.TimeAdditionByReducedCategory, competition);
				case CompetitionRankerType.SeparatedRaceTimeByCategory:
					return new SeparateCompetitionRanker(CompetitionRankerType.SeparatedRaceTimeByCategory, competition);
				case CompetitionRankerType.SeparatedRaceTimeByCourse:
					return new SeparateCompetitionRanker(CompetitionRankerType.SeparatedRaceTimeByCourse, competition);
				case CompetitionRankerType.SeparatedRaceTimeByReducedCategory:
					return new SeparateCompetitionRanker(CompetitionRankerType.SeparatedRaceTimeByReducedCategory, competition);

				default:
					throw new NotImplementedException();
			}
		}
	}
}
