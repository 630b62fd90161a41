using System;
using System.Windows.Forms;
using SymeZa.XML;

namespace SymeZa.Comando.Atalhos
{
    /// <summary>
    /// Monta uma <see cref="CombinacaoTeclas"/> a partir de um <see cref="Nodo"/>,
    /// ou da junção de um evento de teclado.
    /// </summary>
    public class CombinacaoTeclasFactory
    {
        #region Constantes
        private const string Y = "Y";
        #endregion

        #region Construtores

        public CombinacaoTeclasFactory()
        {
        }

        #endregion

        /// <summary>
        /// Fabrica uma <see cref="CombinacaoTeclas"/> usando um <see cref="Nodo"/>.
        /// </summary>
        /// <param name="nodo">
        /// Nodo <see cref="SymeZa.XML.Nodo"/> contendo a combinação de teclas.
        /// </param>
        /// <param name="editavel">
        /// Informa se a combinação é editável, ou se deve ser bloqueada.
        /// </param>
        /// <returns>Uma instancias de <see cref="CombinacaoTeclas"/>, null caso nodo seja nulo.</returns>
        public CombinacaoTeclas Fabricar(Nodo nodo, bool editavel)
        {
            if (nodo == null)
            {
                return null;
            }

            CombinacaoTeclas comb = new CombinacaoTeclas();

            // Verifica se o nodo tem o atributo Ctrl
            if (nodo.Atributos.Exists("Ctrl"))
            {
                // Only "Y", in any case, turns the modifier on. A missing attribute leaves its
                // default.
                comb.Ctrl = (string.Compare(nodo.Atributos["Ctrl"].Valor, "Y", true) == 0);
            }

            // Verifica se o nodo tem o atributo alt
            if (nodo.Atributos.Exists("Alt"))
            {
                comb.Alt = (string.Compare(nodo.Atributos["Alt"].Valor, "Y", true) == 0);
            }

            // Verifica se o nodo tem o atributo shift
            if (nodo.Atributos.Exists("Shift"))
            {
                comb.Shift = (string.Compare(nodo.Atributos["Shift"].Valor, "Y", true) == 0);
            }

            // Verifica se o nodo tem o atributo key
            if (nodo.Atributos.Exists("key"))
            {
                // A key name is parsed without regard to case, for example "f5" becomes Keys.F5.
                // An unknown name throws.
                comb.Tecla = ObterTecla(nodo.Atributos["key"].Valor);
            }

            // Seta a entrada editavel
            comb.Editavel = editavel;

            return comb;
        }

        /// <summary>
        /// Fabrica uma <see cref="CombinacaoTeclas"/> usando um <see cref="KeyEventArgs"/>.
        /// </summary>
        /// <param name="e">
        /// Evento <see cref="KeyEventArgs"/> que desencadeou este método.
        /// </param>
        /// <returns>
        /// Uma instância de <see cref="CombinacaoTeclas"/> ou null, caso o evento for nulo.
        /// </returns>
        public CombinacaoTeclas Fabricar(KeyEventArgs e)
        {
            if (e == null)
            {
                return null;
            }

            CombinacaoTeclas teclas = new CombinacaoTeclas();

            teclas.Alt = e.Alt;
            teclas.Ctrl = e.Control;
            teclas.Shift = e.Shift;
            teclas.Tecla = e.KeyCode;
            // Combinations taken from the keyboard are always editable.
            teclas.Editavel = true;

            return teclas;
        }

        private Keys ObterTecla(string tecla)
        {
            return (Keys) Enum.Parse(typeof (Keys), tecla, true);
        }
    }
}
