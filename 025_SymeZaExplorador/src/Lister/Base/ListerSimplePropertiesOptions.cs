/*
 * Lister property option backed by an enum value. Assigning Option rebuilds the display text by
 * translating a key made of a fixed prefix plus the enum member name, and ToString returns that
 * text unchanged.
 */
namespace SymeZa.Explorador.Lister.Base
{
	public class ListerSimplePropertiesOptions : AbstractListerPropertiesOptions
	{
		private const string TRANSLATE_OPTION = "wnd_text_option_";
		
		ListerSimplePropertiesOptionsEnum m_option;
		string m_text;
		
		public ListerSimplePropertiesOptionsEnum Option {
			get { return m_option; }
			set
			{
				m_option = value;
				Translate();
			}
		}
		
		public ListerSimplePropertiesOptions(ListerSimplePropertiesOptionsEnum option)
		{
			Option = option;
		}
		
		private void Translate()
		{
			m_text = Translate(TRANSLATE_OPTION + m_option.ToString());
		}
		
		public override string ToString()
		{
			return m_text;
		}
	}
}
