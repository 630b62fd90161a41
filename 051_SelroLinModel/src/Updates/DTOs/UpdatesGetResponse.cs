/*
 * Response data telling whether a newer version exists and giving its file URI.
 */
namespace SelroLin.Model.Updates.DTOs
{
    public class UpdatesGetResponse
    {
        public bool HasNewVersion { get; set; }
        public string FileUri { get; set; }
        public UpdatesGetResponse() { }
    }
}
