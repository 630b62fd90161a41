/*
 * Error codes for failed single or multiple file downloads, or unhandled errors.
 */
namespace SelroLin.Application.Exceptions.Errors;

public enum DownloadErrors
{
    ErrorDownloadingFile,
    ErrorDownloadingFiles,
    UnhandledError,
}
