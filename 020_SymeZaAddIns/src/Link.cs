/*
 * This extension stands in for the extension found at Caminho. Its AddIns, Filhos and CodonBox are
 * looked up through GestorAddIns on each read, without creating anything missing. Until the target
 * exists, add-ins registered on the link are held in a temporary collection and moved to the
 * target on the first successful lookup. The target's codon box is wrapped once in a CodonBoxLink
 * that points back to this link, and assignments to CodonBox are ignored.
 */
using System;
using SymeZa.AddIns.Codons;

namespace SymeZa.AddIns
{
    public class Link : Extensao
    {
        [XMLAtributoString("caminho", "", false)]
        string m_caminho;

        AddInColecao m_addInsTemp;
        SymeZa.AddIns.Codons.ICodonBox m_codonBox;

        public Link(string id)
            : base(id)
        {
        }

        public Link(string id, string caminho)
            : this(id)
        {
            // Assigned to the field directly, so this path does not go through the Str.Intern call
            // in the Caminho setter.
            m_caminho = caminho;
        }

        public string Caminho
        {
            get
            {
                return m_caminho;
            }
            set
            {
                m_caminho = Str.Intern(value);
            }
        }

        private object ObterPropriedade(ePropriedades propriedade)
        {
            // Resolved on every call with forcarProver false, so the result tracks the tree's
            // current state and is null while the target is absent.
            Extensao extensaoLinkada = GestorAddIns.GetGestorAddIns().ProverExtensao(Caminho);
            if (extensaoLinkada != null)
            {
                // Pending add-ins are copied to the target once, then the temporary list is
                // dropped so they are not added again.
                if (m_addInsTemp != null)
                {
                    foreach (AddIn addIn in m_addInsTemp.Values)
                    {
                        extensaoLinkada.AddIns.Add(addIn);
                    }
                    m_addInsTemp = null;
                }
                {
                    // Reading Codon starts the target's box. When the target's parent has a codon
                    // that implements IServiceProvider, that codon becomes the target codon's
                    // ServiceProvider on each lookup.
                    Codons.CodonAbstrato codonAbstrato = extensaoLinkada.Codon as Codons.CodonAbstrato;
                    Extensao extensaoPai = extensaoLinkada.Parent;
                    if (codonAbstrato != null && extensaoPai != null && extensaoPai.Codon != null && extensaoPai.Codon is IServiceProvider)
                    {
                        codonAbstrato.ServiceProvider = extensaoPai.Codon as IServiceProvider;
                    }

                    switch (propriedade)
                    {
                        case ePropriedades.AddIns:
                            return extensaoLinkada.AddIns;
                        case ePropriedades.CodonBox:
                            return extensaoLinkada.CodonBox;
                        case ePropriedades.Filhos:
                            return extensaoLinkada.Filhos;
                    }
                }
            }
            else
            {
                // With no target, AddIns returns the temporary collection while Filhos and
                // CodonBox give null, so callers must handle a null Filhos from a link.
                if (ePropriedades.AddIns == propriedade)
                {
                    if (m_addInsTemp == null)
                    {
                        m_addInsTemp = new AddInColecao();
                    }
                    return m_addInsTemp;
                }
            }
            return null;
        }

        public override AddInColecao AddIns
        {
            get
            {
                return ObterPropriedade(ePropriedades.AddIns) as AddInColecao;
            }
        }

        public override ExtensaoColecao Filhos
        {
            get
            {
                return ObterPropriedade(ePropriedades.Filhos) as ExtensaoColecao;
            }
        }

        internal override ICodonBox CodonBox
        {
            get
            {
                // The wrapper is created once, after the target has a box; until then every read
                // returns null and performs the lookup again.
                if (m_codonBox == null && ObterPropriedade(ePropriedades.CodonBox) != null)
                {
                    ICodonBox codonBox = ObterPropriedade(ePropriedades.CodonBox) as ICodonBox;
                    m_codonBox = new SymeZa.AddIns.Codons.CodonBoxLink(codonBox);
                    m_codonBox.Extensao = this;
                }
                return m_codonBox;
            }
            set
            {
            }
        }
        private enum ePropriedades
        {
            AddIns,
            Filhos,
            CodonBox
        }
    }
}
