using System;

namespace Symeza.Tags
{
	[Serializable]
	public abstract class AbstractTaggedGroup : AbstractTaggedItem
	{
		public abstract TaggedItemCollection ChildItems { get; }
	}
}
