/*
 * Encrypts the files in the System folder under a temporary path, but only when the installed
 * version is at least the minimum set in Config.ZentatoVersionForEncryption. EncryptFiles checks
 * both paths and looks for the version file, first under tempPath and then under zentatoPath. It
 * compares the two versions and passes the System folder to EncryptionService, built with the
 * current version string. If the System folder or the version file is missing, it returns without
 * doing anything.
 */
using System;
using Zentato.Safety.IO.Model;
using Zentato.Safety.IO.Services;
using MelreNia.Backend.General;
using IO = System.IO;

namespace MelreNia.Backend.Helpers
{
  public class EncryptionHelper
  {
    public EncryptionHelper()
    {
    }

    public void EncryptFiles(string tempPath, string zentatoPath)
    {
      if (string.IsNullOrEmpty(tempPath))
      {
        throw new ArgumentException("The value cannot be null or empty", "tempPath");
      }
      if (string.IsNullOrEmpty(zentatoPath))
      {
        throw new ArgumentException("The value cannot be null or empty", "zentatoPath");
      }

      var systemPath = IO.Path.Combine(tempPath, "System");
      if (!IO.Directory.Exists(systemPath))
      {
        return;
      }

      var zentatoVersionFullPath = this.GetZentatoVersionFilePath(tempPath, zentatoPath);
      if (string.IsNullOrEmpty(zentatoVersionFullPath))
      {
        return;
      }

      // GetZentatoVersionFilePath returns the zentatoPath candidate even when that file is absent,
      // so this Exists check is what ends the run.
      var zentatoVersionFile = new IO.FileInfo(zentatoVersionFullPath);
      if (!zentatoVersionFile.Exists)
      {
        return;
      }

      var currentVersion = new ZentatoVersion(zentatoVersionFile);
      var minVersion = new ZentatoVersion(Config.ZentatoVersionForEncryption);
      // Greater or equal: a current version equal to the minimum still encrypts.
      if (currentVersion.IsGreater(minVersion) || currentVersion.IsEqual(minVersion))
      {
        var encriptionService = new EncryptionService(currentVersion.ToString());
        encriptionService.EncryptFiles(systemPath, false);
      }
    }

    private string GetZentatoVersionFilePath(string tempPath, string zentatoPath)
    {
      string path = null;
      path = IO.Path.Combine(tempPath, @"Program\bin\zentato.version");
      if (IO.File.Exists(path))
      {
        return path;
      }

      path = IO.Path.Combine(zentatoPath, @"Program\bin\zentato.version");
      if (IO.File.Exists(path))
      {
        return path;
      }

      return path;
    }
  }
}
