/*
 * Stores a catalog file's record in the remote repository: its path relative to the system folder,
 * a hash, a plugin name and a metadata table, under a key built from the file name. LoadFrom reads
 * that record back for an existing file. IsValid and IsEnabled then check whether it still matches
 * the file and whether its plugin is on. Save writes whatever Hash holds, so ComputeHash must run
 * before Save for the stored hash to match the file.
 */
using System;
using System.Collections;
using System.IO;
using SymeZa.MD5;
using Symeza.Plugins;
using SymeZa.Repositorio;
using SymeZa.VSA;

namespace SymeZa.Explorador
{
	public class CatalogManifest
    {
        /// <summary>
        /// The path that was passed to LoadFrom. Filename, by contrast, is the path read from the
        /// repository and turned back into an absolute path.
        /// </summary>
        private string m_loadFromFilename;
        private string LoadFromFilename {
            get { return m_loadFromFilename; }
            set { m_loadFromFilename = value; }
        }

        private string m_filename;
        private string Filename {
            get { return m_filename; }
            set { m_filename = value; }
        }

        private string m_hash;
        private string Hash {
            get { return m_hash; }
            set { m_hash = value; }
        }

        private Hashtable m_metaData;
        /// <summary>
        /// Created on first read, so callers never get null, even after LoadFrom assigns null
        /// because the repository held no Hashtable.
        /// </summary>
        public Hashtable MetaData {
            get {
                if(m_metaData == null){
                    m_metaData = new Hashtable();
                }
                return m_metaData;
            }
            set { m_metaData = value; }
        }

        private string m_plugin;
        public string Plugin {
            get { return m_plugin; }
            set { m_plugin = value; }
        }

        private CatalogManifest()
        {
        }

        public static CatalogManifest LoadFrom(string filename)
        {
            // Returns null only for an empty name or a file that does not exist. Otherwise a
            // manifest is always returned, and any repository value that is missing or of the
            // wrong type ends up null because of the "as" casts.
            if (string.IsNullOrEmpty(filename))
                return null;

            if (!File.Exists(filename))
                return null;

            CatalogManifest catalogManifest = new CatalogManifest();

            // caminho do arquivo XML carregado
            catalogManifest.LoadFromFilename = filename;

            //chave do registro no indice
            string key = "CatalogManifest" + Path.GetFileNameWithoutExtension(filename);

            // The record key is "CatalogManifest" plus the file name without its extension; for
            // example, a file named Main.xml gives "CatalogManifestMain". The stored relative path
            // is resolved against the runtime's "systemFolder" object.
            string currentDir = VSARuntime.GetRuntime().ObterInstanciaObjeto("systemFolder") as string;
            string relativeFilename = Repositorio.Repositorio.GetRepositorio().ObterValor(eLocalizacaoRegistro.Remoto, key, "Filename") as string;
            catalogManifest.Filename = PathConversores.RelativeToAbsolutePath(currentDir, relativeFilename);
            catalogManifest.Hash = Repositorio.Repositorio.GetRepositorio().ObterValor(eLocalizacaoRegistro.Remoto, key, "Hash") as string;
            catalogManifest.Plugin = Repositorio.Repositorio.GetRepositorio().ObterValor(eLocalizacaoRegistro.Remoto, key, "Plugin") as string;
            catalogManifest.MetaData = Repositorio.Repositorio.GetRepositorio().ObterValor(eLocalizacaoRegistro.Remoto, key, "MetaData") as Hashtable;

            return catalogManifest;
        }

        public bool IsValid()
        {
            // Valid only when every check passes in turn: the stored file exists, its path matches
            // the loaded path according to Str.Compara, the MD5 helper returns a value for it, and
            // that value matches the stored Hash.
            if (string.IsNullOrEmpty(Filename) || !File.Exists(Filename))
                return false;

            if (!Str.Compara(Filename, LoadFromFilename))
                return false;

            string hash = MD5.MD5.CalcularStringMD5(Filename);
            if (string.IsNullOrEmpty(hash))
                return false;

            return Str.Compara(hash.ToString(), Hash);
        }

        public bool IsEnabled()
        {
            // A manifest with no plugin name counts as enabled; otherwise PluginsManager decides.
            if (string.IsNullOrEmpty(Plugin))
                return true;

            return PluginsManager.GetInstance().PluginIsEnabled(Plugin);
        }

        public void ComputeHash()
        {
            // Uses Filename when it is set, for example after LoadFrom found a record. Otherwise
            // it falls back to the path the manifest was loaded from.
            if (string.IsNullOrEmpty(Filename)) {
                Hash = Convert.ToString(MD5.MD5.CalcularStringMD5(LoadFromFilename));
            }
            else {
                Hash = Convert.ToString(MD5.MD5.CalcularStringMD5(Filename));
            }
        }

        public void Save()
        {
            // Makes the loaded path the stored path first, so a later IsValid on this object
            // passes its path check. The path is then written relative to the system folder under
            // the same key scheme as LoadFrom.
            Filename = LoadFromFilename;

            string key = "CatalogManifest" + Path.GetFileNameWithoutExtension(Filename);
            string currentDir = VSARuntime.GetRuntime().ObterInstanciaObjeto("systemFolder") as string;
            string relativeFilename = PathConversores.AbsoluteToRelativePath(currentDir, LoadFromFilename);

            Repositorio.Repositorio.GetRepositorio().SetarValor(eLocalizacaoRegistro.Remoto, key, "Filename", relativeFilename);
            Repositorio.Repositorio.GetRepositorio().SetarValor(eLocalizacaoRegistro.Remoto, key, "Hash", Hash);
            Repositorio.Repositorio.GetRepositorio().SetarValor(eLocalizacaoRegistro.Remoto, key, "Plugin", Plugin);
            Repositorio.Repositorio.GetRepositorio().SetarValor(eLocalizacaoRegistro.Remoto, key, "MetaData", MetaData);
        }
	}
}
