using System;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using Microsoft.Extensions.DependencyInjection;
using SelroLin.Bootstrap.Extensions;
using SelroLin.Model.Commom.Entities;
using SelroLin.Model.Products.Entities;
using SelroLin.Security.Configurations;
using SelroLin.Security.Providers;
using Tests.Identity;
using Tests.Publication;
using Zentato.AuthorizationClient.DomainEntities;

namespace Tests.SelroLinLayers
{
    /// <summary>
    /// The updater's service layers as the program joins them (011's ConfigureDependencies), signed
    /// in with a token of the sign-in stand-in, on an installation in a temp folder (Program\bin\Update
    /// holds the update lists), for a serial number of its own in the stand-in's data.
    /// </summary>
    internal sealed class Updater
    {
        public static readonly string BlobsTls = ConfigurationManager.AppSettings["azuriteTls"];
        public const string Publications = "v1/VendorUpdate/Update/PublicationsPackages";

        public readonly string Serial = "SN-" + Guid.NewGuid().ToString("N").Substring(0, 10);
        public readonly string Product = Path.Combine(Path.GetTempPath(), "selrolin_" + Guid.NewGuid().ToString("N"));
        public readonly IServiceProvider Services;

        public Updater()
        {
            IdentityProvider.ResetControl();
            SecurityInternalDefaults.InitializeSecurityProperties((int)ApplicationType.Update, "", SignInStandIn.NewUserToken(out _, out _));
            Services = new ServiceCollection().ConfigureDependencies().BuildServiceProvider();
            Directory.CreateDirectory(Path.Combine(Product, "Program", "bin", "Update"));
            Config.SetSerialNumber(Serial);
            Config.SetLibrary("07");
            Config.SetSystemId("07");
            Config.SetInstalledProductPath(new DirectoryInfo(Product));
            Config.SetSystemPath(Product);
            Config.SetUpdateControlListsPath(Path.Combine(Product, "Program", "bin", "Update", "UpdateLists"));
            Config.SetUpdateControlListFile(Path.Combine(Product, "Program", "bin", "Update", "updateControlList.list"));
            Config.SetProductTempPath(Product + "_temp");
            Config.SetLicenseProduct(new LicenseProduct(7, "Cozinhas", true, "07", "ERP7", false, null));
        }

        public UpdateConfig Config => Get<UpdateConfig>();

        public T Get<T>() => Services.GetRequiredService<T>();

        public string InProduct(params string[] path) => Path.Combine(Product, Path.Combine(path));

        /// <summary>A publication of this serial number in the stand-in (component 1 is the program).</summary>
        public void Publish(int publicationId, int componentId, int componentType, string version, object compatibilities = null, string date = "2026-01-10")
        {
            Publisher.Post(Publications, new
            {
                SerialNumber = Serial, PublicationId = publicationId, ComponentId = componentId, ComponentName = "Component " + componentId,
                ComponentType = componentType, PublicationVersion = version, PublicationDate = date, IsVisibleOnUI = true,
                BaseUrl = BlobsTls, RelativeUrl = "files", Compatibilities = compatibilities
            });
        }

        /// <summary>
        /// The publication's files in Azurite: its control list (ControlList.xml, zipped, in
        /// publicationslist/{id}) and each file zipped under its MD5 in files/; the server that holds them.
        /// </summary>
        public static void Upload(int publicationId, int componentId, string componentType, params (string path, string text)[] files)
        {
            Publisher.Post("v1/VendorUpdate/Update/Servers", new { ServerId = 1, Name = "Azurite", Uri = BlobsTls, StorageList = "publicationslist", StorageFiles = "files", IsPrimary = true, Priority = 1 });
            Publisher.Post("v1/VendorUpdate/Update/Components", new { ComponentId = componentId, ComponentTypeId = (int)Enum.Parse(typeof(global::SelroLin.Model.Components.Enums.eComponentType), componentType) });
            var list = new global::SelroLin.Model.Components.Entities.ComponentFilesList
            {
                Name = "Component " + componentId, ComponentId = componentId, PublicationId = publicationId, PublicationVersion = "1", ComponentType = componentType,
                ComponentFiles = new System.Collections.Generic.List<global::SelroLin.Model.Components.Entities.ComponentFile>()
            };
            foreach (var (path, text) in files)
            {
                var content = Encoding.UTF8.GetBytes(text);
                var md5 = SymeZa.MD5.MD5.CalcularStringMD5(content);
                var name = Path.GetFileName(path);
                Publisher.Container("files").GetBlockBlobReference(md5).UploadFromByteArray(Zip(name, content), 0, Zip(name, content).Length);
                list.ComponentFiles.Add(new global::SelroLin.Model.Components.Entities.ComponentFile
                {
                    Name = name, ZippedName = name + ".zip", Lenght = content.Length.ToString(), RelativePath = Path.GetDirectoryName(path), MD5 = md5, FileIsToUpdate = true
                });
            }
            var xml = new MemoryStream();
            new XmlSerializer(list.GetType()).Serialize(xml, list);
            var zipped = Zip("ControlList.xml", xml.ToArray());
            Publisher.Container("publicationslist").GetBlockBlobReference(publicationId.ToString()).UploadFromByteArray(zipped, 0, zipped.Length);
        }

        public static byte[] Zip(string name, byte[] content)
        {
            using (var memory = new MemoryStream())
            {
                using (var zip = new ZipArchive(memory, ZipArchiveMode.Create))
                using (var entry = zip.CreateEntry(name).Open())
                    entry.Write(content, 0, content.Length);
                return memory.ToArray();
            }
        }

        /// <summary>
        /// Runs the job in an application domain whose base folder is the installation's
        /// Program\bin\Update, where the updater runs from (the code finds the installation from it).
        /// </summary>
        public static string[] RunInstalled<TJob>(string product, params string[] arguments) where TJob : InstalledJob
        {
            var domain = AppDomain.CreateDomain("updater", null, new AppDomainSetup
            {
                ApplicationBase = Path.Combine(product, "Program", "bin", "Update") + Path.DirectorySeparatorChar,
                ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile
            });
            try
            {
                var tests = AppDomain.CurrentDomain.BaseDirectory;
                var job = (InstalledJob)domain.CreateInstanceFromAndUnwrap(Path.Combine(tests, "Tests.dll"), typeof(TJob).FullName);
                return job.Run(tests, arguments);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }
    }

    /// <summary>A job of <see cref="Updater.RunInstalled"/>, run in the installation's domain.</summary>
    public abstract class InstalledJob : MarshalByRefObject
    {
        public string[] Run(string testsFolder, string[] arguments)
        {
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                var file = Path.Combine(testsFolder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            return Run(arguments);
        }

        protected abstract string[] Run(string[] arguments);
    }
}
