/*
 * Texts by key, each holding one translation per language code; only findClubs exists, in English
 * and Dutch.
 */
using System.Collections.Generic;

namespace dradatro
{
	public class Resource : Dictionary<string, string>
	{
	}

	public class Resources : Dictionary<string, Resource>
	{
		public Resources()
		{
			Add("findClubs", new Resource { { "en", "clubs nearby" }, { "nl", "clubs in de buurt" } });
		}
	}
}
