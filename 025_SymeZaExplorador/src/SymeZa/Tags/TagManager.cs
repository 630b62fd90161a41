using System;
using System.Collections.Generic;

namespace Symeza.Tags
{
	/// <summary>
	/// The tags of the catalog, kept per line (the library's top-level group) so that each line's
	/// tags are saved and loaded with it; a tag is defined by its name when first used.
	/// </summary>
	public class TagManager
	{
		private static readonly TagManager m_instance = new TagManager();

		/// <summary>
		/// Line id (an empty key for items with no line) to the tags of that line, by name.
		/// </summary>
		private readonly Dictionary<string, Dictionary<string, Tag>> m_lines =
			new Dictionary<string, Dictionary<string, Tag>>(StringComparer.InvariantCultureIgnoreCase);

		private TagManager()
		{
		}

		public static TagManager GetTagManager()
		{
			return m_instance;
		}

		/// <summary>
		/// Starts a new set of tags for the tags folder and language given: every tagged item is
		/// forgotten.
		/// </summary>
		public void Initialize(string tagsFolder, string language)
		{
			lock (m_lines)
			{
				m_lines.Clear();
			}
		}

		/// <summary>
		/// Tags the item under the line; blank tag names are skipped.
		/// </summary>
		public void AddTaggedItem(AbstractTaggedItem item, string tagName, string line)
		{
			if (string.IsNullOrWhiteSpace(tagName))
			{
				return;
			}
			lock (m_lines)
			{
				Dictionary<string, Tag> tags = GetLine(line);
				Tag tag;
				if (!tags.TryGetValue(tagName.Trim(), out tag))
				{
					tag = new Tag(new TagDefinition(tagName.Trim()));
					tags.Add(tag.Definition.Name, tag);
				}
				tag.TaggedItems.Add(item);
			}
		}

		/// <summary>
		/// The line's tags, as the object that the index saves in its store; null when the line
		/// has none.
		/// </summary>
		public object GetTaggedItemsCacheObject(string line)
		{
			lock (m_lines)
			{
				Dictionary<string, Tag> tags;
				return m_lines.TryGetValue(line ?? "", out tags) && tags.Count > 0 ? tags : null;
			}
		}

		/// <summary>
		/// Adds the tags of a saved line (GetTaggedItemsCacheObject) to the line; anything else is
		/// ignored.
		/// </summary>
		public void LoadTaggedItemsFromCache(object cache, string line)
		{
			Dictionary<string, Tag> saved = cache as Dictionary<string, Tag>;
			if (saved == null)
			{
				return;
			}
			foreach (Tag tag in saved.Values)
			{
				foreach (AbstractTaggedItem item in tag.TaggedItems)
				{
					AddTaggedItem(item, tag.Definition.Name, line);
				}
			}
		}

		private Dictionary<string, Tag> GetLine(string line)
		{
			Dictionary<string, Tag> tags;
			if (!m_lines.TryGetValue(line ?? "", out tags))
			{
				tags = new Dictionary<string, Tag>(StringComparer.InvariantCultureIgnoreCase);
				m_lines.Add(line ?? "", tags);
			}
			return tags;
		}
	}
}
