/*
 * Translates the attribute version editor's five labels once, when it is built, using the given
 * ITranslator, and exposes them as read-only strings. If the translator is null, every label stays
 * null.
 */
using SymeZa.Globalizacao.Translations;
using System;

namespace SymeZa.Explorador.AttributeVersionEditor.ViewModel
{
    public class AttributeVersionEditorTranslations
    {
        private string _close = null;
        private string _lines = null;
        private string _reindexLibrary = null;
        private string _revision = null;
        private string _version = null;

        public AttributeVersionEditorTranslations(ITranslator translator)
        {
            if (translator != null)
            {
                // Doubled braces in the format string become literal braces, so the key "Close" is
                // sent to the translator as "${window_attributeVersionEditor:Close}".
                Func<string, ITranslator, string> Translate = (key, t) => t.Translate(string.Format("${{window_attributeVersionEditor:{0}}}", key));

                _close = Translate("Close", translator);
                _lines = Translate("Lines", translator);
                _reindexLibrary = Translate("ReindexLibrary", translator);
                _revision = Translate("Revision", translator);
                _version = Translate("Version", translator);
            }
        }

        public string Close
        {
            get { return _close; }
        }

        public string Lines
        {
            get { return _lines; }
        }

        public string ReindexLibrary
        {
            get { return _reindexLibrary; }
        }

        public string Revision
        {
            get { return _revision; }
        }

        public string Version
        {
            get { return _version; }
        }
    }
}
