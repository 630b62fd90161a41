namespace SymeZa.Explorador.Lister.Base
{
	public enum ListerFormatOptions
	{
		CSV,
		XML,
		PDF,
		HTML
	}
}
