/*
 * Stages a downloaded update in a temporary folder and records how it is to be installed. Finalize
 * unpacks the packages in place, writes each publication's file list and a merged
 * updateControlList.list, and writes an encrypted plugins control file. It then saves an
 * InstallationData of source-to-destination copy parameters as the "done" file in the temp folder.
 * HasDownloadedUpdate later reads that same file to decide whether a staged update is still
 * usable, and CleanTempFolder removes the staging area and leftover extraction folders.
 */
namespace SelroLin.Infrastructure.Helpers
{
  using SelroLin.Components;
  using SelroLin.Components.Enums;
  using SelroLin.Infrastructure.App;
  using SelroLin.Models;
  using SelroLin.Resources;
  using Symeza.Cryptography;
  using Symeza.DataAccess.Infrastructure;
  using Symeza.RepositoryReader;
  using System;
  using System.Collections.Generic;
  using System.IO;
  using File = System.IO.File;
  using System.Linq;
  using Zentato.Entities;
  using Zentato.Entities.Enums;
  using Zentato.Publication.Entities;
  using Zentato.Publication.Entities.Download;
  using SelroLin.Components.Helpers;
  using SelroLin.Components.Extensions;

  public class UpdateHelper
  {
    #region Constantes
    private const string ARQUIVOS = "ARQUIVOS";
    private const string ITEM = "ITEM";
    private const string NOME = "NOME";
    private const string DESTINOLOCAL = "DESTINOLOCAL";
    private const string COMPONENTTYPE = "COMPONENTTYPE";
    private const string PROGRAM = "Program";
    private const string DESATUALIZADOSARQUIVOS = "desatualizados.arquivos";
    private const string ATUALIZARCOMANDOS = "atualizar.comandos";
    private const string ATUALICAO = "atualizacao";
    private const string COMANDOS = "comandos";
    private const string RAIZ = "raiz";
    private const string SYSTEM = "system";
    private const string ID = "id";
    private const string COPIAR = "copiar";
    private const string PARAMETRO = "parametro";
    private const string ORIGEM = "origem";
    private const string DESTINO = "destino";
    private const string VALOR = "valor";
    private const string COMANDO = "comando";
    private const string DELETAR = "deletar";
    private const string EXECUTAREMCASODEFALHA = "ExecutarEmCasoDeFalha";
    private const string FALSE = "false";
    private const string TRUE = "true";
    private const string TITULO = "titulo";
    private const string MELRENIA = "Northwind Update";
    private const string MOSTRARPROGRESSO = "mostrarProgresso";
    private const string DONE = "done";
    private const string EXECUTARARQUIVO = "executarArquivo";
    private const string ARQUIVO = "arquivo";
    private const string ESPERARENCERRAMENTO = "esperarEncerramento";
    private const string SOURCE = "source";
    private const string VALUE = "value";
    private const string FLAGFILE = "install_done.xml";
    #endregion

    /// <summary>
    /// These are relative paths used under both the temp folder and the product root, so a file
    /// staged at temp\X is paired with root\X.
    /// </summary>
    private static string _pluginsControlFolder = @"Program\Plugins";
    private static string _pluginsControlFileName = "pluginsControl.data";
    private static string _updateListFolder = @"Program\bin\Update\UpdateLists";
    private static string _programBinFolder = @"Program\bin\";
    private static string _controlListFolder = @"Program\bin\Update";
    private static string _systemFolder = "System";

    private string _tempPath;
    /// <summary>
    /// Only SaveNewUpdateLists reads this list, so Finalize needs the two-argument constructor; the
    /// one-argument form leaves it null and suits CleanTempFolder and HasDownloadedUpdate.
    /// </summary>
    private List<PublicationPackageItem> _publicationPackages;

    #region Initialize
    public UpdateHelper(string tempPath) : this(tempPath, null) { }

    public UpdateHelper(string tempPath, List<PublicationPackageItem> publicationPackages)
    {
      this._tempPath = tempPath;
      _publicationPackages = publicationPackages;
    }
    #endregion

    #region Static methods
    /// <summary>
    /// Returns null when the installed control list is missing, fails to deserialize (after
    /// PublicationsHelper.DeleteIncorretUpdateLists runs) or has no entries; otherwise returns a
    /// new list holding the same ComponentControl items.
    /// </summary>
    public static List<ComponentControl> GetComponentsControl()
    {
      string updateControlListPath = AppInfo.GetInstance().GetData<string>("updateControlList.list");

      if (!File.Exists(updateControlListPath))
        return null;

      UpdateControlList componentControlList = new UpdateControlList();
      try
      {
        componentControlList = XmlObjectSerializer<UpdateControlList>.Load(updateControlListPath);
      }
      catch
      {
        PublicationsHelper.DeleteIncorretUpdateLists();
        return null;
      }

      if (componentControlList.ComponentControl == null || componentControlList.ComponentControl.Count == 0)
        return null;

      List<ComponentControl> componentsControl = new List<ComponentControl>();

      componentControlList.ComponentControl.ForEach(c => componentsControl.Add(c));

      return componentsControl;
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Extraction must come first so the unpacked names exist, and the lists and plugins control
    /// file must be written before CreateOutdatedFilesFile turns their paths into copy parameters.
    /// The temp folder is passed as both source and destination, so files are unpacked beside their
    /// archives.
    /// </summary>
    public void Finalize(List<PackageDownloadUpdate> packagesDownloadUpdate,
    															List<ComponentFilesList> componentFilesLists,
																	string productPath)
    {
      ZipHelper.ExtractAllFiles(this._tempPath, packagesDownloadUpdate, this._tempPath);

      UpdateLogLocal.GetInstance().Register(eUpdateActions.Unpacking, UpdateResources.UnpackingFiles);

      var updateListsPath = SaveNewUpdateLists(componentFilesLists);

      UpdateLogLocal.GetInstance().Register(UpdateResources.UpdatingLists);

      KeyValuePair<string, string>? pluginsControlPath = null;

      // A failure here is logged with the exception text and does not stop the update;
      // pluginsControlPath stays null, so no copy parameter is added for it.
      try
      {
        pluginsControlPath = CreatePluginsControl();
        UpdateLogLocal.GetInstance().Register(eUpdateActions.CreatingPluginsControl, UpdateResources.CreatingPluginsControl);
      }
      catch (Exception ex)
      {
        UpdateLogLocal.GetInstance().Register(eUpdateActions.CreatingPluginsControl, UpdateResources.CreatingPluginsControl, false, ex.ToString());
      }

      #region Outdated file list
      var installationData = CreateOutdatedFilesFile(packagesDownloadUpdate, componentFilesLists, updateListsPath, pluginsControlPath);
      // HasDownloadedUpdate looks for this same file to detect a staged update.
      string wrongUpdateFilePath = Path.Combine(_tempPath, DONE);
      XmlObjectSerializer<InstallationData>.Save(installationData, wrongUpdateFilePath); 
      #endregion
    } 

    public void CleanTempFolder()
    {
      // When the temp folder is missing, the method returns before the system temp sweep below, so
      // leftover extraction folders stay in place.
      if (!Directory.Exists(_tempPath))
        return;

      new DirectoryInfo(_tempPath).DeleteAll();

      // UnzipSingleFile names its extraction folders ProductTempPath, an underscore and a GUID
      // inside the system temp folder; this prefix finds the ones left behind, and errors from the
      // recursive delete are ignored so one locked folder does not stop the sweep.
      var productTempName = string.Format("{0}_", AppInfo.GetInstance().ProductTempPath);

      foreach (var dir in new DirectoryInfo(Path.GetTempPath()).GetDirectories().ToList())
      {
        if (dir.Name.StartsWith(productTempName))
        {
          dir.DeleteAll();
          try
          {

            dir.Delete(true);

          }
          catch
          {

          }

        }
      }
    } 

    public bool HasDownloadedUpdate()
    {
      var checkValue = Path.Combine(AppInfo.GetInstance().UpdateConfig.InstalledProductPath.FullName, _programBinFolder);
      var wrongUpdateFile = new FileInfo(Path.Combine(_tempPath, DONE));

      // The done file counts only if it exists and was created within the last seven days; a file
      // created eight days ago gives CreationTime plus seven days earlier than now, so the result
      // is false.
      if (wrongUpdateFile == null || !wrongUpdateFile.Exists || wrongUpdateFile.CreationTime.AddDays(7) < DateTime.Now)
        return false;

      try
      {
        var xml = XmlObjectSerializer<InstallationData>.Load(wrongUpdateFile.FullName);

        if (xml == null)
          return false;

        // ZentatoSource is built from the same install path plus Program\bin\, so a mismatch means
        // the update was staged for another installation.
        if (string.IsNullOrEmpty(xml.ZentatoSource) || xml.ZentatoSource != checkValue)
          return false;
      }
      catch (Exception)
      {
        // An unreadable done file is deleted and the whole staging area cleared, so the next check
        // starts fresh.
        File.Delete(wrongUpdateFile.FullName);
        CleanTempFolder();
        return false;
      }

      return true;
    } 
    #endregion

    #region Private methods
    /// <summary>
    /// Saves one file list per matched component under temp\Program\bin\Update\UpdateLists and
    /// merges them into the installed control list: a known ComponentId gets the new PublicationId,
    /// Version and Date, an unknown one is added. Returns file name to relative folder pairs;
    /// ListName values must be distinct because Dictionary.Add throws on a repeated key.
    /// </summary>
    private Dictionary<string, string> SaveNewUpdateLists(List<ComponentFilesList> componentFilesLists)
    {
      Dictionary<string, string> listPaths = new Dictionary<string, string>();

      var publicationPackages = _publicationPackages.ToList();

      if (publicationPackages == null)
        throw new ArgumentNullException("publicationsPackages", "Cannot create update list. The parameter publicationsPackages must be not null");

      // The installed control list is the merge base, so components absent from this update keep
      // their entries.
      var componentControlList = XmlObjectSerializer<UpdateControlList>.Load(AppInfo.GetInstance().GetData<string>("updateControlList.list"));

      List<UpdateFilesList> publicationsLists = new List<UpdateFilesList>();

      foreach (var componentFilesList in componentFilesLists)
      {
        // FirstOrDefault picks the first package with the same PublicationId; with none,
        // BuildUpdaterControlFiles returns null and the component is skipped.
        var publicationsListItem = this.BuildUpdaterControlFiles(componentFilesList, publicationPackages.FirstOrDefault(p => p.PublicationId == componentFilesList.PublicationId));

        if (publicationsListItem != null)
          publicationsLists.Add(publicationsListItem);
      }

      // Stored in AppInfo under "PublicationsLists" so other code can read the lists built for
      // this update.
      AppInfo.GetInstance().AddData("PublicationsLists", publicationsLists);

      foreach (var publicationsList in publicationsLists)
      {
        ComponentControl componentControl = new ComponentControl
        {
          ComponentId = publicationsList.ComponentId,
          PublicationId = publicationsList.PublicationId,
          ComponentName = publicationsList.ComponentName,
          ComponentType = DataProvider.GetInstance().GetComponentType(publicationsList.ComponentId).ToString(),
          LibraryId = AppInfo.GetInstance().GetData<string>("LibraryId"),
          Version = publicationsList.Version,
          Date = DateTime.Now
        };

        var path = Path.Combine(_tempPath, _updateListFolder);

        if (!Directory.Exists(path))
          Directory.CreateDirectory(path);

        XmlObjectSerializer<UpdateFilesList>.Save(publicationsList, Path.Combine(path, componentControl.ListName));

        var findedComponentControl = componentControlList.ComponentControl.FirstOrDefault(c => c.ComponentId == componentControl.ComponentId);

        if (findedComponentControl == null)
          componentControlList.ComponentControl.Add(componentControl);
        else
        {
          findedComponentControl.PublicationId = publicationsList.PublicationId;
          findedComponentControl.Version = publicationsList.Version;
          findedComponentControl.Date = DateTime.Now;
        }
        listPaths.Add(componentControl.ListName, _updateListFolder);

      }
      var controlListPath = Path.Combine(_tempPath, _controlListFolder);

      if (!Directory.Exists(controlListPath))
        Directory.CreateDirectory(controlListPath);

      // The merged list is written under the temp folder, and CreateOutdatedFilesFile pairs it
      // with the same relative path under the product root.
      XmlObjectSerializer<UpdateControlList>.Save(componentControlList, Path.Combine(controlListPath, "updateControlList.list"));

      listPaths.Add("updateControlList.list", _controlListFolder);
      return listPaths;
    }

    /// <summary>
    /// Takes component identity and version from the publication package and MD5, Name and
    /// RelativePath from each component file; returns null when either argument is null.
    /// </summary>
    private UpdateFilesList BuildUpdaterControlFiles(ComponentFilesList componentFilesList, PublicationPackageItem publication)
    {
      if (publication == null || componentFilesList == null)
        return null;

      UpdateFilesList publicationsList = new UpdateFilesList();

      publicationsList.ComponentId = publication.ComponentId;
      publicationsList.ComponentName = publication.ComponentName;
      publicationsList.PublicationId = publication.PublicationId;
      publicationsList.Version = publication.PublicationVersion;
      publicationsList.ComponentFiles = new List<UpdateComponentFile>();

      foreach (var componentFile in componentFilesList.ComponentFiles)
      {
        var updateFile = new UpdateComponentFile();

        updateFile.MD5 = componentFile.MD5;
        updateFile.Name = componentFile.Name;
        updateFile.RelativePath = componentFile.RelativePath;

        publicationsList.ComponentFiles.Add(updateFile);
      }
      return publicationsList;
    }

    /// <summary>
    /// Builds the copy list saved as the done file: each unpacked package file, each written update
    /// list and the plugins control file becomes one parameter, with Source under the temp folder
    /// and Dest at the same relative path under the product or system root.
    /// </summary>
    private InstallationData CreateOutdatedFilesFile(List<PackageDownloadUpdate> packagesDownloadUpdate, List<ComponentFilesList> componentFilesLists,
                                                Dictionary<string, string> listPaths, KeyValuePair<string, string>? pluginsControlPath)
    {
      string tempFolder = this._tempPath;

      var installationData = new InstallationData();

      installationData.ZentatoSource = Path.Combine(AppInfo.GetInstance().UpdateConfig.InstalledProductPath.FullName, _programBinFolder);
      installationData.SystemSource = Path.Combine(AppInfo.GetInstance().UpdateConfig.InstalledProductPath.FullName, _systemFolder);

      var parameters = new List<InstallationParameter>();

      foreach (var packageDownloadUpdate in packagesDownloadUpdate)
      {
        foreach (var item in packageDownloadUpdate.AllItems)
        {
          // Dropping the last four characters matches the name ZipHelper unpacked to, so
          // "Core.dll.zip" becomes "Core.dll"; forward slashes in RelativePath become backslashes.
          var fileName = item.Name.Remove(item.Name.Length - 4);
          var realRelativePath = Path.Combine(item.RelativePath.Replace("/", "\\"), fileName);

          // First throws when no component files list has this package's ComponentPublicationId;
          // the ComponentType found decides the destination root.
          var millPublicationType = componentFilesLists.First(c => c.PublicationId == packageDownloadUpdate.ComponentPublicationId).ComponentType;
          var copyParameter = this.CreateCopyParameter(tempFolder, realRelativePath, millPublicationType);
          parameters.Add(copyParameter);
        }
      }
      foreach (var listPath in listPaths)
      {
        var relativePath = Path.Combine(listPath.Value, listPath.Key);
        var copyParameter = this.CreateCopyParameter(tempFolder, relativePath, eComponentType.eCTPublication.ToString());
        parameters.Add(copyParameter);
      }
      if (pluginsControlPath.HasValue)
      {
        var fileToVerify = Path.Combine(_tempPath, _pluginsControlFolder, _pluginsControlFileName);

        // The plugins control file is added only if no earlier parameter already has the same
        // source path, compared case-insensitively.
        if (!parameters.Exists(p => p.Source.Equals(fileToVerify, StringComparison.OrdinalIgnoreCase)))
        {
          var dest = Path.Combine(pluginsControlPath.Value.Value, pluginsControlPath.Value.Key);
          var copyParameter = this.CreateCopyParameter(tempFolder, dest, eComponentType.eCTPublication.ToString());
          parameters.Add(copyParameter);
        }
      }

      installationData.Parameters = parameters;

      return installationData;
    }

    private InstallationParameter CreateCopyParameter(string tempFolder, string relativePath, string componentType)
    {
      string rootPath = AppInfo.GetInstance().UpdateConfig.InstalledProductPath.FullName;

      if (componentType == eComponentType.eCTPublicationSystem.ToString() ||
          componentType == eComponentType.eCTMillsSystem.ToString() || 
          componentType == eComponentType.eCTMillsSystemSqlite.ToString())
        rootPath = AppInfo.GetInstance().GetData<string>("SystemPath");

      return new InstallationParameter
      {
        Dest = Path.Combine(rootPath, relativePath),
        Source = Path.Combine(tempFolder, relativePath),
        Copied = false
      };
    }

    /// <summary>
    /// Collects the UseRightErpCode of each system plugin of the product found by serial number, or
    /// an empty list when there are none. It writes a PluginControl built from SystemId and those
    /// codes, encrypted, to temp\Program\Plugins\pluginsControl.data, replacing any earlier file.
    /// It returns the file name and relative folder in the same shape as the SaveNewUpdateLists
    /// entries.
    /// </summary>
    private KeyValuePair<string, string>? CreatePluginsControl()
    {

      var serialNumber = AppInfo.GetInstance().UpdateConfig.SerialNumber;
      var product = DataProvider.GetInstance().GetProduct(serialNumber);

      List<string> ShareAppERPIds = new List<string>();
      var plugins = DataProvider.GetInstance().GetSystemPlugins(product.Id);
      if (plugins != null && plugins.Count() > 0)
      {
        ShareAppERPIds = plugins.Select(p => p.UseRightErpCode).ToList<string>();
      }

      var control = new PluginControl(AppInfo.GetInstance().UpdateConfig.SystemId, ShareAppERPIds);

      var pluginsControlPath = Path.Combine(_tempPath, _pluginsControlFolder, _pluginsControlFileName);
      if (System.IO.File.Exists(pluginsControlPath))
        System.IO.File.Delete(pluginsControlPath);

      var cryptographer = new Cryptographer("<plugins-control-key>");

      cryptographer.WriteEncryptedFile(control.ToString(), pluginsControlPath);

      return new KeyValuePair<string, string>(_pluginsControlFileName, _pluginsControlFolder);
    }
    #endregion
  }
}
