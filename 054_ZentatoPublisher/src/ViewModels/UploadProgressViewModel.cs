namespace Zentato.Publisher.ViewModels
{
    /// <summary>The text of the steps that show no detail of their own.</summary>
    public class UploadProgressViewModel : ViewModelBase
    {
        public string Description { get; set; } = string.Empty;
    }
}
