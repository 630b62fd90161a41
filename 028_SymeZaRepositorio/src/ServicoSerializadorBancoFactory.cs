/*
 * Chooses the storage service for a location: Registry gets ServicoSerializadorBancoRegistro and
 * every other value gets the encrypted-file service. The repository is attached to the service
 * before it is returned.
 */
using System.Windows.Forms;

namespace SymeZa.Repositorio
{
    public class ServicoSerializadorBancoFactory
    {
        public ServicoSerializadorBancoFactory()
        {

        }

        public ServicoSerializadorBancoAbstrato Fabricar(eLocalizacaoRegistro localizacao, string idBanco, Repositorio repositorio)
        {
            ServicoSerializadorBancoAbstrato servico = null;
            switch (localizacao)
            {
                default:
                    servico = new ServicoSerializadorBancoArquivoComNomeCifrado();
                    break;
                case SymeZa.Repositorio.eLocalizacaoRegistro.Registry:
                    servico = new ServicoSerializadorBancoRegistro();
                    break;
            }
            // Must be set before use, because the file service resolves its folders through this
            // repository.
            servico.Repositorio = repositorio;

            return servico;
        }
    }
}
