/*
 * Unpacks each downloaded package item next to its archive and then deletes the archive.
 * ExtractAllFiles derives the target name by dropping the last four characters of the item name.
 * UnzipSingleFile extracts into a fresh GUID-named folder in the system temp folder and copies the
 * first file found over the target.
 */
namespace SelroLin.Infrastructure.Helpers
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using SelroLin.Components;
  using SelroLin.Infrastructure.App;
  using Zentato.Publication.Entities;
  using Zentato.Publication.Entities.Download;

  public static class ZipHelper
  {
    /// <summary>
    /// Null packages and items are skipped; destFolder is only created, since both archive and
    /// target paths are built from sourceFolder.
    /// </summary>
    public static void ExtractAllFiles(string sourceFolder, List<PackageDownloadUpdate> source, string destFolder)
    {
      if (!Directory.Exists(destFolder))
        Directory.CreateDirectory(destFolder);

      foreach (var packageDownloadUpdate in source)
      {
        if (packageDownloadUpdate == null)
          continue;

        foreach (var file in packageDownloadUpdate.AllItems)
        {
          if (file == null)
            continue;

          var fileName = file.Name.Remove(file.Name.Length - 4);

          var pathOfZippedFile = Path.Combine(sourceFolder, file.RelativePath, file.Name);
          var pathOfUnzippedFile = Path.Combine(sourceFolder, file.RelativePath, fileName);

          ZipHelper.UnzipSingleFile(pathOfZippedFile, pathOfUnzippedFile);
          File.Delete(pathOfZippedFile);
        }
      }
    }

    private static void UnzipSingleFile(string source, string fileName)
    {
      if (!File.Exists(source))
        return;

      Guid newFolderGuid = Guid.NewGuid();

      var destiny = Path.Combine(Path.GetTempPath(), string.Format("{0}_{1}", AppInfo.GetInstance().ProductTempPath, newFolderGuid.ToString()));

      if (!Directory.Exists(destiny))
        Directory.CreateDirectory(destiny);

      try
      {
        SymeZa.Zip.Descompactar(source, destiny, true);
      }
      catch (Exception ex)
      {
        // The error is shown in a message box and rethrown, so the exception leaves
        // ExtractAllFiles and Finalize.
        System.Windows.Forms.MessageBox.Show(ex.Message + Environment.NewLine + ex.ToString() + Environment.NewLine + source);
        throw;
      }

      // Only the first top-level file in the extraction folder is used, and it overwrites any
      // existing target.
      var fileDescompactado = new DirectoryInfo(destiny).GetFiles().FirstOrDefault();

      if (fileDescompactado == null)
        throw new FileNotFoundException("File: " + source);

      File.Copy(fileDescompactado.FullName, fileName, true);

      // A failed delete is ignored; CleanTempFolder later sweeps these folders by their name
      // prefix.
      try
      {
        Directory.Delete(destiny, true);
      }
      catch
      {

      }

    }
  }
}
