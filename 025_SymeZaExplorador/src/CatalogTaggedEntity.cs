/*
 * Presents a catalog entity as an item of the tagging system. It holds an indexer entry and looks
 * up the EntidadeExp through ExploradorCtrl by the entry's ID on first use, then caches it. Id
 * comes from the entry, while Name and Thumb come from the entity. Serialization writes only the
 * entry ID, and deserialization rebuilds the object from that ID through Indexador.
 */
using System;
using System.Runtime.Serialization;
using SymeZa.VSA;
using Symeza.Tags;

namespace SymeZa.Explorador
{
    [Serializable]
    public class CatalogTaggedEntity : AbstractTaggedItem, ISerializable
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
                if (Entity == null) {
                    return null;
                }

                return Entity.ObterNomeMontado();
            }
        }

        public override string Thumb
        {
            get {
                if (Entity == null) {
                    return null;
                }

                return Entity.Imagem;
            }
        }

        private EntradaIndexador m_entry;
        public EntradaIndexador Entry
        {
            get { return m_entry; }
            // Clearing the cached entity makes the next Entity read look it up again for the new
            // entry.
            private set
            {
                m_entry = value;
                m_entity = null;
            }
        }

        private EntidadeExp m_entity;
        public EntidadeExp Entity
        {
            get
            {
                // If the lookup gives null or an object that is not an EntidadeExp, the cache
                // stays null and the lookup is tried again on the next read.
                if (m_entity == null && m_entry != null)
                {
                    m_entity = ExploradorCtrl.GetExploradorCtrl().GetItem(m_entry.ID) as EntidadeExp;
                }

                return m_entity;
            }
        }

        public CatalogTaggedEntity(string entryId): this(Indexador.Instance.Entradas[entryId]){
        }

        /// <summary>
        /// The chained constructor sets Entry first, which clears the cache. The body then stores
        /// the given entity, so it is used without a lookup. Reversing these two steps would
        /// discard it.
        /// </summary>
        public CatalogTaggedEntity(EntidadeExp entity): this(Indexador.Instance.Entradas[entity.Id])
        {
            m_entity = entity;
        }

        public CatalogTaggedEntity(EntradaIndexador entry){
            Entry = entry;            
        }

        /// <summary>
        /// SerializationInfo.GetValue throws SerializationException when "Id" is absent, which
        /// happens when the object was serialized with a null entry.
        /// </summary>
        public CatalogTaggedEntity(SerializationInfo info, StreamingContext context):this((string)info.GetValue(ID_KEY, typeof(string))){       
        }

        /// <summary>
        /// Wraps the entity's parent group with the given tag as its filter. Returns null when
        /// there is no entity or the entity has no parent.
        /// </summary>
        public override AbstractTaggedGroup GetParent(Tag tag)
        {
            if (Entity == null || Entity.Pai == null) {
                return null;
            }
            return new CatalogTaggedGroup(Entity.Pai, tag);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (m_entry != null) {
                info.AddValue(ID_KEY, Id);
            }
        }
    }
}
