/*
 * Combines the boolean results of child commands with AND or OR and exposes the combined value as
 * its own result. After initialization it listens to each child's execution event, so any child
 * run outside the block recomputes the value. When the block runs itself, it runs every child in
 * order and suppresses those events. Macro children share one history table per run, so a macro
 * already seen under the same host function name reuses its result. The block's event fires only
 * when the combined value first appears or changes.
 */
using System;
using System.Collections;
using SymeZa.AddIns.Codons;

namespace SymeZa.Comando
{
    /// <summary>
    /// Representa um bloco de comandos com condição lógica E/OU.
    /// </summary>
    [IDClasseCodon("blocoComandos")]
    public class BlocoComandosCodon : ComandoAbstrato
    {
        #region Membros

        private bool m_ignorarEventos;

        #endregion

        #region Atributos

        /// <summary>
        /// Any value of condicao other than "E" (compared case-insensitively) is treated as OR.
        /// </summary>
        private bool CondicaoE
        {
            get { return string.Compare(m_condicao, "E", true) == 0; }
        }

        [SymeZa.AddIns.XMLAtributoString("condicao", "E")] private string m_condicao = "E";

        #endregion

        #region Construtores

        public BlocoComandosCodon()
        {
        }

        #endregion

        #region Sobreposições

        /// <summary>
        /// The handlers are attached once initialization is complete. Children that are not
        /// ComandoAbstrato are never watched.
        /// </summary>
        protected override void AoTerminarInicializacao()
        {
            base.AoTerminarInicializacao();
            for (int i = 0; i < Filhos.Count; i++)
            {
                if (Filhos[i] is ComandoAbstrato)
                {
                    (Filhos[i] as ComandoAbstrato).AoExecutar += new EventHandler(comandoFilho_AoExecutar);
                }
            }
        }

        protected override object ExecutarComando()
        {
            // Children fire AoExecutar while they run. The flag stops the block recomputing after
            // every single child, so it recomputes once at the end.
            m_ignorarEventos = true;

            // The table lives for one block run only, so a macro runs at most once per host
            // function name within this run.
            Hashtable historico = new Hashtable();
            
            for (int i = 0; i < Filhos.Count; i++)
            {
                if (Filhos[i] is ComandoAbstrato)
                {
                    if (Filhos[i] is ComandoMacroCodon)
                    {
                        (Filhos[i] as ComandoMacroCodon).ExecutaComHistorico(historico);
                    }
                    else
                    {
                        (Filhos[i] as ComandoAbstrato).Executa();
                    }
                }
            }

            m_ignorarEventos = false;
            // Fires the block's own event only when the combined value first appears or differs
            // from the last one.
            AtualizarUltimoResultado();

            return UltimoResultado;
        }

        #endregion

        #region Eventos

        private void comandoFilho_AoExecutar(object sender, EventArgs e)
        {
            if (m_ignorarEventos)
            {
                return;
            }

            AtualizarUltimoResultado();
        }

        private void AtualizarUltimoResultado()
        {
            bool resultado = ObterResultado();
            // A null previous result counts as a change, so the first computation always stores
            // the value and fires the event.
            if (UltimoResultado == null || (resultado != (bool) UltimoResultado))
            {
                UltimoResultado = resultado;
                DispararEventoAoExecutar();
            }
        }

        #endregion

        #region Métodos Privados

        private bool EhComandoValido(SymeZa.AddIns.Codons.ICodon codon)
        {
            if (!(codon is ComandoAbstrato))
                return false;

            ComandoAbstrato comando = codon as ComandoAbstrato;

            // Children whose last result is not a bool, including ones that have not run yet, are
            // left out of the combination.
            if (!(comando.UltimoResultado is bool))
                return false;

            return true;
        }

        private bool ObterResultado()
        {
            // The start value is the identity of the operation, so with no valid children AND
            // gives true and OR gives false.
            bool resultado = CondicaoE;

            for (int i = 0; i < Filhos.Count; i++)
            {
                if (EhComandoValido(Filhos[i]))
                {
                    bool v = (bool) (Filhos[i] as ComandoAbstrato).UltimoResultado;
                    // Example with AND and children true, false, null: true stays true, false
                    // makes it false, and null is skipped, so the result is false. With OR and
                    // children false, true, the result becomes true and stays true.
                    if (CondicaoE)
                    {
                        if (!resultado)
                            resultado = false;
                        else
                            resultado = v;
                    }
                    else
                    {
                        if (resultado)
                            resultado = true;
                        else
                            resultado = v;
                    }
                }
            }

            return resultado;
        } 

        #endregion
    }
}
