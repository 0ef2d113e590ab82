/*
 * Creates the race object for a definition; only Classic is handled, and any other type throws
 * NotSupportedException naming that type.
 */
using System;

namespace OLib
{
    public class RaceFactory
    {
        public static IRace CreateRace(RaceDefinitionBase raceDef, Competition competition)
        {
            switch (raceDef.Type)
            {
                case RaceType.Classic:
                    return new ClassicRace(raceDef, competition);
                default:
                    throw new NotSupportedException("Type d'épreuve non supporté: " + raceDef.Type);
            }
        }
    }
    public class RaceRankerFactory
    {
    }
}
