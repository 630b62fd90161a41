/*
 * A trigger identified by Id that, when fired, runs its registered commands in order and then
 * calls its listeners. Each failure is shown in an error dialog, so one failing command or
 * listener does not stop the rest.
 */
using SymeZa.Utilitarios;
using System;
using System.Collections;

namespace SymeZa.Comando
{
	public class Gatilho : IComando
	{
		private delegate void DelegateExecutarAsync(ComandoAbstrato comando);

		private string m_id;

		private OuvidorColecao m_ouvidores;

		private ComandoAbstratoColecao m_comandos = new ComandoAbstratoColecao();

		public string Id
		{
			get
			{
				return this.m_id;
			}
			set
			{
				this.m_id = value;
			}
		}

		public ComandoAbstratoColecao Comandos
		{
			get
			{
				return this.m_comandos;
			}
			set
			{
				this.m_comandos = value;
			}
		}

		public OuvidorColecao Ouvidores
		{
			get
			{
				if (this.m_ouvidores == null)
				{
					this.m_ouvidores = new OuvidorColecao();
				}
				return this.m_ouvidores;
			}
		}

		public Gatilho(string id)
		{
			this.Id = id;
		}

		public object Executa(params object[] parametros)
		{
			// Created once per firing and passed to every macro, so macros fired together share
			// this state while separate firings start empty.
			Hashtable estadoInterno = new Hashtable();
			for (int i = 0; i < this.Comandos.Count; i++)
			{
				try
				{
					if (this.Comandos[i] is ComandoMacroCodon)
					{
						((ComandoMacroCodon)this.Comandos[i]).ExecutaComHistorico(estadoInterno);
					}
					else
					{
						this.Comandos[i].Executa(new object[0]);
					}
				}
				catch (Exception ex)
				{
					// The error is shown and the loop goes on to the next command.
					new DialogoErro("Executando Comando do gatilho", null, "Comando: " + this.Comandos[i].Extensao.CaminhoCompleto, ex, null, false).Show();
				}
			}
			DispararGatilhoEventArgs dispararGatilhoEventArgs = null;
			if (parametros != null && parametros.Length > 0)
			{
				// Only a DispararGatilhoEventArgs in the first parameter is forwarded; anything
				// else leaves the listeners' argument null.
				dispararGatilhoEventArgs = (parametros[0] as DispararGatilhoEventArgs);
			}
			for (int i = 0; i < this.Ouvidores.Count; i++)
			{
				try
				{
					// Listeners receive the GestorComandos singleton as sender, not this trigger.
					this.Ouvidores[i](GestorComandos.GetGestorComandos(), dispararGatilhoEventArgs);
				}
				catch (Exception ex2)
				{
					string text;
					string text2;
					if (this.Ouvidores[i] == null)
					{
						text2 = (text = "<Desconhecido>");
					}
					else
					{
						text = ((this.Ouvidores[i].Target != null) ? this.Ouvidores[i].Target.GetType().FullName : "<Desconhecido>");
						text2 = ((this.Ouvidores[i].Method != null) ? this.Ouvidores[i].Method.Name : "<Desconhecido>");
					}
					new DialogoErro("Executando ouvidor do gatilho", null, "Target: " + text + "\nMethod: " + text2, ex2, null, false).Show();
				}
			}
			return null;
		}

		private void ExecutarAsync(ComandoAbstrato comando)
		{
			comando.Executa(new object[0]);
		}
	}
}
