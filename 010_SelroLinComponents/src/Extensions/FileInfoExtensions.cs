/*
 * Maps a file's extension to a MIME type string through the eFileExtensions enum, and returns an
 * empty string for anything unmapped.
 */
using SelroLin.Components.Enums;
using System.IO;

namespace SelroLin.Components.Extensions
{
    public static class FileInfoExtensions
    {
        public static string GetContentType(this FileInfo file)
        {
            var type = eFileExtensions.Unknow;
            try
            {
                // The dot is stripped and the rest is parsed as an enum member name,
                // case-sensitively. A name that matches no member throws; the exception is caught
                // and leaves Unknow, which falls through to the empty string.
                type = (eFileExtensions)System.Enum.Parse(typeof(eFileExtensions), file.Extension.Replace(".", ""));
            }
            catch { }

            if (type == eFileExtensions.Zip)
            {
                return "application/x-zip-compressed";
            }
            else if (type == eFileExtensions.Dll || type == eFileExtensions.Exe)
            {
                return "application/x-msdownload";
            }
            else if (type == eFileExtensions.Resources)
            {
                return "application/octet-stream";
            }
            else if (type == eFileExtensions.Gz)
            {
                return "application/x-gzip";
            }
            else if (type == eFileExtensions.Xct || type == eFileExtensions.Packages || type == eFileExtensions.Config)
            {
                return "text/xml";
            }

            return string.Empty;
        }
    }
}
