/*
 * Two upload stages: CheckingFiles is 0 and Uploading is 1.
 */
namespace Zentato.Publisher.Model.Commom.Enums
{
    public enum eUploadSteps
    {
        CheckingFiles,
        
        Uploading
    }
}
