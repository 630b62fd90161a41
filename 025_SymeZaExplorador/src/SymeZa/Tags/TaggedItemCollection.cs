using System;
using System.Collections.Generic;

namespace Symeza.Tags
{
	[Serializable]
	public class TaggedItemCollection : List<AbstractTaggedItem>
	{
	}
}
