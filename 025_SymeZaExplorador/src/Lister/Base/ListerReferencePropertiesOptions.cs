/*
 * Wraps a proposed reference as a lister property option whose display text is the translated
 * generic reference label, followed by the separator and the reference id when a reference is set.
 * The text is rebuilt on every assignment to Reference, including the one in the constructor.
 */
namespace SymeZa.Explorador.Lister.Base
{
	public class ListerReferencePropertiesOptions : AbstractListerPropertiesOptions
	{
		public const string SEPARATOR = " - ";
		public const string COMPLETE_REFERENCE = "COMPLETE";
		private const string TRANSLATOR_REFERENCE = "wnd_text_option_GenericReference";

		private ProposedReference m_reference;
		private string m_text;

		public ListerReferencePropertiesOptions(ProposedReference reference)
		{
			Reference = reference;
		}

		public ProposedReference Reference
		{
			get { return m_reference; }
			set
			{
				m_reference = value;
				Translate();
			}
		}

		private string Text
		{
			get { return m_text; }
			set { m_text = value; }
		}

		public override string ToString()
		{
			// If the built text is null or empty, the base class string is returned instead.
			if (!string.IsNullOrEmpty(Text)) {
				return Text;
			}
			return base.ToString();
		}

		private void Translate()
		{
			Text = Translate(TRANSLATOR_REFERENCE);
			if (Reference != null) {
				Text = Text + SEPARATOR + Reference.ReferenceId;
			}
		}
	}
}
