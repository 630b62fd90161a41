/*
 * Builds an explorer group from a Nodo. It loads the node, records its position, builds its child
 * items, refreshes the explorer lists and reads an optional ordering string. Groups are compared
 * by that ordering string, which is inherited from the nearest ancestor that has one. Errors
 * during loading are caught and sent as an unconformity notification instead of being thrown.
 */
#region using

using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using SymeZa.AddIns;
using SymeZa.Componentes;
using SymeZa.Explorador.Unconformities;
using SymeZa.Globalizacao;
using SymeZa.Utilitarios;
using SymeZa.VSA;
using SymeZa.XML;
using Symeza.Tags;
using System.Drawing.Imaging;

#endregion

namespace SymeZa.Explorador
{
    public class GrupoExp : ItemExplorador, INodoSerialize, IComparable<GrupoExp>
    {
        private ItemExploradorCollection m_filhos;
        private string m_stringOrdenacao;
        public GrupoExp(Nodo nodo, GrupoExp pai)
            : base(pai)
        {
            RecuperarDoNodo(nodo);
        }

        public ItemExploradorCollection Filhos
        {
            get { return m_filhos; }
            set { m_filhos = value; }
        }

        public string StringOrdenacao
        {
            // Walks up the parent chain. For example, a group with no string under a parent with
            // "B" yields "B". It returns null only when no ancestor has a non-empty value.
            get
            {
                if (!String.IsNullOrEmpty(m_stringOrdenacao))
                    return m_stringOrdenacao;
                if (Pai != null)
                    return Pai.StringOrdenacao;
                return null;
            }
        }

        protected override string ObterCaminhoImagem(string imageName, string caminhoArquivo)
        {
            // Image names resolve against the folder of the file the node was loaded from.
            if (!String.IsNullOrEmpty(caminhoArquivo))
                return Path.Combine(Path.GetDirectoryName(caminhoArquivo), imageName);
            return imageName;

        }

        public void RecuperarDoNodo(Nodo nodo)
        {
            try
            {
                if (nodo != null)
                {
                    Nodo temp = Carregar(nodo);

                    OrdemXml = nodo.Index;

                    // Child items come from the loaded node's "exploreritemcollection" entry, with
                    // this group as their parent.
                    Filhos = new ItemExploradorCollection(temp.Filhos["exploreritemcollection"], this);

                    //atualiza coleção, caso tenha novo item
                    ExploradorCtrl.GetExploradorCtrl().AlimentarListas(ExploradorCtrl.Instance.GetCaminhoCompleto(this, false), this);
                    Atributo atributo;
                    // "OrderString" is optional. Without it the field stays null and the getter
                    // falls back to the parent.
                    if (temp.Atributos.TryGet("OrderString", out atributo))
                    {
                        m_stringOrdenacao = atributo.Valor;
                    }
                }
            }
            catch (Exception err)
            {
                // The exception is not rethrown, so a failed load can leave Filhos unset.
                TryLoadGroupListLibrarySysUnconformity unconf = new TryLoadGroupListLibrarySysUnconformity(err, this);
                unconf.ItemID = this.Def;
                unconf.ParentPath = ExploradorCtrl.Instance.GetCaminhoCompleto(this.Pai, false);
                unconf.FilePath = nodo.CaminhoArquivo;
                Notification.Notificator.GetNotificator().SendUnconformityNotification(unconf);
                unconf = null;
            }
        }

        public Nodo SalvarParaNodo()
        {
            return null;
        }

        public int CompareTo(GrupoExp other)
        {
            // String.Compare orders null before any string, so groups with no ordering string
            // anywhere in their chain sort first.
            return String.Compare(StringOrdenacao, other.StringOrdenacao);

        }
    }

}
