using System;

namespace Symeza.Tags
{
	/// <summary>
	/// A tag's definition: the name the items write in their Tags attribute.
	/// </summary>
	[Serializable]
	public class TagDefinition
	{
		public TagDefinition(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}
}
