/*
 * Decides whether a named filter is on, combining two stored values. The first is the list of
 * distributions a filter belongs to, kept under Recurso/SystemResources. The second is an optional
 * per-user boolean override, kept under User/SystemResources. The current distribution is read
 * once when the single instance is first built. Each filter's result is cached in a
 * case-insensitive dictionary on first query. The Setar and Remover methods write to the
 * repository and keep that cache in step. Changes made to the repository by other means are not
 * seen for filters already cached.
 */
using System;
using System.Collections.Generic;
using SymeZa.Repositorio;
using SymeZa.AddIns.Filtros.Frontend;
using SymeZa.Componentes.PasswordDialog;
using SymeZa.Registro;

namespace SymeZa.AddIns.Filtros
{
    public class GestorFiltros
    {
        private const string NOME = "Nome";
        private const string REGISTRO = "Registro";
        private const string DISTRIBUICAO = "Distribuicao";
        private const string SYSTEMRESOURCES = "SystemResources";

        #region Propriedades

        /// <summary>
        /// Valores dos filtros .NET.
        /// </summary>
        private Dictionary<string, Filtro> m_filtros;

        /// <summary>
        /// Obtém/define a Distribuição atual.
        /// </summary>
        /// <value>A Distribuição atual.</value>
        /// <returns>A Distribuição atual.</returns>
        private Distribuicoes m_distribuicao;

        /// <summary>
        /// Instância única do contexto do processo.
        /// </summary>
        private static GestorFiltros m_gestorFiltros;

        public Dictionary<string, Filtro> Filtros
        {
            get
            {
                return m_filtros;
            }
        }

        public Distribuicoes Distribuicao
        {
            get
            {
                return m_distribuicao;
            }
            private set
            {
                m_distribuicao = value;
            }
        }
        #endregion

        private GestorFiltros()
        {
            // Keys ignore case, so "Abc" and "abc" share one cached entry.
            m_filtros = new Dictionary<string, Filtro>(StringComparer.InvariantCultureIgnoreCase);

            // Read only here, since the private setter is never called. A later change to the
            // stored distribution needs a new process to take effect.
            m_distribuicao = ObterDistribuicaoSistema();
        }

        public static GestorFiltros GetGestorFiltros()
        {
            if (m_gestorFiltros == null)
            {
                m_gestorFiltros = new GestorFiltros();
            }
            return m_gestorFiltros;
        }


        /// <summary>
        /// Null or empty ids are always off. The first query builds the entry from the repository
        /// and caches it; later queries return the cached Valor.
        /// </summary>
        public bool VerificarFiltro(string idFiltro)
        {
            if (string.IsNullOrEmpty(idFiltro))
            {
                return false;
            }
            else if (Filtros.ContainsKey(idFiltro))
            {
                return Filtros[idFiltro].Valor;
            }

            Filtro estado = ObterEstadoFiltro(idFiltro);
            Filtros.Add(idFiltro, estado);
            return estado.Valor;
        }

        public void SetarEstadoFiltro(string idFiltro, bool? estado)
        {
            if (string.IsNullOrEmpty(idFiltro))
            {
                return;
            }
            else if (Filtros.ContainsKey(idFiltro))
            {
                // A null state clears the user override, both in the cache and in the repository
                // below.
                Filtros[idFiltro].Sistema = estado;
            }
            else
            {
                // A new entry starts from the distribution default only. The stored user value is
                // not read, since it is about to be overwritten.
                Filtro filtro = ObterFiltroPadraoDistribuicao(idFiltro);
                filtro.Sistema = estado;

                Filtros.Add(idFiltro, filtro);
            }


            // Runs after the cache is updated, in every non-empty case.
            SetarEstadoFiltro_Repositorio(idFiltro, estado);
        }

        public void SetarDistribuicoes(string idFiltro, Distribuicoes distribuicoes)
        {
            if (string.IsNullOrEmpty(idFiltro))
            {
                return;
            }
            
            // Written before the cache is touched, so that an uncached filter loaded in the else
            // branch reads back the list just stored.
            Repositorio.Repositorio.GetRepositorio().SetarValor(eLocalizacaoRegistro.Recurso, SYSTEMRESOURCES, idFiltro, distribuicoes);

            if (Filtros.ContainsKey(idFiltro))
            {
                // Same membership test as ObterEstadoFiltro_Distribuicao, applied to the new list.
                Filtros[idFiltro].Distribuicao = (Distribuicao & distribuicoes) == Distribuicao;
            }
            else
            {
                Filtros.Add(idFiltro, ObterEstadoFiltro(idFiltro));
            }
        }

        public Distribuicoes ObterDistribuicoes(string filtro)
        {
            if (!string.IsNullOrEmpty(filtro))
            {
                object valor = Repositorio.Repositorio.GetRepositorio().ObterValor(eLocalizacaoRegistro.Recurso, SYSTEMRESOURCES, filtro);

                // A missing value, or one stored as another type, counts as Distribuicoes.Nenhuma.
                if (valor is Distribuicoes)
                {
                    return (Distribuicoes)valor;
                }
            }
            return Distribuicoes.Nenhuma;
        }

        public void RemoverFiltro(string idFiltro)
        {
            // Both the distribution list and the user override are deleted, then the cached entry
            // is dropped.
            Repositorio.Repositorio.GetRepositorio().RemoverValor(eLocalizacaoRegistro.Recurso, SYSTEMRESOURCES, idFiltro);
            Repositorio.Repositorio.GetRepositorio().RemoverValor(eLocalizacaoRegistro.User, SYSTEMRESOURCES, idFiltro);

            if (Filtros.ContainsKey(idFiltro))
            {
                Filtros.Remove(idFiltro);
            }
        }

        public void MostrarFiltrosDistribuicao()
        {
            new FormFiltrosDistribuicao().ShowDialog();
        }

        public void MostrarFiltrosSistema()
        {
            string nomeSistema = Repositorio.Repositorio.GetRepositorio().ObterValor(eLocalizacaoRegistro.System, REGISTRO, NOME) as string;
            // The system name from System/Registro/Nome goes into
            // CalcularCodigoProtecaoDataSistema. The resulting code is passed to the password
            // dialog.
            string codigoRegistro = Registro.Registro.CalcularCodigoProtecaoDataSistema(nomeSistema);

            PasswordDialog dlgSenha = new PasswordDialog();

            bool yep = dlgSenha.ShowPassword(
                //Nome do Sistema
                "System: " + nomeSistema,
                //Aguardando Confirmação
                "Enter password",
                codigoRegistro, 
                true);

            // The system filter form opens only when ShowPassword returns true.
            if (yep)      // Correct Password
            {
                new FormFiltrosSistema().ShowDialog();
            }
        }

        /// <summary>
        /// The user's setting wins. The Recurso value is read only when the user has none.
        /// </summary>
        private Distribuicoes ObterDistribuicaoSistema()
        {
            object valor = Repositorio.Repositorio.GetRepositorio().ObterValor(eLocalizacaoRegistro.User, REGISTRO, DISTRIBUICAO);

            if (valor == null)
            {
                valor = Repositorio.Repositorio.GetRepositorio().ObterValor(eLocalizacaoRegistro.Recurso, REGISTRO, DISTRIBUICAO);
            }


            if (valor != null)
            {
                try
                {
                    // Case-insensitive parse of the stored text. Any parse failure is swallowed,
                    // and Nenhuma is returned.
                    return (Distribuicoes)Enum.Parse(typeof(Distribuicoes), valor.ToString(), true);
                }
                catch { }
            }

            return Distribuicoes.Nenhuma;
        }

        private Filtro ObterEstadoFiltro(string idFiltro)
        {
            Filtro estadoGlobal = ObterFiltroPadraoDistribuicao(idFiltro);

            object valor = ObterEstadoFiltro_Repositorio(idFiltro);
            // Only a stored bool overrides. Any other stored type leaves Sistema as the Filtro
            // constructor set it.
            if (valor is bool)
            {
                estadoGlobal.Sistema = (bool)valor;
            }

            return estadoGlobal;
        }

        private Filtro ObterFiltroPadraoDistribuicao(string idFiltro)
        {
            bool valor = ObterEstadoFiltro_Distribuicao(idFiltro);
            return new Filtro(valor);
        }

        private bool ObterEstadoFiltro_Distribuicao(string filtro)
        {
            Distribuicoes listaDistribuicoesFiltro = ObterDistribuicoes(filtro);
            // True when every bit of the current distribution is also in the filter's list. With
            // current 2: list 6 gives 2 & 6 = 2, so true; list 4 gives 0, so false. A current
            // value with no bits set passes every filter.
            return (Distribuicao & listaDistribuicoesFiltro) == Distribuicao;
        }

        private object ObterEstadoFiltro_Repositorio(string filtro)
        {
            return Repositorio.Repositorio.GetRepositorio().ObterValor(eLocalizacaoRegistro.User, SYSTEMRESOURCES, filtro);
        }

        private static void SetarEstadoFiltro_Repositorio(string filtro, bool? valor)
        {
            // A value writes the override; null deletes it, so the distribution default applies
            // again.
            if (valor.HasValue)
            {
                Repositorio.Repositorio.GetRepositorio().SetarValor(eLocalizacaoRegistro.User, SYSTEMRESOURCES, filtro, valor);
            }
            else
            {
                Repositorio.Repositorio.GetRepositorio().RemoverValor(eLocalizacaoRegistro.User, SYSTEMRESOURCES, filtro);
            }
        }
    }
}
