namespace SymeZa.Globalizacao.Translations
{
	public interface ITranslator
	{
		string Translate(string text);
	}
}
