using System;
using System.Collections.Generic;

namespace MelreNia
{
    /// <summary>
    /// Configurações por chave (sem diferenciar maiúsculas): uma chave ausente é lida como null, e
    /// incluir uma chave que já existe troca o seu valor.
    /// </summary>
    public class ConfiguracoesColecao : Dictionary<string, string>
    {
        public ConfiguracoesColecao()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        public new string this[string chave]
        {
            get
            {
                string valor;
                TryGetValue(chave, out valor);
                return valor;
            }
            set { base[chave] = value; }
        }

        public new void Add(string chave, string valor)
        {
            base[chave] = valor;
        }
    }
}
