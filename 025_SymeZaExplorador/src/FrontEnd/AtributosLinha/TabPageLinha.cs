/*
 * One tab page holding a version box and a revision box with their labels, bound to a single
 * version-attributes entry. The constructor lays the controls out at fixed positions and then
 * overwrites the default label captions with translated text. Aplicar copies both boxes back into
 * the entry, so AtributosVersao must be assigned before it is called.
 */
using System.Windows.Forms;
using System.Drawing;
using SymeZa.Janelas;
using SymeZa.Globalizacao;

namespace SymeZa.Explorador.FrontEnd.AtributosLinha
{
    public class TabPageLinha : TabPage
    {
        Label m_lVersao;
        Label m_LRevisao;
        TextBox m_txtVersao;
        TextBox m_txtRevisao;

        AtributosVersao m_atributosVersao;

        #region [ Propriedades ]
        public TextBox TxtVersao
        {
            get { return m_txtVersao; }
            set { m_txtVersao = value; }
        }

        public TextBox TxtRevisao
        {
            get { return m_txtRevisao; }
            set { m_txtRevisao = value; }
        }

        public AtributosVersao AtributosVersao
        {
            get { return m_atributosVersao; }
            set { m_atributosVersao = value; }
        }
        #endregion [ Propriedades ]

        #region [ Construtor ]

        public TabPageLinha()
            : base()
        {
            InicializarComponentes();
            // Translate must run after InicializarComponentes because it writes to the labels
            // created there.
            Translate();
        }
        #endregion [ Construtor ]

        #region [ Metodos ]

        private void Translate()
        {
            m_lVersao.Text = Translator.Translate("${window_LibraryReindex:lblVersion}");
            m_LRevisao.Text = Translator.Translate("${window_LibraryReindex:lblRevision}");
        }

        private void InicializarComponentes()
        {
            #region [ Label Revisão ]

            m_LRevisao = new Label();
            // Labels sit at X 50 and boxes at X 110. The version row is at Y 18 to 20 and the
            // revision row at Y 43 to 45, so version appears above revision.
            m_LRevisao.Bounds = new Rectangle(50, 45, 70, 20);
            m_LRevisao.Text = "Revisão";

            #endregion [ Label Revisão ]

            #region [ Label Versão ]
            m_lVersao = new Label();
            m_lVersao.Bounds = new Rectangle(50, 20, 70, 20);
            m_lVersao.Text = "Versão";
            #endregion [ Label Versão ]

            #region [ TextBox Revisao ]
            m_txtRevisao = new TextBox();
            m_txtRevisao.Bounds = new Rectangle(110, 43, 120, 20);
            // Tab order puts the version box (0) before the revision box (1).
            m_txtRevisao.TabIndex = 1;
            #endregion [ TextBox Revisao ]

            #region [ txtVersao ]

            m_txtVersao = new TextBox();

            m_txtVersao.Bounds = new Rectangle(110, 18, 120, 20);
            m_txtVersao.TabIndex = 0;
            #endregion [ txtVersão ]

            this.Controls.Add(m_txtRevisao);
            this.Controls.Add(m_txtVersao);
            this.Controls.Add(m_LRevisao);
            this.Controls.Add(m_lVersao);
            

        }

        public void Aplicar()
        {
            // Writes whatever the user typed, including empty text, without any checks.
            this.AtributosVersao.Versao = m_txtVersao.Text;
            this.AtributosVersao.Revisao = m_txtRevisao.Text;
        }

        #endregion [ Metodos ]
    }
}
