/*
 * Describes one codon type found in an add-in assembly by its id, the AssemblyBox that holds it
 * and its reflected Type. ConstruirInstancia creates new codons of that type. The field and
 * property descriptions used for XML mapping are built by pooled factories on first read and then
 * cached.
 */
using System;
using SymeZa.AddIns.XML;
using SymeZa.AddIns.Codons;

namespace SymeZa.AddIns.Codons
{
	internal class TipoCodon
	{
		string m_id;
        AssemblyBox m_assemblyBox;
		Type m_type;
        
        FieldBoxColecao m_fields;
        PropertyBoxColecao m_properties;
        
		internal TipoCodon(string id, AssemblyBox assemblyBox, string classe, Type type)
		{
			m_id = id;
			m_assemblyBox = assemblyBox;
			m_type = type;
		}

		internal string ID
		{
			get
			{
				return m_id;
			}
		}

		internal AssemblyBox AssemblyBox
		{
			get
			{
				return m_assemblyBox;
			}
		}

		internal Type Type
		{
			get
			{
				return m_type;
			}
		}

		public ICodon ConstruirInstancia()
		{
			// Activator.CreateInstance needs a public parameterless constructor; the "as" cast
			// gives null when the type does not implement ICodon.
			return Activator.CreateInstance(Type) as ICodon;
		}

        internal FieldBoxColecao Fields
		{
			get
			{
				// Built once per TipoCodon, so every later read returns the same collection
				// without reflecting over the type again.
				if(m_fields == null)
				{
                    m_fields = (FactoryPool.ObterFactory(typeof(FieldBoxColecaoFactory)) as FieldBoxColecaoFactory).Fabricar(Type);
				}
				return m_fields;
			}
		}

        internal PropertyBoxColecao Properties
        {
            get
            {
                if (m_properties == null)
                {
                    m_properties = (FactoryPool.ObterFactory(typeof(PropertyBoxColecaoFactory)) as PropertyBoxColecaoFactory).Fabricar(Type);
                }
                return m_properties;
            }
        }

		public override string ToString() 
		{
			return Type.Name;
		}

	}
}
