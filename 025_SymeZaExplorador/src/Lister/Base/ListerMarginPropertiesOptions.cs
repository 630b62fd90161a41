namespace SymeZa.Explorador.Lister.Base
{
	/// <summary>
	/// The margin of each listed item.
	/// </summary>
	public class ListerMarginPropertiesOptions : AbstractListerPropertiesOptions
	{
		private const string TRANSLATOR_MARGIN = "wnd_text_option_Margin";

		public override string ToString()
		{
			return Translate(TRANSLATOR_MARGIN);
		}
	}
}
