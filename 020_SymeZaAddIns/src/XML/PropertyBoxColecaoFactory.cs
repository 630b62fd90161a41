using System;
using System.Reflection;

namespace SymeZa.AddIns.XML
{
    public class PropertyBoxColecaoFactory
    {
        #region Construtor...

        public PropertyBoxColecaoFactory()
        { 
        }

        #endregion

        /// <summary>
        /// Gathers property entries from the type and each base type, stopping before object.
        /// </summary>
        public PropertyBoxColecao Fabricar(Type type)
        {
            PropertyBoxColecao resultado = new PropertyBoxColecao();
            PropertyBoxFactory propertyBoxFactory = FactoryPool.ObterFactory(typeof(PropertyBoxFactory)) as PropertyBoxFactory;
            Type ultimo = typeof(object);
            // Stops at object, so its own members are never listed.
            while (type !=ultimo)
            {
                // Without binding flags this returns public instance and static properties,
                // inherited ones included.
                PropertyInfo[] pros = type.GetProperties();
                foreach (PropertyInfo info in pros)
                {
                    resultado.Add(propertyBoxFactory.Fabricar(info));
                }
                type = type.BaseType;
            }
            return resultado;
        }
    }
}
