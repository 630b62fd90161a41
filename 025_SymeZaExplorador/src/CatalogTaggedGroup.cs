/*
 * Presents a catalog group as a tagging-system group. The GrupoExp is looked up lazily by entry
 * ID, in the same way as CatalogTaggedEntity. The group's children are wrapped on demand as tagged
 * entities and groups. When a tag is given, only children carrying it are kept, and the same tag
 * is passed to child groups so the filter applies at every level. The child list is cached until
 * GetParent clears it.
 */
using System.Runtime.Serialization;
using SymeZa.VSA;
using Symeza.Tags;
using System;

namespace SymeZa.Explorador
{
    [Serializable]
	public class CatalogTaggedGroup: AbstractTaggedGroup, ISerializable
    {
        private const string ID_KEY = "Id";

        public override string Id
        {
           get {
                if (Entry == null) {
                    return null;
                }

                return Entry.ID;
            }
        }

        public override string Name
        {
            get {
                if (Group == null) {
                    return null;
                }

                return Group.Nome;
            }
        }

        public override string Thumb
        {
            get
            {
                if (Group == null) {
                    return null;
                }

                return Group.Imagem;
            }
        }

        private EntradaIndexador m_entry;
        public EntradaIndexador Entry
        {
            get { return m_entry; }
            private set
            {
                m_entry = value;
                m_group = null;
            }
        }

        private GrupoExp m_group;
        public GrupoExp Group
        {
            get
            {
                if (m_group == null && m_entry != null) {
                    m_group = ExploradorCtrl.GetExploradorCtrl().GetItem(m_entry.ID) as GrupoExp;
                }

                return m_group;
            }
        }

        private TaggedItemCollection m_childItems;
        /// <summary>
        /// Built once on first read. Children added to the group later do not appear until
        /// GetParent resets the cache.
        /// </summary>
        public override TaggedItemCollection ChildItems {
            get {
                if (m_childItems == null) {
                    m_childItems = GetChildItems();
                }

                return m_childItems;
            }
        }

        /// <summary>
        /// Null means no filtering. Only the GrupoExp constructor sets it, so groups built from an
        /// id, an entry or by deserialization list all their children.
        /// </summary>
        private Tag m_tag;

        public CatalogTaggedGroup(string entryId): this(Indexador.Instance.Entradas[entryId]){
        }

        public CatalogTaggedGroup(EntradaIndexador entry)
        {
            Entry = entry;            
        }

        /// <summary>
        /// As in the entity wrapper, the chained constructor sets Entry and clears the cache first.
        /// The given group and tag are stored afterwards, so no lookup is needed.
        /// </summary>
        public CatalogTaggedGroup(GrupoExp group, Tag tag): this(Indexador.Instance.Entradas[group.Id])
        {
            m_group = group;
            m_tag   = tag;
        }

        public CatalogTaggedGroup(SerializationInfo info, StreamingContext context):this((string)info.GetValue(ID_KEY, typeof(string))){       
        }

        private TaggedItemCollection GetChildItems()
        {
            TaggedItemCollection taggedItemCollection = new TaggedItemCollection();
            AbstractTaggedItem taggedItem;

            foreach(ItemExplorador itemExplorador in Group.Filhos) {
                // Children are matched by the tag definition's name; for example, with a tag named
                // "X", only children whose Tags contain "X" are kept.
                if (m_tag != null && !itemExplorador.Tags.Contains(m_tag.Definition.Name)) {
                    continue;
                }

                // Children that are not EntidadeExp are wrapped as groups, and they inherit this
                // group's tag.
                if (itemExplorador is EntidadeExp) {
                    taggedItem = new CatalogTaggedEntity(itemExplorador as EntidadeExp);
                }
                else {
                    taggedItem = new CatalogTaggedGroup(itemExplorador as GrupoExp, m_tag);
                    
                }
                taggedItemCollection.Add(taggedItem);
            }

            return taggedItemCollection;
        }

        public override AbstractTaggedGroup GetParent(Tag tag)
        {
            // Clears this group's cached children first, so the next ChildItems read rebuilds
            // them.
            m_childItems = null;
            if (Group == null || Group.Pai == null) {
                return null;
            }
            return new CatalogTaggedGroup(Group.Pai, tag);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (m_entry != null) {
                info.AddValue(ID_KEY, Id);
            }
        }
    }
}
