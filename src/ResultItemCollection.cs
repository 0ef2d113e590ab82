/*
 * Holds result items in one public list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace OLib
{
	public class ResultItemCollection
	{
		public List<ResultItem> list = new List<ResultItem>();
	}
}
