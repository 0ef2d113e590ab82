/*
 * Relay start info: every runner gets a fixed start type, and asking for a start time throws.
 */
using System;

namespace OLib
{
	public class RelayStartInfo : IRaceStartInfo
	{
		public StartType GetStartType(Runner runner)
		{
			return StartType.Fixed;
		}
		
		public DateTime GetStartTime(Runner runner)
		{
			throw new Exception("GetStartTime from previous runner finish time");
		}
	}
}
