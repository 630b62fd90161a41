using SymeZa.Globalizacao;

namespace SymeZa.Explorador.Lister.Base
{
	/// <summary>
	/// One property that a template lists; its text, the one the wizard shows, comes from the
	/// template wizard's translation file.
	/// </summary>
	public abstract class AbstractListerPropertiesOptions
	{
		private const string TRANSLATE_FORMAT = "${{window_templateWizard_common:{0}}}";

		protected string Translate(string key)
		{
			return Translator.Translate(string.Format(TRANSLATE_FORMAT, key));
		}
	}
}
