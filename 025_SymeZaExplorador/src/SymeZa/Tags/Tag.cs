using System;

namespace Symeza.Tags
{
	/// <summary>
	/// A tag and the items tagged with it.
	/// </summary>
	[Serializable]
	public class Tag
	{
		public Tag(TagDefinition definition)
		{
			Definition = definition;
			TaggedItems = new TaggedItemCollection();
		}

		public TagDefinition Definition { get; private set; }

		public TaggedItemCollection TaggedItems { get; private set; }
	}
}
