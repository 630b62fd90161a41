/*
 * Holds one search entry that CarregarCache reads back from a cache line: id, name, description,
 * image file, physical and virtual paths, group flag, tags and proposed value index. String fields
 * start empty, and Tags starts as an empty list created in the constructor.
 */
using System.Collections.Generic;

namespace SymeZa.Explorador.Localizar
{
    public class ItemCache
    {
        private string m_id = string.Empty;
        private string m_descricao = string.Empty;
        private string m_nome = string.Empty;
        /// <summary>
        /// Stays -1 when the line had no proposedValueIndex, meaning the entry was written for the
        /// item itself and not for one of its proposed values.
        /// </summary>
        private int m_indiceValorProposto=-1;
        private string m_arquivoImagem = string.Empty;
        private string m_caminhoVirtual = string.Empty;
        private string m_caminhoFisico = string.Empty;
        private bool m_ehGrupo = false;

        public ItemCache(){ Tags = new List<string>();
        }

        public string Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public string Descricao
        {
            get { return m_descricao; }
            set { m_descricao = value; }
        }

        public string Nome
        {
            get { return m_nome; }
            set { m_nome = value; }
        }

        public int IndiceValorProposto
        {
            get { return m_indiceValorProposto; }
            set { m_indiceValorProposto = value; }
        }

        public string ArquivoImagem
        {
            get { return m_arquivoImagem; }
            set { m_arquivoImagem = value; }
        }

        public string CaminhoVirtual
        {
            get { return m_caminhoVirtual; }
            set { m_caminhoVirtual = value; }
        }

        public string CaminhoFisico
        {
            get { return m_caminhoFisico; }
            set { m_caminhoFisico = value; }
        }

        public bool EhGrupo
        {
            get { return m_ehGrupo; }
            set { m_ehGrupo = value; }
        }

        public List<string> Tags { get; set; }
    }
}
