using System;

namespace Symeza.Tags
{
	/// <summary>
	/// Something that can carry tags: an item, or a group of items (AbstractTaggedGroup).
	/// </summary>
	[Serializable]
	public abstract class AbstractTaggedItem
	{
		public abstract string Id { get; }

		public abstract string Name { get; }

		/// <summary>
		/// The image that shows the item.
		/// </summary>
		public abstract string Thumb { get; }

		/// <summary>
		/// The group above the item, whose children are filtered by the tag.
		/// </summary>
		public abstract AbstractTaggedGroup GetParent(Tag tag);
	}
}
