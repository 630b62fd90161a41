using SymeZa.Atributos;

namespace SymeZa.Explorador.Lister.Base
{
	/// <summary>
	/// An entity attribute to list; with no attribute it is the wizard's entry that opens the
	/// attribute selector.
	/// </summary>
	public class ListerAttributePropertiesOptions : AbstractListerPropertiesOptions
	{
		private const string TRANSLATOR_ATTRIBUTE = "wnd_text_option_GenericAttribute";

		public ListerAttributePropertiesOptions(AtributoDefinicao attribute)
		{
			Attribute = attribute;
		}

		public AtributoDefinicao Attribute { get; set; }

		public override string ToString()
		{
			string text = Translate(TRANSLATOR_ATTRIBUTE);
			return Attribute == null ? text : text + ListerReferencePropertiesOptions.SEPARATOR + Attribute.Nome;
		}
	}
}
