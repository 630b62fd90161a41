/*
 * Loads the shortcut definitions for a language and maps each key combination to the command
 * definitions bound to it. Incoming key events are turned into a CombinacaoTeclas and the matching
 * commands are run. The class is its own equality comparer for that map. The two configuration
 * dialogs save the edited collection, clear the shortcuts the user removed, and then rebuild the
 * map with RecarregarAtalhos. The map and the loaded language are shared state: every load clears
 * and rebuilds the map.
 */
#region Importacoes

using System.Collections.Generic;
using System.Windows.Forms;
using SymeZa.Globalizacao;
using SymeZa.VSA;

#endregion

namespace SymeZa.Comando.Atalhos
{
    public class GestorAtalhos : IEqualityComparer<CombinacaoTeclas>
    {
        #region Constantes

        public const string CAMINHOCOMANDOS = "formPrincipal/comandos";

        #endregion

        #region Atributos

        private ComandoAtalhoColecao m_comandosAtalho;

        private Idioma m_idiomaCarregado;

        /// <summary>
        /// One key combination can map to several commands, and all of them run, in load order,
        /// when it is pressed.
        /// </summary>
        private Dictionary<CombinacaoTeclas, List<ComandoDefinicaoCodon>> m_atalhos;

        #endregion

        #region Construtores

        public GestorAtalhos() : this( false )
        {

        }

        public GestorAtalhos( bool carregarAtalhos )
        {
            // Passing this makes the dictionary hash and compare keys with the GetHashCode and
            // Equals defined at the end of the class.
            m_atalhos = new Dictionary<CombinacaoTeclas, List<ComandoDefinicaoCodon>>( this );

            if ( carregarAtalhos )
            {
                CarregarAtalhos();
            }
        }

        #endregion

        #region Propriedades

        /// <summary>
        /// Loads lazily with the current language the first time it is read. It can still return
        /// null if no current language is set, because CarregarAtalhos returns early on a null
        /// language.
        /// </summary>
        public ComandoAtalhoColecao ComandosAtalho
                {
            get
            {
                if ( m_comandosAtalho == null )
                {
                    CarregarAtalhos();
                }
                return m_comandosAtalho;
            }
        }

        #endregion

        #region Métodos Públicos

        public void CarregarAtalhos()
        {
            CarregarAtalhos( GestorIdiomas.GetGestorIdiomas().IdiomaAtual );
        }

        /// <summary>
        /// A null language leaves the map, the loaded collection and the remembered language as
        /// they were.
        /// </summary>
        public void CarregarAtalhos( Idioma idioma )
        {
            if ( idioma == null )
                return;

            m_idiomaCarregado = idioma;
            // Clearing before loading means a combination left over from the previous language
            // cannot keep pointing at stale commands.
            m_atalhos.Clear();

            m_comandosAtalho = new ServicoArquivosAtalhos().CarregarAtalhosLocais( idioma );

            AssociarAtalhos();
        }

        /// <summary>
        /// Reloads the language that was last loaded, not the current one. It falls back to the
        /// current language only when nothing has been loaded yet.
        /// </summary>
        public void RecarregarAtalhos()
        {
            if ( m_idiomaCarregado != null )
            {
                CarregarAtalhos( m_idiomaCarregado );
                return;
            }

            CarregarAtalhos();
        }

        public void ConfigurarTeclasAtalhoLocais()
        {
            // Carrega formulario
            FormAtalhos frm = new FormAtalhos( CAMINHOCOMANDOS, ComandosAtalho, true );

            // Exibe formulário
            DialogResult dr = frm.ShowDialog();

            // Se ocorreu tudo bem..
            if ( dr == DialogResult.OK )
            {
                // Salva a coleção de comandos de atalho atual.
                new ServicoArquivosAtalhos().SalvarAtalhosPastaLocal( frm.ComandosAtalho );
                // Setting Atalho to null raises each removed command's change event before the map
                // is rebuilt from the saved files.
                RemoverAtalhos( frm.AtalhosRemovidos );
                RecarregarAtalhos();
            }
        }

        public void ConfigurarTeclasAtalhoPrograma()
        {
            // O formulario pergunta o idioma que quer configurar, e mostra a GRID de acordo.
            FormAtalhoIdioma frmAtalhoIdioma = new FormAtalhoIdioma();

            // Cancelling the language choice ends the method without opening the grid or saving
            // anything.
            if ( frmAtalhoIdioma.ShowDialog() != DialogResult.OK )
                return;

            // Carrega formulario
            FormAtalhos frm = new FormAtalhos( CAMINHOCOMANDOS, new ServicoArquivosAtalhos().CarregarAtalhosIdioma( frmAtalhoIdioma.IdiomaSelecionado ), false, frmAtalhoIdioma.StringSelecionada );

            // Exibe formulário
            DialogResult dr = frm.ShowDialog();

            // Se ocorreu tudo bem..
            if ( dr == DialogResult.OK )
            {
                // Salva a coleção de comandos de atalho atual.
                new ServicoArquivosAtalhos().SalvarAtalhosIdioma( frm.ComandosAtalho, frmAtalhoIdioma.IdiomaSelecionado );
                RemoverAtalhos( frm.AtalhosRemovidos );
                // The reload uses the language loaded earlier, which may differ from the language
                // just saved here.
                RecarregarAtalhos();
            }

        }

        public CombinacaoTeclas MontarCombinacaoTeclas( KeyEventArgs e )
        {
            // Events that fail CombinacaoTeclas' validity check give null, so callers treat them
            // as "no shortcut".
            if ( !CombinacaoTeclas.EhCombinacaoTeclasValida( e ) )
            {
                return null;
            }
            return new CombinacaoTeclasFactory().Fabricar( e );
        }

        public void ExecutarAtalho( KeyEventArgs e )
        {
            CombinacaoTeclas comb = MontarCombinacaoTeclas( e );
            if ( comb == null )
            {
                return;
            }

            // The active document is read from the VSA runtime, and the extra filter below applies
            // only when it supports shortcuts and is editing text.
            IComAtalho inv = VSARuntime.GetRuntime().ObterInstanciaObjeto( "documentoAtual" ) as IComAtalho;

            if ( inv != null && inv.TemEdicaoTexto )
            {
                // While text is being edited, a key whose numeric code is outside 112 to 123 is
                // passed to the editor unless Ctrl or Alt is held. For example, Shift+A returns
                // here, while Ctrl+A goes on to the lookup.
                if( (System.Convert.ToInt32(comb.Tecla) <  112 || System.Convert.ToInt32(comb.Tecla) > 123) )
                {
                    if ( !comb.Ctrl && !comb.Alt )
                    {
                        return;
                    }
                }
            }

            // The lookup matches on the key code through GetHashCode and on the modifier flags
            // through Equals.
            if ( m_atalhos.ContainsKey( comb ) )
            {
                ExecutarAtalho( e, m_atalhos[ comb ] );
            }
        }

        #endregion

        #region Metodos Privados

        private void RemoverAtalhos( List<ComandoDefinicaoCodon> comandos )
        {
            foreach ( ComandoDefinicaoCodon comando in comandos )
            {
                comando.Atalho = null;
            }
        }

        /// <summary>
        /// AssociarAtalhoAoComandoDefinicao runs first for each entry, then each of its
        /// combinations is added to the map. A shared combination accumulates every command that
        /// uses it.
        /// </summary>
        private void AssociarAtalhos()
        {
            foreach ( ComandoAtalho atalho in m_comandosAtalho )
            {
                atalho.AssociarAtalhoAoComandoDefinicao();

                foreach ( CombinacaoTeclas comb in atalho.CombinacoesTeclas )
                {
                    if ( !m_atalhos.ContainsKey( comb ) )
                    {
                        m_atalhos[ comb ] = new List<ComandoDefinicaoCodon>();
                    }
                    m_atalhos[ comb ].Add( atalho.ComandoDefinicao );
                }
            }
        }

        /// <summary>
        /// Each command is logged before it runs. The log uses its shortcut text, or its path when
        /// it has no shortcut.
        /// </summary>
        private void ExecutarAtalho( KeyEventArgs e, List<ComandoDefinicaoCodon> comandos )
        {
            foreach ( ComandoDefinicaoCodon comando in comandos )
            {
                string atalho = comando.Atalho != null ? comando.Atalho.ToString() : comando.Caminho;
                Symeza.Usability.Logs.LogsManager.GetLogsManager().AddLogAction((Symeza.Usability.Logs.eLocalization.comando), atalho, comando.Extensao.CaminhoCompleto);

                comando.Executa();
            }
        }

        #endregion

        #region IEqualityComparer<CombinacaoTeclas> Members

        /// <summary>
        /// Only the Alt, Ctrl and Shift flags are compared here. The key itself reaches the
        /// comparison through GetHashCode, so two combinations with the same key and modifiers
        /// count as the same map key.
        /// </summary>
        public bool Equals( CombinacaoTeclas x, CombinacaoTeclas y )
        {
            if ( x.Alt != y.Alt )
            {
                return false;
            }

            if ( x.Ctrl != y.Ctrl )
            {
                return false;
            }

            if ( x.Shift != y.Shift )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The hash is the key code alone. Combinations that differ only in modifiers share a hash,
        /// and Equals tells them apart.
        /// </summary>
        public int GetHashCode( CombinacaoTeclas obj )
        {
            return (int) obj.Tecla;
        }

        #endregion
    }
}
