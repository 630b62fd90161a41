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
                // Returns public instance and static properties declared on this level only,
                // inherited ones are picked up when the loop reaches their base type.
                PropertyInfo[] pros = type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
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
