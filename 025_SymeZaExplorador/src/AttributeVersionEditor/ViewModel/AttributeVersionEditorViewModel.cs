/*
 * Serves as the data context of the attribute version editor. It exposes the given entries as a
 * read-only collection together with their translated labels. A null list is treated as an empty
 * one.
 */
using SymeZa.Explorador.AttributeVersionEditor.Model;
using SymeZa.Globalizacao.Translations;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SymeZa.Explorador.AttributeVersionEditor.ViewModel
{
    public class AttributeVersionEditorViewModel
    {
        private ReadOnlyCollection<AttributeVersion> _attributeVersions;
        private AttributeVersionEditorTranslations _translations;

        public AttributeVersionEditorViewModel(IList<AttributeVersion> attributeVersions, ITranslator translator)
        {
            if (attributeVersions == null)
                attributeVersions = new List<AttributeVersion>();

            // ReadOnlyCollection wraps the list without copying it. Entries cannot be added or
            // removed through it, so the count stays that of the list passed in, which the
            // index-based write-back relies on. The AttributeVersion objects themselves can still
            // be edited.
            _attributeVersions = new ReadOnlyCollection<AttributeVersion>(attributeVersions);
            _translations = new AttributeVersionEditorTranslations(translator);
        }

        public ReadOnlyCollection<AttributeVersion> AttributeVersions
        {
            get { return _attributeVersions; }
        }

        public AttributeVersionEditorTranslations Translations
        {
            get { return _translations; }
        }
    }
}
