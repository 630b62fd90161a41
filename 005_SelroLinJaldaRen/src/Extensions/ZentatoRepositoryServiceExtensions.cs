/*
 * Builds the path of registro.sys under the installed product's System\Repository folder and
 * returns it only when that file exists, otherwise null.
 */
using Symeza.RepositoryReader;
using System.IO;

namespace SelroLin.JaldaRen.Extensions
{
	public static class ZentatoRepositoryServiceExtensions
	{
		public static string GetRegistryFilePath(this ZentatoRepositoryService that, DirectoryInfo installedProductDirectory)
		{
			var registryFile = Path.Combine(installedProductDirectory.FullName, @"System\Repository\registro.sys");

			if (File.Exists(registryFile))
			{
				return registryFile;
			}

			return null;
		}
	}
}
