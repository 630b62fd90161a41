using SymeZa.XML;

namespace SymeZa.Comando.Atalhos
{
	/// <summary>
	/// Serializa uma combinação de teclas.
	/// </summary>
	public class CombinacaoTeclasSerializer
	{
		#region VARIÁVEIS DE INSTÂNCIA

		#region Y
		private const string Y = "Y";
		#endregion Y

		#endregion VARIÁVEIS DE INSTÂNCIA

		#region CONSTRUTORES

		#region CombinacaoTeclasSerializer
		/// <summary>
		/// Construtor padrão.
		/// </summary>
		public CombinacaoTeclasSerializer()
		{
		}
		#endregion CombinacaoTeclasSerializer

		#endregion CONSTRUTORES

		#region MÉTODOS

		#region Serializar
		/// <summary>
		/// Serializa a combinação de teclas.
		/// Exemplo:
		/// <key Shift="Y" key="A" />
		/// A combinação acima significa que é preciso pressionar ao mesmo tempo Shift + A.
		/// </summary>
		/// <param name="combinacaoTeclas">Combinação de teclas.</param>
		/// <returns>Nodo.</returns>
		public Nodo Serializar( CombinacaoTeclas combinacaoTeclas )
		{
			Nodo nodo = new Nodo();
			
			nodo.Nome = "key";
			
			// Modifiers appear as attributes only when pressed. An absent attribute means not
			// pressed.
			if ( combinacaoTeclas.Ctrl ) 
				nodo.Atributos.Add( new Atributo( "Ctrl", "Y" ) );
			if ( combinacaoTeclas.Shift ) 
				nodo.Atributos.Add( new Atributo( "Shift", "Y" ) );
			if ( combinacaoTeclas.Alt ) 
				nodo.Atributos.Add( new Atributo( "Alt", "Y" ) );
			
			// The key is written through Keys.ToString, as the enum name of the key.
			nodo.Atributos.Add( new Atributo( "key", combinacaoTeclas.Tecla.ToString() ) );
			
			return nodo;
		}
		#endregion Serializar

		#endregion MÉTODOS

	}
}
