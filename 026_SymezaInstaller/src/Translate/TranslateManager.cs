using SymeZa.Globalizacao;

namespace Symeza.Installer.Translate
{
	/// <summary>
	/// Translates the setup's texts through the platform's translator: the key "Setup:Next" is the
	/// text "Next" of the language file Languages/Setup.xml (Setup.pt.xml for Portuguese, and so on).
	/// A key with no translation comes back as it is.
	/// </summary>
	public class TranslateManager
	{
		private static readonly TranslateManager m_singleton = new TranslateManager();

		private TranslateManager()
		{
		}

		public static TranslateManager GetSingleton()
		{
			return m_singleton;
		}

		public string Translate(string key)
		{
			string text = "${" + key + "}";
			string translation = Translator.Translate(text);
			return translation == text ? key : translation;
		}
	}
}
