using SymeZa.Comando;
using SymeZa.AddIns;
using SymeZa.AddIns.Codons;

namespace SymeZa.VSA.Comandos
{
	/// <summary>
	/// Compara o valor de um objeto VSA
	/// </summary>
	[IDClasseCodon( "comandoTestarObjetoVSA" )]
	public class ComandoTestarObjetoVSACodon : ComandoAbstrato
	{
		// Campos

        [XMLAtributoString("Objeto", "")]
        private string m_objeto = null;

        [XMLAtributoString("Valor", "")]
        private string m_valor = null;

		// Propriedades
        public string Objeto
        {
            get { return m_objeto; }
            set { m_objeto = value; }
        }

        public string Valor
        {
            get { return m_valor; }
            set { m_valor = value; }
        }

		// Processa
		protected override object ExecutarComando()
		{
			// Objeto nao informado ?
			if (this.Objeto == "")
				return false;
			
			// Valor não informado ?
			if (this.Valor == "")
				return false;

			// Pesquisa no runtime
			object objeto = VSARuntime.GetRuntime().ObterInstanciaObjeto(this.Objeto);

			// Nao tem ? Retorna comparacao com 0
			if (objeto == null)
				return this.Valor == "0";

			// A missing object counts as equal only to "0". Otherwise the object's text is
			// compared with Valor ignoring case, so "TRUE" matches True.
			string valorConvertido;

			// Eh string ?
			if (objeto is string)
				valorConvertido = (string)objeto;
			else
				valorConvertido = objeto.ToString();
				
			// Obtem a comparacao
			bool retorno = string.Compare(this.Valor, valorConvertido, true) == 0;

			// Retorna resultado
			return retorno;
		}
	}
}
