/*
 * Writes a ZIP archive from one or more files and folders in one of two formats: the current one
 * through the referenced SharpZipLib, or an older one through a separate library assembly loaded
 * at run time and driven entirely by reflection. All the work happens inside the constructor,
 * which picks the format, opens the output stream, walks every data path and closes the archive.
 * Each entry gets a numeric comment, NEW_VERSION or OLD_VERSION, and isOldFormat reads that
 * comment back from an existing archive, so rebuilding over an old-format file keeps the old
 * format. Shared fields carry the base path, the open stream and the reflected types between the
 * helper methods.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SymeZa;
using ICSharpCode.SharpZipLib.Zip;
using System.Reflection;
using SymeZa.Utilitarios;

namespace SymeZa.ZipExtras
{
    /// <summary>
    /// Controls how each entry's name is formed in addFileToNewZip and addFileToOldZip: Relative
    /// cuts the current base path, Full keeps the whole path minus its first three characters, None
    /// keeps only the file name.
    /// </summary>
    public enum PathStyle
    {
        Relative = 0,
        Full = 1,
        None = 2
    };

    public class ZipBuilder
    {
        /// <summary>
        /// Written as the comment of every new-format entry; isOldFormat treats any numeric comment
        /// above OLD_VERSION, as this one is, as new format.
        /// </summary>
        const int NEW_VERSION = 86;  //Fica assim por que corresponde ao número da validação de compactação Zip 1.2.0 em zentato 2012. Por sorte os outros números ficariam OK se colocassem aqui, como por exemplo no caso 2.0 do Zentato 2015 (104)
        /// <summary>
        /// Written as the comment of every old-format entry; an existing archive whose first entry
        /// carries this number, a lower one or no number at all is rebuilt in the old format.
        /// </summary>
        const int OLD_VERSION = 84;
        /// <summary>
        /// Looked up in the folder of the executing assembly, not through the normal assembly
        /// probing.
        /// </summary>
        const string OLD_ZIP_ASSEMBLY_NAME = "ICSharpCode.SharpZipLibOld.dll";

        /// <summary>
        /// Prefix cut from each file's folder to form a relative entry name; it must end with a
        /// backslash and be a prefix of every file added while it is set.
        /// </summary>
        private string baseDataPath = "";
        private string zipFileName = string.Empty;
        private string[] zipDataPaths;
        private PathStyle pathStyle;
        private bool deflateFiles;
        private int compressionLevel;

        /// <summary>
        /// Used only by the new-format path: buildNewFormat creates the stream and addFileToNewZip
        /// builds one entry per file.
        /// </summary>
        private ZipEntry newEntry;
        private ZipOutputStream newOutStream;
        /// <summary>
        /// Old-format objects, held as object and Type because their types exist only in the
        /// assembly loaded at run time; set in the constructor and cleared in its finally block.
        /// </summary>
        private object zipOutputStream;
        private Type typeZipOutputStream;
        private object crc32;
        private Type typeCrc32;
        private Assembly assembly;

        /// <summary>
        /// Single path, no password, format chosen from any existing archive at zipFileName.
        /// </summary>
        public ZipBuilder(String zipFileName, String zipDataPath, PathStyle myStyle, bool deflateFiles, int compressionLevel)
            : this(zipFileName, zipDataPath, myStyle, deflateFiles, compressionLevel, null, false)
        {
        }

        /// <summary>
        /// Wraps the single path in an array and always includes subfolders.
        /// </summary>
        public ZipBuilder(String zipFileName, String zipDataPath, PathStyle myStyle, bool deflateFiles, int compressionLevel, string password, bool buildWithOldVersion)
            : this(zipFileName, new String[] { zipDataPath }, myStyle, deflateFiles, compressionLevel, true, password, buildWithOldVersion)
        {
        }

        public ZipBuilder(String zipFileName, String[] zipDataPaths, PathStyle myStyle, bool deflateFiles, int compressionLevel, bool includeSubFolders)
            : this(zipFileName, zipDataPaths, myStyle, deflateFiles, compressionLevel, includeSubFolders, null)
        {
        }

        public ZipBuilder(String zipFileName, String[] zipDataPaths, PathStyle myStyle, bool deflateFiles, int compressionLevel, bool includeSubFolders, string password)
            : this(zipFileName, zipDataPaths, myStyle, deflateFiles, compressionLevel, includeSubFolders, password, false)
        {
        }
        /// <summary>
        /// Every other constructor chains here, and the archive is completely written and closed
        /// before this constructor returns.
        /// </summary>
        public ZipBuilder(String zipFileName, String[] zipDataPaths, PathStyle myStyle, bool deflateFiles, int compressionLevel, bool includeSubFolders, string password, bool buildWithOldVersion)
        {
            this.zipDataPaths = zipDataPaths;
            this.zipFileName = zipFileName;

            // For a single file the base path is its folder; for a folder it is the folder itself
            // with a trailing backslash. Later Substring calls rely on this prefix, which the
            // build sets again for each data path, so paths under other folders keep theirs.
            if (File.Exists(zipDataPaths[0])) {
                baseDataPath = Path.GetDirectoryName(zipDataPaths[0]) + "\\";  //quando for usar array de pastas, vai ser sublevel 0
            } else {
                baseDataPath = zipDataPaths[0].TrimEnd('\\', '/') + "\\";  //quando for usar array de pastas, vai ser sublevel 0
            }
            this.pathStyle = myStyle;
            this.deflateFiles = deflateFiles;
            this.compressionLevel = compressionLevel;

            //
            // decide which format to use
            // 
            if (!buildWithOldVersion)
            {
                // An explicit request for the old format is kept; otherwise an existing archive at
                // the target path decides, and a missing, unreadable or empty one gives the new
                // format.
                buildWithOldVersion = isOldFormat(zipFileName);
            }

            if (buildWithOldVersion)
            {
                //
                // set up objects to perform old build with SharpZipLibOld.dll
                // 

                //Recuperar caminho local do assembly - por SymeZa em 14/02/2012
                string mydir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string file = Path.Combine(mydir, OLD_ZIP_ASSEMBLY_NAME);
                // Without the old assembly the build shows an error dialog and falls back to the
                // new format instead of throwing.
                if (!File.Exists(file)) {
                    new DialogoErro("Criação do projeto para Zentato 2011 e versões anteriores", "Procurando ICSharpCode.SharpZipLib.dll", file, new FileNotFoundException()).Show();
                    buildNewFormat(zipFileName, zipDataPaths, password, includeSubFolders);
                    return;
                }
				
                bool useNew = false;  //Setado como false para quando der erro ao usar ICSharpCode.SharpZipLibOld.dll voltar para o new padrão automaticamente
                try{
                    assembly = Assembly.LoadFrom(file);
                    typeZipOutputStream = assembly.GetType("ICSharpCode.SharpZipLib.Zip.ZipOutputStream");

                    ConstructorInfo ctorZipOutputStream = typeZipOutputStream.GetConstructor(new System.Type[] { typeof(Stream) });
                    // The output file is created here, before any entry is written; the
                    // constructor is found by its single Stream parameter.
                    zipOutputStream = ctorZipOutputStream.Invoke(new Object[] { File.Create(zipFileName) });

                    PropertyInfo piPassword = typeZipOutputStream.GetProperty("Password");
                    piPassword.SetValue(zipOutputStream, null, null);

                    MethodInfo SetLevel = typeZipOutputStream.GetMethod("SetLevel");
                    SetLevel.Invoke(zipOutputStream, new Object[] { (int)compressionLevel });
                    // One Crc32 instance is shared by every entry; addFileToOldZip resets it
                    // before each file.
                    typeCrc32 = assembly.GetType("ICSharpCode.SharpZipLib.Checksums.Crc32");
                    crc32 = Activator.CreateInstance(typeCrc32);
                    // buildOldFormat writes all entries through the reflected stream and finishes
                    // and closes it itself.
                    buildOldFormat(zipFileName, zipDataPaths, password, includeSubFolders);
                }catch(Exception){
                    // Any failure while loading types or writing entries, including a type lookup
                    // that returns null and then throws on use, lands here and switches to the new
                    // format.
                    new DialogoErro("Criação do projeto para Zentato 2011 e versões anteriores", "Instanciar ICSharpCode.SharpZipLib.dll", file, new TypeLoadException()).Show();
                    useNew = true;
                } finally {   //Desalocar recursos em memória [SYMEZA]
					
                    // The stream is finished and closed only if its constructor ran, so a failure
                    // before that point skips this step.
                    if (zipOutputStream != null) {
                        MethodInfo methodInfoFinish = typeZipOutputStream.GetMethod("Finish");
                        methodInfoFinish.Invoke(zipOutputStream, null);

                        MethodInfo methodInfoClose = typeZipOutputStream.GetMethod("Close");
                        methodInfoClose.Invoke(zipOutputStream, null);
                    }
					
                    // Dropping the references to the loaded assembly's objects happens before any
                    // fallback build.
                    zipOutputStream = null;
                    typeZipOutputStream = null;
                    crc32 = null;
                    typeCrc32 = null;
                    assembly = null;
                    
                    // The fallback runs after cleanup, so buildNewFormat recreates zipFileName
                    // from scratch with the referenced library.
                    if(useNew){
                       buildNewFormat(zipFileName, zipDataPaths, password, includeSubFolders);
                    }
                }
            }
            else
            {
                //
                // perform new build with SharpZipLib.dll
                // 
                buildNewFormat(zipFileName, zipDataPaths, password, includeSubFolders);
            }
        }


        /// <summary>
        /// Adds every file directly in pathToZip first, then, when recurse is set, walks each
        /// subfolder depth-first; entry names still use the baseDataPath set by the caller, so
        /// files in subfolders keep their folder names relative to it.
        /// </summary>
        private void buildZipFromPath(string pathToZip, bool recurse, bool oldFormat)
        {
            foreach (string fileName in Directory.GetFiles(pathToZip))
            {
                if (oldFormat)
                {
                    addFileToOldZip(fileName);
                }
                else
                {
                    addFileToNewZip(fileName);
                }
            }
            if (recurse)
            {
                foreach (string dir in Directory.GetDirectories(pathToZip))
                {
                    buildZipFromPath(dir, true, oldFormat);
                }
            }
        }

        private void buildNewFormat(String zipFileName, String[] zipDataPaths, String password, bool includeSubFolders)
        {
            //Habilita nomes de arquivos em Português (e outros idiomas/codepages) [6/12/2010]
            ZipConstants.DefaultCodePage = 0;
		
            // Create the ZipOutputStream
            newOutStream = new ZipOutputStream(File.Create(zipFileName));
            // Set the password
            newOutStream.Password = password;
            // Set the compression level
            newOutStream.SetLevel(compressionLevel);
            // Each data path sets its own baseDataPath before its files are added: a folder
            // becomes its own prefix, a file uses its parent folder.
            foreach (string zipPath in zipDataPaths) {
                if (Directory.Exists(zipPath)) {
                    DirectoryCount dircount = new DirectoryCount();
                    dircount.calculateDirectory(zipPath, true);
                    baseDataPath = zipPath.TrimEnd('\\', '/') + "\\";
                    buildZipFromPath(zipPath, includeSubFolders, false);
                } else {
                    baseDataPath = Path.GetDirectoryName(zipPath) + "\\";
                    addFileToNewZip(zipPath);
                }
            }
            // Finish and Close the ZipOutputStream
            newOutStream.Finish();
            newOutStream.Close();
        }

        /// <summary>
        /// Same walk as buildNewFormat, but writes through the reflected old-format stream, which
        /// the constructor must already have created.
        /// </summary>
        private void buildOldFormat(String zipFileName, String[] zipDataPaths, String password, bool includeSubFolders)
        {
            foreach (string zipPath in zipDataPaths)
            {
                if (Directory.Exists(zipPath))
                {
                    DirectoryCount dircount = new DirectoryCount();
                    dircount.calculateDirectory(zipPath, true);
                    baseDataPath = zipPath.TrimEnd('\\', '/') + "\\";
                    buildZipFromPath(zipPath, includeSubFolders, true);
                }
                else
                {
                    baseDataPath = Path.GetDirectoryName(zipPath) + "\\";
                    addFileToOldZip(zipPath);
                }
            }
            // Finish writes the archive's central directory before Close releases the file.
            MethodInfo methodInfoFinish = typeZipOutputStream.GetMethod("Finish");
            methodInfoFinish.Invoke(zipOutputStream, null);
            MethodInfo methodInfoClose = typeZipOutputStream.GetMethod("Close");
            methodInfoClose.Invoke(zipOutputStream, null);
        }

        /// <summary>
        /// With baseDataPath C:\data\ and fileName C:\data\sub\a.txt, dirName C:\data\sub\ loses
        /// its first 8 characters, leaving sub\ and the relative entry name sub\a.txt; a file
        /// directly in the base folder gets an empty dirName and just a.txt.
        /// </summary>
        private void addFileToNewZip(string fileName)
        {
            String zippedDataFilePath = "";
            String dirName = Path.GetDirectoryName(fileName) + "\\";
            // fileName starts with baseDataPath, which the build sets for each data path.
            dirName = dirName.Substring(baseDataPath.Length); //expects full path with train slash...kda dangerous :)
            zippedDataFilePath += dirName;
            string shortFileName = Path.GetFileName(fileName);
            zippedDataFilePath += shortFileName;

            // The whole file is read into memory at once, so its size must fit in one byte array.
            FileStream fs = File.OpenRead(fileName);
            byte[] buffer = new byte[fs.Length];
            fs.Read(buffer, 0, buffer.Length);
            if (pathStyle == PathStyle.Relative)
            {
                newEntry = new ZipEntry(zippedDataFilePath);
            }
            else if (pathStyle == PathStyle.Full)
            {
                // Drops the first three characters, which for a path like C:\data\a.txt is the
                // drive prefix, giving data\a.txt.
                newEntry = new ZipEntry(fileName.Substring(3));
            }
            else if (pathStyle == PathStyle.None)
            {
                newEntry = new ZipEntry(shortFileName);
            }
            bool neverDeflate = false;
            FileInfo fi = new FileInfo(fileName);
            String upName = fileName.ToUpper();

            // Files with these archive extensions and files shorter than 48 bytes are stored
            // uncompressed even when deflateFiles is set.
            if (upName.EndsWith(".ZIP") || upName.EndsWith(".RAR")
                || upName.EndsWith(".GZ") || upName.EndsWith(".LZH")
                || upName.EndsWith(".PAK") || upName.EndsWith(".CAB")
                || fi.Length < 48)
            {
                neverDeflate = true;
            }

            if (deflateFiles && neverDeflate == false)
            {
                // Parsing the constant's name back yields the same enum value as the constant
                // itself.
                newEntry.CompressionMethod = (CompressionMethod)Enum.Parse(typeof(CompressionMethod), CompressionMethod.Deflated.ToString());
            }
            else
            {
                newEntry.CompressionMethod = (CompressionMethod)Enum.Parse(typeof(CompressionMethod), CompressionMethod.Stored.ToString());
            }
            // The entry time is the build time, not the file's last write time.
            newEntry.DateTime = DateTime.Now;
            newEntry.Size = fs.Length;
            fs.Close();

            // This number is what isOldFormat reads back from the first entry on a later build.
            newEntry.Comment = NEW_VERSION.ToString();  //Modificado por SymeZa em 14/02/2012. Antes estava 424 (escrito em baixo da parte azul)

            newOutStream.PutNextEntry(newEntry);
            newOutStream.Write(buffer, 0, buffer.Length);
        }

        private void addFileToOldZip(string fileName)
        {
            String zippedDataFilePath = "";
            // calculate the filename for the zipped dir path (strips previx and convert file sep.)
            String dirName = Path.GetDirectoryName(fileName) + "\\";
            dirName = dirName.Substring(baseDataPath.Length); //expects full path with train slash...kda dangerous :)
            zippedDataFilePath += dirName;
            string shortFileName = Path.GetFileName(fileName);
            zippedDataFilePath += shortFileName;

            // The entry type comes from the loaded assembly, so its constructor and every property
            // below are reached by reflection.
            Type typeZipEntry = assembly.GetType("ICSharpCode.SharpZipLib.Zip.ZipEntry");
            ConstructorInfo ctorZipEntry = typeZipEntry.GetConstructor(new System.Type[] { typeof(string) });
            object zipEntry = null;

            FileStream fs = File.OpenRead(fileName);
            byte[] buffer = new byte[fs.Length];
            fs.Read(buffer, 0, buffer.Length);
            if (pathStyle == PathStyle.Relative)
            {
                zipEntry = ctorZipEntry.Invoke(new Object[] { zippedDataFilePath });
            }
            else if (pathStyle == PathStyle.Full)
            {
                zipEntry = ctorZipEntry.Invoke(new Object[] { fileName.Substring(3) });
            }
            else if (pathStyle == PathStyle.None)
            {
                zipEntry = ctorZipEntry.Invoke(new Object[] { shortFileName });
            }
            bool neverDeflate = false;
            FileInfo fi = new FileInfo(fileName);
            String upName = fileName.ToUpper();

            if (upName.EndsWith(".ZIP") || upName.EndsWith(".RAR")
                || upName.EndsWith(".GZ") || upName.EndsWith(".LZH")
                || upName.EndsWith(".PAK") || upName.EndsWith(".CAB")
                || fi.Length < 48)
            {
                neverDeflate = true;
            }
            PropertyInfo piCManagement = typeZipEntry.GetProperty("CompressionMethod");
            string cmstr = CompressionMethod.Stored.ToString();
            if (deflateFiles && neverDeflate == false)
            {
                cmstr = CompressionMethod.Deflated.ToString();
            }
            // The name is parsed into the old assembly's own enum type, because a value of the
            // referenced library's CompressionMethod would not match the property's type.
            piCManagement.SetValue(zipEntry, Enum.Parse(piCManagement.PropertyType, cmstr), null);
            PropertyInfo piDateTime = typeZipEntry.GetProperty("DateTime");
            // Round-tripping through a string drops the sub-second part of the current time.
            piDateTime.SetValue(zipEntry, DateTime.Parse(DateTime.Now.ToString()), null);

            PropertyInfo piSize = typeZipEntry.GetProperty("Size");
            piSize.SetValue(zipEntry, fs.Length, null);
            fs.Close();

            // Resetting the shared checksum makes each entry's CRC cover only its own bytes.
            MethodInfo Reset = typeCrc32.GetMethod("Reset");
            Reset.Invoke(crc32, null);

            MethodInfo Update = typeCrc32.GetMethod("Update", new Type[] { typeof(byte[]) });
            Update.Invoke(crc32, new Object[] { buffer });
            PropertyInfo Value = typeCrc32.GetProperty("Value");
            object vbuffer = Value.GetValue(crc32, null);
            PropertyInfo updateCrc = typeZipEntry.GetProperty("Crc");

            updateCrc.SetValue(zipEntry, vbuffer, null);
            PropertyInfo updateComment = typeZipEntry.GetProperty("Comment");
            // Marks the entry as old format, so a later build over this archive keeps the old
            // format.
            updateComment.SetValue(zipEntry, OLD_VERSION.ToString(), null);
            MethodInfo PutNextEntry = typeZipOutputStream.GetMethod("PutNextEntry");
            PutNextEntry.Invoke(zipOutputStream, new Object[] { zipEntry });
            MethodInfo Write = typeZipOutputStream.GetMethod("Write");
            // The offset is boxed as int so the reflected Write receives the argument types it
            // declares.
            Write.Invoke(zipOutputStream, new Object[] { buffer, (int)0, buffer.Length });
        }

        /// <summary>
        /// Only the first entry's comment decides: no file, a non-ZIP file or zero entries give
        /// false; an empty or non-numeric comment gives true; a comment of 84 gives true and 86
        /// gives false.
        /// </summary>
        private bool isOldFormat(string filename) {

            // file must exist
            if (!File.Exists(filename)) {
                return false;
            }
            // must be a ZipFile (so try to open it)
            ZipFile zipFile = null;
            try {
                zipFile = new ZipFile(filename);
            } catch (Exception) {
                return false;
            }

            // must have at least 1 entry
            if (zipFile.Count <= 0) {
                zipFile.Close();
                return false;
            }
            // check comment on first item
            ZipEntry ze = zipFile[0];
            if (ze == null) {
                zipFile.Close();
                return false;
            }
            string comment = ze.Comment;

            // close zip file before we do anything.
            zipFile.Close();

            // old zip files don't have comments, so if blank then is considered "old"
            if (string.IsNullOrEmpty(comment)) {
                return true;
            }
            int itemVersion = 0;
            if (!int.TryParse(comment, out itemVersion)) {
                return true;
            }
            return itemVersion <= OLD_VERSION;
        }
    }
}
