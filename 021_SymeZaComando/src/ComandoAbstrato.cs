using System;
using SymeZa.AddIns.Codons;
using SymeZa.AddIns;
using SymeZa.Globalizacao;

namespace SymeZa.Comando
{
	/// <summary>
	/// Classe genérica de um comando
	/// </summary>
	public class ComandoAbstrato : CodonAbstrato, IComando
	{
		#region m_gatilhos - Array de strings contendo o ID dos gatilhos
		/// <summary>
		/// Holds the IDs of this command's triggers, read from the "gatilhos" XML attribute.
		/// </summary>
		[XMLAtributoArrayString("gatilhos")]
		private string[] m_gatilhos;
		#endregion m_gatilhos - Array de strings contendo o ID dos gatilhos
		#region m_negarResultado - Variável para indicar se deve negar o resultado booleano do comando
		/// <summary>
		/// Kept as the raw XML text. Any value other than "N" (compared ignoring case) counts as
		/// true when read through NegarResultadoBooleano.
		/// </summary>
		[XMLAtributoString("negarResultadoBooleano", "N")]
		private string m_negarResultadoBooleano = "N";
		#endregion m_negarResultado - Variável para indicar se deve negar o resultado booleano do comando
		#region m_lancarEventoSomenteAoMudarResultado - Variável que indica quando q o evento AoExecutar deve ser lançado
		/// <summary>
		/// When true, AoExecutar fires only if the new result differs from the previous one read as
		/// a bool. A previous result that was not a bool counts as false.
		/// </summary>
		private bool m_lancarEventoSomenteAoMudarResultado = false;
		#endregion m_lancarEventoSomenteAoMudarResultado - Variável que indica quando q o evento AoExecutar deve ser lançado
		#region m_jaExecutou - Variável que indica se o comando já executou alguma vez
		private bool m_jaExecutou = false;
		#endregion m_jaExecutou - Variável que indica se o comando já executou alguma vez
		#region m_suspend - Variável que indica se tem que guardar (suspend = TRUE) os eventos ou se pode execu-los
		/// <summary>
		/// While true, Executa does not run the command. It only records that a call came in, so
		/// that Resume can replay it once.
		/// </summary>
		private bool m_suspend = false;
		#endregion m_suspend - Variável que indica se tem que guardar (suspend = TRUE) os eventos ou se pode execu-los
		#region m_teveExecutarEmSuspend - Variável que indica se teve algum comando Executa quando estava com o suspend ligado
		/// <summary>
		/// Set by any Executa call made while suspended. Cleared only when a new suspension starts,
		/// not when Resume replays the call.
		/// </summary>
		private bool m_teveExecutarEmSuspend = false;
		#endregion m_teveExecutarEmSuspend - Variável que indica se teve algum comando Executa quando estava com o suspend ligado
		#region m_ultimoResultado - variável que armazena o último resultado
		/// <summary>
		/// Returned unchanged by Executa when the command is suspended or its prerequisite fails,
		/// so callers get the previous result in those cases.
		/// </summary>
		private object m_ultimoResultado = null;
		#endregion m_ultimoResultado - Variável que armazena o último resultado
		#region protected ComandoAbstrato() - Construtor protegido da classe
		/// <summary>
		/// Construtor protegido da classe. Esta classe deve ser abstrata. Mas como
		/// O codon vai instanciar dinamicamente esta classe, foi necessário criar o
		/// construtor como protected para que o mesmo não pudesse ser instanciado.
		/// </summary>
		protected ComandoAbstrato()
		{
		}
		#endregion protected ComandoAbstrato() - Construtor protegido da classe
		#region public string[] Gatilhos - Propriedade que expõe o array de gatilhos do comando
		/// <summary>
		/// Expoem o Array dos gatilhos do comando
		/// </summary>
		public string[] Gatilhos
		{
			get
			{
				return this.m_gatilhos;
			}
			set
			{
				this.m_gatilhos = value;
			}
		}
		#endregion public string[] Gatilhos - Array contendo o ID dos Gatilhos do comando
		#region public bool NegarResultadoBooleano - Propriedade que permite negar o resultado booleano do comando
		/// <summary>
		/// Propriedade que permite negar o resultado booleano do comando
		/// </summary>
		public bool NegarResultadoBooleano
		{
			get
			{
				// Any value other than "N" means true, so "Y", "S" or an empty attribute all
				// negate the result.
				if (string.Compare(this.m_negarResultadoBooleano, "N", true) != 0) return true;
				return false;
			}
			set
			{
				// Writes "Y" or "N" so the text stays readable by the getter above.
				this.m_negarResultadoBooleano = (value ? "Y" : "N");
			}
		}
		#endregion public bool NegarResultadoBooleano - Propriedade que permite negar o resultado booleano do comando
		#region public bool LancarEventoSomenteAoMudarResultado - Indica se deve lançar o evento de execução sempre
		/// <summary>
		/// Expõe a variavel LancarEventoSomenteAoMudarResultado que indica se é para lançar o evento de execução do comando
		/// sempre e somente quando o resultado for diferente do anterior.
		/// </summary>
		public bool LancarEventoSomenteAoMudarResultado
		{
			get
			{
				return this.m_lancarEventoSomenteAoMudarResultado;
			}
			set
			{
				this.m_lancarEventoSomenteAoMudarResultado = value;
			}
		}
		#endregion public bool LancarEventoSomenteAoMudarResultado - Indica se deve lançar o evento de execução sempre
		#region public bool JaExecutou - Indica se o comando já executou alguma vez
		/// <summary>
		/// Propriedade que indica se este comando já foi chamado (executado) alguma vez
		/// </summary>
		public bool JaExecutou
		{
			get
			{
				return this.m_jaExecutou;
			}
		}
		#endregion public bool JaExecutou - Indica se este comando já foi chamado (executado) alguma vez
		#region public object UltimoResultado - Propriedade que expõe o último resultado
		/// <summary>
		/// Expoem a variavel m_ultimoResultado com o último resultado executado
		/// </summary>
		public object UltimoResultado
		{
			get
			{
				return this.m_ultimoResultado;
			}
			set
			{
				this.m_ultimoResultado = value;
			}
		}
		#endregion public object UltimoResultado - Propriedade que expõe o último resultado
		#region public event EventHandler AoExecutar - Evento que executa sempre que o comando executa, após executar o comando
		/// <summary>
		/// Evento que executa sempre que o comando executa, após executar o comando
		/// </summary>
		public event EventHandler AoExecutar;
		#endregion public event EventHandler AoExecutar - Evento que executa sempre que o comando executa, após executar o comando
		#region protected override void AoTerminarInicializacao() - Evento de término de inicialização do codon
		/// <summary>
		/// Evento que executa depois que o Codon terminou de carregar
		/// </summary>
		protected override void AoTerminarInicializacao()
		{
			// Every command adds itself to the shared command manager once the codon has loaded,
			// so it can be looked up after loading without any extra step.
			GestorComandos.GetGestorComandos().RegistrarComando(this);
		}
		#endregion protected override init AoTerminarInicializacao() - Evento de término de inicialização do codon
		#region protected virtual object ExecutarComando() - Método Abstrato Virtual que deve ser implementado pelo filho
		/// <summary>
		/// Método Abstrato Virtual que a classe filha tem que implementar no sentido de completar a atuação do comando.
		/// </summary>
		/// <returns>O resultado da execução do comando</returns>
		protected virtual object ExecutarComando()
		{
			// The base command does nothing and returns null. Subclasses supply the real work.
			return null;
		}
		#endregion protected virtual object ExecutarComando() - Método Abstrato Virtual que deve ser implementado pelo filho
		#region protected void DispararEventoAoExecutar() - Dispara o evento AoExecutar
		/// <summary>
		/// Método que Dispara o evento AoExecutar
		/// </summary>
		protected void DispararEventoAoExecutar()
		{
			// Sender is this command. No data is sent, so listeners read UltimoResultado for the
			// outcome.
			if (this.AoExecutar != null) this.AoExecutar(this, new EventArgs());
		}
		#endregion protected void DispararEventoAoExecutar() - Dispara o evento AoExecutar
		#region Métodos públicos para auxiliar em caso de muitas chamadas para Executa quando se demanda muito processamento
		/// <summary>
		/// Suspende (mão lança eventos) os eventos deste comando
		/// </summary>
		public void Suspend()
		{
			// Nested Suspend calls do not stack. Only the first one resets the pending flag, and a
			// single Resume ends the suspension.
			if (this.m_suspend == false)
			{
				this.m_suspend = true;
				this.m_teveExecutarEmSuspend = false;
			}
		}

		/// <summary>
		/// Continua (executa os eventos) deste comando
		/// </summary>
		public void Resume()
		{
			if (this.m_suspend == true)
			{
				// The flag is cleared before replaying. Otherwise the replayed Executa would just
				// be recorded again as a pending call.
				this.m_suspend = false;
				if (this.m_teveExecutarEmSuspend == true)
				{
					// Many calls made during the suspension collapse into one run here. That run
					// has no parameters, because the ones passed to the suppressed calls are not
					// kept.
					this.Executa();
				}
			}
		}
		#endregion
		#region public object Executa() - Método que deve ser executado quando do uso de um comando
		/// <summary>
		/// Método que deve ser executado quando do uso de um comando
		/// </summary>
		/// <returns>O resultado da execução do comando</returns>
		public object Executa(params object[] parametros)
		{
			// The parametros argument is never read here. ExecutarComando takes no arguments.
			if (this.m_suspend == false)
			{
				if (this.PodeExecutar() == true)
				{
					bool ultimoResultado = false;
					// The previous result is captured before it is overwritten. It is only needed
					// for the change-only event mode.
					if (this.m_ultimoResultado is bool) ultimoResultado = (bool) this.m_ultimoResultado;

					// jaExecutou is set only after the command returns, so an exception leaves it
					// unchanged.
					this.m_ultimoResultado = this.ExecutarComando();
					this.m_jaExecutou = true;
					// Negation applies only to bool results. Any other result type passes through
					// as is.
					if (this.NegarResultadoBooleano == true && this.m_ultimoResultado is bool) this.m_ultimoResultado = !((bool) this.m_ultimoResultado);

					// The change test compares the result after negation, so a negated command
					// fires when its negated value flips.
					if (this.LancarEventoSomenteAoMudarResultado == false) this.DispararEventoAoExecutar();
					else if (ultimoResultado != (this.m_ultimoResultado is bool && (bool)this.m_ultimoResultado)) this.DispararEventoAoExecutar();

					// Only commands whose path is "acao" (ignoring case) send a user notification.
					// This command is passed as both sender and subject.
					if (string.Compare(this.Caminho, "acao", true) == 0)
					{
						SymeZa.Notification.Notificator.GetNotificator().SendUserNotification(SymeZa.Notification.eUserNotificationType.Comando, SymeZa.Notification.eSeverity.Information, this, this);
					}
				}
			}
			else
			{
				this.m_teveExecutarEmSuspend = true;
			}
			return this.m_ultimoResultado;
		}

		private bool PodeExecutar()
		{
			// With no "prerequisito" child, the command always runs.
			if (this.ComandoPreRequisito == null) return true;
			// The prerequisite runs in full first, including its own events, negation and
			// prerequisites, before its result is checked.
			this.ComandoPreRequisito.Executa();
			// Only a literal true allows execution. Null, a non-bool result, or a prerequisite
			// that is itself suspended and keeps an old value are all judged from UltimoResultado
			// as it stands.
			return (this.ComandoPreRequisito.UltimoResultado is bool && (bool)this.ComandoPreRequisito.UltimoResultado);
		}

		private ComandoAbstrato ComandoPreRequisito
		{
			get
			{
				// A "prerequisito" child that is not a command is treated as if there were no
				// prerequisite.
				return this.Filhos["prerequisito"] as ComandoAbstrato;
			}
		}
		#endregion public object Executa() - Método que deve ser executado quando do uso de um comando
	}
}
