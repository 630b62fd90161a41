namespace SymeZa.Explorador.Lister.Base
{
	/// <summary>
	/// A piece of extra information to list: the information of a price source of a price
	/// provider, each named by its ID. With none set it is the wizard's entry that opens the extra
	/// information selector.
	/// </summary>
	public class ListerExtraInformationPropertiesOptions : AbstractListerPropertiesOptions
	{
		private const string TRANSLATOR_EXTRAINFORMATION = "wnd_text_option_ExtraInformation";

		public PriceProvider PriceProvider { get; set; }

		public PriceSource PriceSource { get; set; }

		public ExtraInformation ExtraInformation { get; set; }

		public override string ToString()
		{
			string text = Translate(TRANSLATOR_EXTRAINFORMATION);
			if (ExtraInformation == null)
			{
				return text;
			}
			return text + ListerReferencePropertiesOptions.SEPARATOR + PriceProvider.ID + "/" + PriceSource.ID + "/" + ExtraInformation.ID;
		}
	}

	public class PriceProvider
	{
		public string ID { get; set; }
	}

	public class PriceSource
	{
		public string ID { get; set; }
	}

	public class ExtraInformation
	{
		public string ID { get; set; }
	}
}
