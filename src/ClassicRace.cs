/*
 * Race subclass that adds no behaviour; its constructor only forwards both arguments to Race.
 */
namespace OLib
{
	public class ClassicRace : Race
	{
		public ClassicRace(RaceDefinitionBase raceDefinition, Competition competition) : base(raceDefinition, competition) { }
	}
}
