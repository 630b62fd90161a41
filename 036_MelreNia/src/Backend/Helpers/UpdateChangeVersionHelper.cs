using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using SymeZa;
using Zentato.Safety.IO.Model;
using MelreNia.WSAtualizadorMelreNia;

namespace MelreNia.Backend.Helpers
{
  /// <summary>
  /// Helper para operações das atulizações
  /// </summary>
  public static class UpdateChangeVersionHelper
  {
    private const string DESATUALIZADOSARQUIVOS = "desatualizados.arquivos";
    private const string ITEM = "ITEM";
    private const string NOME = "NOME";
    private const string DESTINOLOCAL = "DESTINOLOCAL";
    private const string RELATIVEPATHUPDATE = @"Program\bin\";

    /// <summary>
    /// Faz o donwload
    /// </summary>
    /// <param name="tempPath">Caminho do temporario</param>
    /// <param name="zentatoPath">Caminho da versão do zentato instalado na máquina do usuário</param>
    public static void DownloadNewUpdate(string tempPath, string zentatoPath)
    {
      // The update service is queried here and again below for the URL, so each run makes two
      // requests.
      if (!UpdateChangeVersionHelper.IsToDownloadNewMelreNia(tempPath, zentatoPath))
      {
        return;
      }

      // Recria a pasta para backup e para descompactar
      var upTempPath = Path.Combine(Path.GetTempPath(), "pu_au");
      // The staging folder in the system temp directory is wiped so files from an earlier run are
      // not copied again.
      if (Directory.Exists(upTempPath)) Directory.Delete(upTempPath, true);

      // Pega a URL do arquivo.
      var urlUpdate = UpdateChangeVersionHelper.GetNewMelreNia(UpdateChangeVersionHelper.GetZentatoVersion(tempPath).ToString());

      // Faz o download
      if (UpdateChangeVersionHelper.Download(urlUpdate, upTempPath))
      {
        // Descompacta a atualização
        UpdateChangeVersionHelper.Descompress(urlUpdate, upTempPath);
        // Listed after Descompress has deleted the archive, so only the extracted files are copied
        // and then registered. Copying runs before registering.
        var updateFiles = new DirectoryInfo(upTempPath).GetFiles("*.*", SearchOption.AllDirectories);

        // Move os arquivos para o DorneVo faz o backup.
        UpdateChangeVersionHelper.CopyFiles(updateFiles, tempPath, upTempPath);

        // Adiciona na lista de arquivos a serem atualizados
        UpdateChangeVersionHelper.InsertNewFilesInList(tempPath, updateFiles, upTempPath);
      }
    }

    /// <summary>
    /// Verifica se as download deve ser feito
    /// </summary>
    /// <param name="tempPath">Caminho do temporario</param>
    /// <param name="zentatoPath">Caminho da versão do zentato instalado na máquina do usuário</param>
    /// <returns>True caso deva ser feito o download</returns>
    private static bool IsToDownloadNewMelreNia(string tempPath, string zentatoPath)
    {
      var newZentatoVersion = GetZentatoVersion(tempPath);
      var currentZentatoVersion = GetZentatoVersion(zentatoPath);

      // Download is wanted when tempPath has a version file that differs from the installed one,
      // or the install has none, and the service returns a URL. Both branches require
      // newZentatoVersion, so ToString below never runs on null.
      return ((newZentatoVersion != null && currentZentatoVersion != null && !newZentatoVersion.IsEqual(currentZentatoVersion))
        || (newZentatoVersion != null && currentZentatoVersion == null))
        && !string.IsNullOrEmpty(UpdateChangeVersionHelper.GetNewMelreNia(newZentatoVersion.ToString()));
    }

    private static string GetZentatoVersionPath(string rootPath)
    {
      var path = Path.Combine(rootPath, @"Program\bin\zentato.version");
      if (!File.Exists(path))
      {
        return null;
      }

      return path;
    }

    /// <summary>
    /// Null when rootPath has no Program\bin\zentato.version.
    /// </summary>
    private static ZentatoVersion GetZentatoVersion(string rootPath)
    {
      var path = UpdateChangeVersionHelper.GetZentatoVersionPath(rootPath);
      if (path == null) return null;

      var file = new FileInfo(path);
      if (!file.Exists) return null;

      var zentatoVersion = new ZentatoVersion(file);
      return zentatoVersion;
    }

    /// <summary>
    /// Consulta nova URL de download
    /// </summary>
    /// <param name="zentatoVersion">Versão do Zentato</param>
    /// <returns>Url de download</returns>
    private static string GetNewMelreNia(string zentatoVersion)
    {
      // Every failure ends in the outer catch and yields an empty string, which callers treat as
      // no update. This includes proxy setup, a missing serial number and a service error rethrown
      // below.
      var urlUpdate = string.Empty;

      try
      {
        var version = Assembly.GetExecutingAssembly().GetName().Version.ToString(4);

        ServicoAtualizadorMelreNia serviceUp = null;
        try
        {

          serviceUp = new ServicoAtualizadorMelreNia();
          serviceUp.Proxy = GestorConfiguracoes.GetGestor().GetConfiguracaoProxy();
        }
        catch
        {
          return urlUpdate;
        }

        try
        {
          var serial = GestorConfiguracoes.GetGestor().Configuracoes["serialNumber"];
          if (string.IsNullOrEmpty(serial))
          {
            throw new Exception("Consultando servico. #SNull");
          }

          urlUpdate = serviceUp.ObterAtualizacaoMelreNia(serial, version, zentatoVersion);
        }
        catch (Exception ex)
        {
          throw new Exception("Consultando servico", ex);
        }

        return urlUpdate;
      }
      catch
      {
        return urlUpdate;
      }
    }

    /// <summary>
    /// Faz download .zip
    /// </summary>
    /// <param name="fileUrl">Endreço onde está o arquivo</param>
    /// <param name="tempPath"></param>
    /// <returns>True caso sucesso.</returns>
    private static bool Download(string fileUrl, string tempPath)
    {
      var downloader = new Downloader();
      downloader.Itens.Add(fileUrl);
      downloader.PastaDestino = tempPath;
      return downloader.Download();
    }

    /// <summary>
    /// Descopmacta .zip 
    /// </summary>
    /// <param name="fileUri">Caminho do link</param>
    /// <param name="tempPath">Caminho aonde o arquivo será descompactado</param>
    private static void Descompress(string fileUri, string tempPath)
    {
      // The archive name is the URL's last segment, which is where Download saved it. A URL ending
      // in /pkg.zip is read from tempPath\pkg.zip.
      var compressFile = fileUri.Substring(fileUri.LastIndexOf("/") + 1);
      compressFile = Path.Combine(tempPath, compressFile);

      if (!Directory.Exists(tempPath))
      {
        Directory.CreateDirectory(tempPath);
      }

      Zip.Descompactar(compressFile, tempPath);
      // The archive is removed after extraction so it is not picked up as an update file.
      File.Delete(compressFile);
    }

    /// <summary>
    /// Adiciona os arquivos na lista de dado para atualização
    /// </summary>
    /// <param name="tempPath">Caminho para o temporario do update</param>
    /// <param name="files">Arquivos a ser backup</param>
    /// <param name="upTempPath">Caminho para o temporario dos arquivos descompactados</param>
    private static void InsertNewFilesInList(string tempPath, FileInfo[] files, string upTempPath)
    {
      // When the list file is absent, the files stay copied but are not registered for update.
      var path = Path.Combine(tempPath, DESATUALIZADOSARQUIVOS);
      if (!File.Exists(path))
      {
        return;
      }

      var xml = XElement.Load(path);
      foreach (var file in files)
      {
        // Each entry keeps the file's folder relative to upTempPath under Program\bin\. For
        // example, pu_au\x\a.dll gives NOME a.dll and DESTINOLOCAL Program\bin\x, and a file at
        // the root gives Program\bin\.
        var setupPathItem = file.Directory.FullName.Replace(upTempPath, "");
        if (setupPathItem.StartsWith("\\"))
        {
          setupPathItem = setupPathItem.Remove(0, 1);
        }

        setupPathItem = RELATIVEPATHUPDATE + setupPathItem;
        xml.Add(new XElement(ITEM,
          new XAttribute(NOME, file.Name),
          new XAttribute(DESTINOLOCAL, setupPathItem)));
      }
      // Entries are only appended. An existing entry for the same file is not looked for, so a
      // rerun adds it again.
      xml.Save(path);
    }

    /// <summary>
    /// Copia os arquivos para pasta do zentato.
    /// </summary>
    /// <param name="updateFiles">Arquivos da atualização</param>
    /// <param name="tempPath">Caminho do zentato</param>
    /// <param name="upTempPath">Caminho dos arquivos da atualização</param>
    private static void CopyFiles(FileInfo[] updateFiles, string tempPath, string upTempPath)
    {
      // Mirrors the extracted tree into tempPath\Program\bin\, overwriting existing files. For
      // example, pu_au\x\a.dll goes to tempPath\Program\bin\x\a.dll.
      foreach (var file in updateFiles)
      {
        // Ajusta o caminho da cópia.
        var setupPathItem = file.Directory.FullName.Replace(upTempPath, "");
        if (setupPathItem.StartsWith(@"\"))
        {
          setupPathItem = setupPathItem.Remove(0, 1);
        }
        // Compõe o caminho do arquivo descompactado.
        setupPathItem = Path.Combine(tempPath, RELATIVEPATHUPDATE + setupPathItem);
        // Compõe o nome do arquivo que será copiado.
        var fileName = Path.Combine(setupPathItem, file.Name);

        // Cria o diretório se não existe.
        if (!Directory.Exists(setupPathItem))
        {
          Directory.CreateDirectory(setupPathItem);
        }

        // Copia o arquivo.
        file.CopyTo(fileName, true);
      }
    }
  }
}
