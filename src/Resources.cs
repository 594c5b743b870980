using System.Collections.Generic;

namespace dradatro
{
	public class Resource : Dictionary<string, string>
	{
	}

	// Texts by tag, each by two-letter language code.
	public class Resources : Dictionary<string, Resource>
	{
		public Resources()
		{
			Add("findClubs", new Resource { { "en", "clubs nearby" }, { "nl", "clubs in de buurt" } });
		}
	}
}
