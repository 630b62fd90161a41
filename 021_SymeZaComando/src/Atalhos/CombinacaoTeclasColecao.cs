/*
 * Keeps an ordered list of CombinacaoTeclas in which each entry appears once, as judged by the
 * list's own Contains. Every addition, whether single or from another collection, passes that
 * duplicate check and then raises OnCombinacaoTeclasAdicionada before the item is stored, so
 * handlers see the new item while the list still lacks it. Equality between two collections
 * ignores order. Clone builds a new collection of cloned entries.
 */
using System;
using System.Collections;

namespace SymeZa.Comando.Atalhos
{
    public class CombinacaoTeclasColecao : CollectionBase, ICloneable
    {
        private OnMudouCombinacoesTeclasHandler combinacaoTeclasAdicionada;

        public CombinacaoTeclas this[int index] { get { return (CombinacaoTeclas)List[index]; } }

        public CombinacaoTeclasColecao() { }

        public static bool operator ==(CombinacaoTeclasColecao combinacoesTeclas1, CombinacaoTeclasColecao combinacoesTeclas2)
        {
            if ((object)combinacoesTeclas1 == null)
                return (object)combinacoesTeclas2 == null;

            if ((object)combinacoesTeclas2 == null)
                return false;

            // When both are non-null, they are compared by content, so two distinct instances
            // holding the same entries are equal.
            return combinacoesTeclas1.MesmasTeclas(combinacoesTeclas2);
        }

        public static bool operator !=(CombinacaoTeclasColecao combinacoesTeclas1, CombinacaoTeclasColecao combinacoesTeclas2)
        {
            return !(combinacoesTeclas1 == combinacoesTeclas2);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Objects of other types fall back to the base comparison instead of returning false
            // directly.
            if (!(obj is CombinacaoTeclasColecao))
                return base.Equals(obj);

            return this == obj as CombinacaoTeclasColecao;
        }

        public event OnMudouCombinacoesTeclasHandler OnCombinacaoTeclasAdicionada
        {
            add { combinacaoTeclasAdicionada += value; }
            remove { combinacaoTeclasAdicionada -= value; }
        }

        private void DispararEvento(CombinacaoTeclas combinacaoTeclas)
        {
            if (combinacaoTeclasAdicionada != null)
            {
                combinacaoTeclasAdicionada(combinacaoTeclas);
            }
        }

        public void Add(CombinacaoTeclasColecao combinacoesTeclas)
        {
            if (combinacoesTeclas == null)
                return;

            // Each item goes through the single-item Add, so duplicates are skipped and one event
            // is raised per new entry.
            foreach (CombinacaoTeclas combinacaoTeclas in combinacoesTeclas)
                this.Add(combinacaoTeclas);
        }

        public void Add(CombinacaoTeclas combinacaoTeclas)
        {
            if (this.Contains(combinacaoTeclas))
                return;

            DispararEvento(combinacaoTeclas);

            this.List.Add(combinacaoTeclas);
        }

        public void Insert(int index, CombinacaoTeclas combinacaoTeclas)
        {
            if (this.Contains(combinacaoTeclas))
                return;

            // A negative index is ignored silently instead of reaching List.Insert.
            if (index < 0)
                return;

            DispararEvento(combinacaoTeclas);

            this.List.Insert(index, combinacaoTeclas);
        }

        public bool Contains(CombinacaoTeclas combinacaoTeclas)
        {
            return this.InnerList.Contains(combinacaoTeclas);
        }

        public void Remove(CombinacaoTeclas combinacaoTeclas)
        {
            if (!this.Contains(combinacaoTeclas))
                return;

            this.List.Remove(combinacaoTeclas);
        }

        private bool MesmasTeclas(CombinacaoTeclasColecao combinacoesTeclas)
        {
            // A count check plus one-way containment suffices because Add keeps entries unique.
            // For example, {A,B} against {B,A} gives 2 = 2 and both entries are found, so the
            // result is true; {A} against {A,B} fails on count.
            if (this.Count != combinacoesTeclas.Count)
                return false;

            foreach (CombinacaoTeclas combinacaoTeclas in this)
            {
                if (!combinacoesTeclas.Contains(combinacaoTeclas))
                    return false;
            }

            return true;
        }

        public object Clone()
        {
            var combinacoesTeclas = new CombinacaoTeclasColecao();
            foreach (CombinacaoTeclas combinacaoTeclas in this)
            {
                // The new collection has no subscribers yet, so cloning raises no events that
                // outside code receives.
                combinacoesTeclas.Add(combinacaoTeclas.Clone() as CombinacaoTeclas);
            }
            return combinacoesTeclas;
        }
    }
}
