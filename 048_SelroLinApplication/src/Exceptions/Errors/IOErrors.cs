/*
 * Error codes for failures downloading or copying a file.
 */
namespace SelroLin.Application.Exceptions.Errors;

public enum IOErrors
{
    ErrorDownloadingFile,
    ErrorCopyingFile
}
