namespace SymeZa.Registro
{
	/// <summary>
	/// Se o cadastro (as entidades e grupos das bibliotecas) pode ser editado: so com a chave
	/// SymeZa, que esta maquina nao tem, de modo que o cadastro fica bloqueado.
	/// </summary>
	public class ControleCadastro
	{
		private static readonly ControleCadastro m_controle = new ControleCadastro();

		private ControleCadastro()
		{
		}

		public static ControleCadastro GetControleCadastro()
		{
			return m_controle;
		}

		public bool CadastroBloqueado
		{
			get { return !Registro.TemChaveSymeZa(); }
		}
	}
}
