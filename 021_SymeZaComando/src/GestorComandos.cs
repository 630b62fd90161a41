/*
 * Central singleton that maps trigger ids to Gatilho objects holding commands and listeners, and
 * also keeps global handlers that are notified whenever a trigger is fired. DispararGatilho runs
 * the trigger's commands and listeners and then each global handler, showing each failure in an
 * error dialog. It switches Status around the run so StatusChanged subscribers can follow it.
 * SuspendGatilhos and ResumeGatilhos nest through a counter: while it is above zero, fired ids are
 * queued once each and replayed when the count returns to zero. One trigger id can be monitored to
 * count its firings, and the whole registry can be dumped to a text file.
 */
using SymeZa.Comando.Atalhos;
using SymeZa.Utilitarios;
using SymeZa.VSA;
using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace SymeZa.Comando
{
	public class GestorComandos
	{
		/// <summary>
		/// Global handlers, kept as a list so the event accessors can reject duplicates and
		/// DesregistrarOuvidores can remove them by target.
		/// </summary>
		private ArrayList m_delegatesAoDispararGatilho;

		/// <summary>
		/// Created on the first GetGestorComandos call.
		/// </summary>
		private static GestorComandos m_gestorComandos;

		private EventHandler m_statusChanged;

		private eStatusGestorComandos m_status;

		/// <summary>
		/// Nesting depth of SuspendGatilhos calls; DispararGatilho queues instead of running while
		/// it is positive.
		/// </summary>
		private int m_contadorSuspend;

		private ArrayList m_listaSuspend;

		/// <summary>
		/// Id set by MonitorarGatilho; m_numeroChamadas counts firings that match it, ignoring
		/// case.
		/// </summary>
		private string m_idGatilho;

		private int m_numeroChamadas;

		private GestorAtalhos m_gestorAtalhos;

		private ComandoAbstratoColecao m_comandos = new ComandoAbstratoColecao();

		private GatilhoColecao m_gatilhos = new GatilhoColecao();

		public ArrayList DelegatesAoDispararGatilho
		{
			get
			{
				if (this.m_delegatesAoDispararGatilho == null)
				{
					this.m_delegatesAoDispararGatilho = new ArrayList();
				}
				return this.m_delegatesAoDispararGatilho;
			}
		}

		public ComandoAbstratoColecao Comandos
		{
			get
			{
				return this.m_comandos;
			}
		}

		public GatilhoColecao Gatilhos
		{
			get
			{
				return this.m_gatilhos;
			}
		}

		/// <summary>
		/// Setting the current value raises nothing; a change raises StatusChanged with null
		/// EventArgs.
		/// </summary>
		public eStatusGestorComandos Status
		{
			get
			{
				return this.m_status;
			}
			set
			{
				if (value == this.m_status)
				{
					return;
				}
				this.m_status = value;
				if (this.m_statusChanged != null)
				{
					this.m_statusChanged(this, null);
				}
			}
		}

		public ArrayList ListaSuspend
		{
			get
			{
				if (this.m_listaSuspend == null)
				{
					this.m_listaSuspend = new ArrayList();
				}
				return this.m_listaSuspend;
			}
		}

		public int NumeroChamadasGatilhoMonitorado
		{
			get
			{
				return this.m_numeroChamadas;
			}
		}

		public GestorAtalhos GestorAtalhos
		{
			get
			{
				return this.m_gestorAtalhos;
			}
		}

		/// <summary>
		/// Adding null or a handler already present is ignored, so each handler is called at most
		/// once per firing. Removing one that is absent does nothing.
		/// </summary>
		public event AoDispararGatilhoHandler AoDispararGatilho
		{
			add
			{
				if (value == null)
				{
					return;
				}
				if (this.DelegatesAoDispararGatilho.Contains(value))
				{
					return;
				}
				this.DelegatesAoDispararGatilho.Add(value);
			}
			remove
			{
				if (value == null)
				{
					return;
				}
				if (!this.DelegatesAoDispararGatilho.Contains(value))
				{
					return;
				}
				this.DelegatesAoDispararGatilho.Remove(value);
			}
		}

		public event EventHandler StatusChanged
		{
			// Synchronized makes these accessors lock on the instance while they combine
			// delegates.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.m_statusChanged = (EventHandler)Delegate.Combine(this.m_statusChanged, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.m_statusChanged = (EventHandler)Delegate.Remove(this.m_statusChanged, value);
			}
		}

		private GestorComandos()
		{
			this.m_gestorAtalhos = new GestorAtalhos();
		}

		/// <summary>
		/// The first call also registers the instance in the VSA runtime under "GestorComandos" so
		/// other code can reach it by name.
		/// </summary>
		public static GestorComandos GetGestorComandos()
		{
			if (GestorComandos.m_gestorComandos == null)
			{
				GestorComandos.m_gestorComandos = new GestorComandos();
				VSARuntime.GetRuntime().SetarObjetoComInstancia("GestorComandos", GestorComandos.m_gestorComandos);
			}
			return GestorComandos.m_gestorComandos;
		}

		private void AdicionaComandoNoGatilho(ComandoAbstrato comando, string gatilho)
		{
			if (!this.Gatilhos[gatilho].Comandos.Contem(comando))
			{
				this.Gatilhos[gatilho].Comandos.Adicionar(comando);
			}
		}

		/// <summary>
		/// Creates each named trigger on demand and adds the command to it unless it is already
		/// there. Only the Gatilhos registry is updated, not Comandos. A command with null Gatilhos
		/// is not registered at all.
		/// </summary>
		public void RegistrarComando(ComandoAbstrato comando)
		{
			if (comando.Gatilhos == null)
			{
				return;
			}
			for (int i = 0; i < comando.Gatilhos.Length; i++)
			{
				if (!this.Gatilhos.Contem(comando.Gatilhos[i]))
				{
					this.Gatilhos.Adicionar(comando.Gatilhos[i], new Gatilho(comando.Gatilhos[i]));
				}
				this.AdicionaComandoNoGatilho(comando, comando.Gatilhos[i]);
			}
		}

		/// <summary>
		/// Creates the trigger if needed, so a listener can be registered before any command uses
		/// that id.
		/// </summary>
		public void RegistrarOuvidor(string gatilho, AoDispararGatilhoHandler ouvidor)
		{
			if (!this.Gatilhos.Contem(gatilho))
			{
				this.Gatilhos.Adicionar(gatilho, new Gatilho(gatilho));
			}
			this.Gatilhos[gatilho].Ouvidores.Add(ouvidor);
		}

		/// <summary>
		/// Removes every trigger listener and every global handler whose Target is objeto. The
		/// loops run backwards so RemoveAt does not shift entries not yet visited.
		/// </summary>
		public void DesregistrarOuvidores(object objeto)
		{
			foreach (Gatilho gatilho in this.Gatilhos.Values)
			{
				this.DesregistrarOuvidores(objeto, gatilho);
			}
			int num;
			for (num = this.DelegatesAoDispararGatilho.Count - 1; num >= 0; num--)
			{
				if ((this.DelegatesAoDispararGatilho[num] as AoDispararGatilhoHandler).Target == objeto)
				{
					this.DelegatesAoDispararGatilho.RemoveAt(num);
				}
			}
		}

		private void DesregistrarOuvidores(object objeto, Gatilho gatilho)
		{
			for (int i = gatilho.Ouvidores.Count - 1; i >= 0; i--)
			{
				if (gatilho.Ouvidores[i].Target == objeto)
				{
					gatilho.Ouvidores.RemoveAt(i);
				}
			}
		}

		public void DesregistrarOuvidor(string gatilho, AoDispararGatilhoHandler ouvidor)
		{
			if (!this.Gatilhos.Contem(gatilho))
			{
				return;
			}
			this.Gatilhos[gatilho].Ouvidores.Remove(ouvidor);
		}

		public void SuspendGatilhos()
		{
			this.m_contadorSuspend++;
		}

		public void ResumeGatilhos()
		{
			this.ResumeGatilhos(true);
		}

		/// <summary>
		/// The counter never goes below zero, so extra Resume calls do no harm. Passing false
		/// lowers the count without firing, and the queued ids stay in ListaSuspend until a later
		/// resume with true reaches zero.
		/// </summary>
		public void ResumeGatilhos(bool dispararGatilhos)
		{
			this.m_contadorSuspend--;
			if (this.m_contadorSuspend < 0)
			{
				this.m_contadorSuspend = 0;
			}
			if (this.m_contadorSuspend == 0 && dispararGatilhos)
			{
				this.DispararGatilhosSuspend();
			}
		}

		/// <summary>
		/// The comparison ignores case, so "Salvar" and "salvar" queued during one suspension fire
		/// once.
		/// </summary>
		private void AdicionaNaListaSuspend(string gatilho)
		{
			foreach (string text in this.ListaSuspend)
			{
				if (string.Compare(text, gatilho, true) == 0)
				{
					return;
				}
			}
			this.ListaSuspend.Add(gatilho);
		}

		/// <summary>
		/// Returns one line per macro command, "Gatilho = id" and its Macro text separated by a
		/// tab, each line preceded by a newline. The result is empty when no trigger holds a macro.
		/// </summary>
		public string ListarGatilhosComMacros()
		{
			string text = "";
			foreach (Gatilho gatilho in this.Gatilhos.Values)
			{
				for (int i = 0; i < gatilho.Comandos.Count; i++)
				{
					if (gatilho.Comandos[i] is ComandoMacroCodon)
					{
						string text2 = text;
						text = string.Concat(new string[]
						{
							text2,
							"\nGatilho = ",
							gatilho.Id,
							" \t Macro = ",
							(gatilho.Comandos[i] as ComandoMacroCodon).Macro
						});
					}
				}
			}
			return text;
		}

		/// <summary>
		/// Resets the counter first so the replayed calls run instead of being queued again. The
		/// queue is replayed backwards: ids queued A then B fire as B then A.
		/// </summary>
		private void DispararGatilhosSuspend()
		{
			this.m_contadorSuspend = 0;
			for (int i = this.ListaSuspend.Count - 1; i >= 0; i--)
			{
				this.DispararGatilho(this.ListaSuspend[i].ToString());
			}
			this.ListaSuspend.Clear();
		}

		/// <summary>
		/// Global handlers run even when no Gatilho exists for id, with a null gatilho in the event
		/// args, and always after the trigger's own commands and listeners. When the id is queued
		/// during a suspension, the method returns before Status is touched.
		/// </summary>
		public void DispararGatilho(string id)
		{
			try
			{
				if (this.m_contadorSuspend > 0)
				{
					this.AdicionaNaListaSuspend(id);
					return;
				}
				else
				{
					this.Status = eStatusGestorComandos.ExecutandoGatilho;
					Gatilho gatilho = this.Gatilhos[id];
					// Counting happens only when the trigger actually runs, so firings queued
					// during a suspension are counted when they are replayed.
					if (this.m_idGatilho != null && string.Compare(this.m_idGatilho, id, true) == 0)
					{
						this.m_numeroChamadas++;
					}
					if (gatilho != null || this.DelegatesAoDispararGatilho.Count > 0)
					{
						DispararGatilhoEventArgs e = new DispararGatilhoEventArgs(id, gatilho);
						if (gatilho != null)
						{
							gatilho.Executa(new object[]
							{
								e
							});
						}
						for (int i = 0; i < this.DelegatesAoDispararGatilho.Count; i++)
						{
							try
							{
								((AoDispararGatilhoHandler)this.DelegatesAoDispararGatilho[i])(this, e);
							}
							catch (Exception ex)
							{
								AoDispararGatilhoHandler aoDispararGatilhoHandler = (AoDispararGatilhoHandler)this.DelegatesAoDispararGatilho[i];
								// An error from a handler whose Target is null, such as a static
								// method, is not shown.
								if (aoDispararGatilhoHandler.Method != null && aoDispararGatilhoHandler.Target != null)
								{
									new DialogoErro("Executando DispararGatilho", "", "Método " + aoDispararGatilhoHandler.Method.Name + "\nclasse " + aoDispararGatilhoHandler.Target.GetType().FullName, ex, null).Show();
								}
							}
						}
					}
				}
			}
			catch (Exception ex2)
			{
				new DialogoErro("Executando método Disparargatilho ", "Ao Disparar gatilho", null, ex2, null).Show();
			}
			// Status returns to Nada after every run, including when the outer catch handled an
			// error.
			this.Status = eStatusGestorComandos.Nada;
		}

		/// <summary>
		/// Overwrites the file with UTF-8 text: the global handlers, three newlines, then one
		/// section per trigger listing its listeners and commands.
		/// </summary>
		public void SerializarGatilhos(string arquivo)
		{
			string text = this.SerializarGatilhos_GatilhosGerais() + "\n\n\n" + this.SerializarGatilhos_PorGatilho();
			StreamWriter streamWriter = new StreamWriter(arquivo, false, Encoding.UTF8);
			streamWriter.Write(text);
			streamWriter.Close();
			streamWriter = null;
			text = null;
		}

		private string SerializarGatilhos_GatilhosGerais()
		{
			string text = "Ouvidores Globais \n";
			text += "----------------------------------------------------------\n\n";
			for (int i = 0; i < this.DelegatesAoDispararGatilho.Count; i++)
			{
				AoDispararGatilhoHandler aoDispararGatilhoHandler = (AoDispararGatilhoHandler)this.DelegatesAoDispararGatilho[i];
				string text2 = text;
				text = string.Concat(new object[]
				{
					text2,
					"Method: ",
					aoDispararGatilhoHandler.Method,
					"\nTarget: ",
					aoDispararGatilhoHandler.Target,
					"\n"
				});
			}
			return text;
		}

		private string SerializarGatilhos_PorGatilho(Gatilho gatilho)
		{
			string text = "Gatilho " + gatilho.Id + "\n";
			text += "----------------------------------------------------------\n\n";
			text += "Ouvidores\n\n";
			for (int i = 0; i < gatilho.Ouvidores.Count; i++)
			{
				AoDispararGatilhoHandler aoDispararGatilhoHandler = gatilho.Ouvidores[i];
				string text2 = text;
				text = string.Concat(new object[]
				{
					text2,
					"Method: ",
					aoDispararGatilhoHandler.Method,
					"\nTarget: ",
					aoDispararGatilhoHandler.Target,
					"\n"
				});
			}
			text += "Comandos\n\n";
			for (int i = 0; i < gatilho.Comandos.Count; i++)
			{
				text = text + "Comando: " + gatilho.Comandos[i].ToString() + "\n";
				text = text + "CaminhoCompleto: " + gatilho.Comandos[i].Extensao.CaminhoCompleto + "\n";
				text += "\n";
			}
			return text;
		}

		private string SerializarGatilhos_PorGatilho()
		{
			string text = "";
			foreach (Gatilho gatilho in this.Gatilhos.Values)
			{
				text += this.SerializarGatilhos_PorGatilho(gatilho);
			}
			return text;
		}

		/// <summary>
		/// The reset uses an ordinal comparison, so switching to the same id in different case
		/// resets the count, while the counting itself ignores case.
		/// </summary>
		public void MonitorarGatilho(string idGatilho)
		{
			if (idGatilho != this.m_idGatilho)
			{
				this.m_numeroChamadas = 0;
			}
			this.m_idGatilho = idGatilho;
		}
	}
}
