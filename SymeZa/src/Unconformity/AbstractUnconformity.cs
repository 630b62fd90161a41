namespace SymeZa.Unconformity
{
	using System;
	using System.Collections.Generic;
	using SymeZa.Globalizacao;
	using SymeZa.Notification;

	/// <summary>
	/// Um problema que se mostra ao usuario: codigo, descricao, gravidade, a excecao que o causou
	/// e linhas de informacao (rotulo e valor).
	/// </summary>
	public abstract class AbstractUnconformity
	{
		private readonly List<KeyValuePair<string, string>> m_informacoes = new List<KeyValuePair<string, string>>();

		protected AbstractUnconformity()
		{
			this.Severity = eSeverity.Error;
		}

		public object Sender { get; protected set; }

		public Exception InnerException { get; protected set; }

		public eSeverity Severity { get; protected set; }

		public string UnconformityCode { get; protected set; }

		public string Description { get; protected set; }

		internal IList<KeyValuePair<string, string>> Informations
		{
			get { return this.m_informacoes; }
		}

		public void AddInformation(string label, string value)
		{
			this.m_informacoes.Add(new KeyValuePair<string, string>(label, value));
		}

		/// <summary>
		/// Inclui uma linha cujo rotulo e a chave traduzida de unconformity_additional_information_labels.
		/// </summary>
		protected void AddTranslated(string key, string value)
		{
			this.AddInformation(Translator.Translate("${unconformity_additional_information_labels:" + key + "}"), value);
		}
	}
}
