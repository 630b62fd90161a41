using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Model.Commom.Enums;

namespace Zentato.Publisher.ViewModels
{
    /// <summary>The last progress report of the publication, in the texts the running screen shows.</summary>
    public class ReportProgressViewModel : ViewModelBase
    {
        public int Percentage { get; private set; }

        public ePublicationSteps PublicationStep { get; set; }

        public string Description { get; private set; }

        public long Size { get; private set; }

        public int TotalItems { get; set; }

        public int CurrentItem { get; set; }

        /// <summary>"current/total", empty while both are 0.</summary>
        public string ItensDescription => CurrentItem == 0 && TotalItems == 0 ? string.Empty : $"{CurrentItem}/{TotalItems}";

        /// <summary>Whole KB, "1 KB" under 1024 bytes.</summary>
        public string SizeDescription => Size < 1024 ? "1 KB" : $"{Size / 1024} KB";

        public ReportProgressViewModel(int percentage, ePublicationSteps publicationStep)
        {
            Percentage = percentage;
            PublicationStep = publicationStep;
        }

        public void SetProperties(PublicationProgressInfo publicationProgressInfo)
        {
            Percentage = publicationProgressInfo.Percentage;
            Description = publicationProgressInfo.Description;
            Size = publicationProgressInfo.Size;
            TotalItems = publicationProgressInfo.TotalItems;
            CurrentItem = publicationProgressInfo.CurrentItem;
        }
    }
}
