using System;
using MelreNia.WSMelreNia;

namespace MelreNia
{
    /// <summary>
    /// Os eventos do atualizador, do downloader e do copiador.
    /// </summary>
    public delegate void ConcluirAtualizacaoHandler(int arquivosBaixados, int totalArquivos, int totalBytes, bool reiniciarSymeza);

    public delegate void CancelarDownloadHandler();

    public delegate void FalharAutenticacaoHandler(Resposta resposta);

    public delegate void IniciarDownloadArquivoHandler(ItemDownloader itemDownloader);

    public delegate void ConcluirDownloadArquivoHandler(ItemDownloader itemDownloader);

    public delegate void TransferirDadosHandler(ItemDownloader itemDownloader, int bytesBaixados, int bytesTotal);

    public delegate void CarregarPacoteHandler(Pacote pacote);

    public delegate void DescompactarArquivoHandler(ItemDownloader itemDownloader);

    public delegate void FalharDownloadHandler(ItemDownloader itemDownloader, Exception excecao);

    public delegate void ConcluirDownloadPacotesHandler(PacoteColecao pacotes);

    public delegate void ConcluirMontagemListaHandler(int arquivosBaixados, int totalArquivos);

    public delegate void IniciarComparacaoArquivoHandler(string arquivo);

    public delegate void ConcluirComparacaoArquivoHandler(string arquivo, eResultadoComparacao resultado);

    public delegate void FalhaReaproveitarArquivosHandler(ItemDownloader itemDownloader, Exception excecao);

    public delegate void IniciarComparacaoPacoteHandler(Pacote pacote, int totalArquivos);

    public delegate void SistemSemAtualizacaoHandler(string endereco);

    public delegate void ConcluirDownloadHandler(int totalBaixado);
}
