using System.Collections.Generic;

namespace MelreNia
{
    public class PacoteColecao : List<Pacote>
    {
    }
}
