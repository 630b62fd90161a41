namespace Zentato.Publisher.Resources.PublisherResources
{
    /// <summary>The publisher's texts (PublisherResources.resx): the ones the code names, one per publication step and one per error key.</summary>
    public class PublisherResources
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        public static System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new System.Resources.ResourceManager("Zentato.Publisher.Resources.PublisherResources.PublisherResources", typeof(PublisherResources).Assembly);

        public static System.Globalization.CultureInfo Culture { get => resourceCulture; set => resourceCulture = value; }

        /// <summary>Looks up "An error has occurred.".</summary>
        public static string AnErrorHasOcurred => ResourceManager.GetString("AnErrorHasOcurred", resourceCulture);

        /// <summary>Looks up "Warning".</summary>
        public static string Alert => ResourceManager.GetString("Alert", resourceCulture);

        /// <summary>Looks up "Choose a folder".</summary>
        public static string ChooseAFolder => ResourceManager.GetString("ChooseAFolder", resourceCulture);

        /// <summary>Looks up "Close".</summary>
        public static string Close => ResourceManager.GetString("Close", resourceCulture);

        /// <summary>Looks up "Continue".</summary>
        public static string Continue => ResourceManager.GetString("Continue", resourceCulture);

        /// <summary>Looks up "A publication of this component was interrupted. Continue it?".</summary>
        public static string ContinuePublication => ResourceManager.GetString("ContinuePublication", resourceCulture);

        /// <summary>Looks up "An error has occurred and it could not be logged.".</summary>
        public static string ErrorSavingLog => ResourceManager.GetString("ErrorSavingLog", resourceCulture);

        /// <summary>Looks up "The publisher could not be updated.".</summary>
        public static string ErrorUpdatingPublisher => ResourceManager.GetString("ErrorUpdatingPublisher", resourceCulture);

        /// <summary>Looks up "{0} invalid files were left out of the publication.".</summary>
        public static string InvalidFilesFound => ResourceManager.GetString("InvalidFilesFound", resourceCulture);

        /// <summary>Looks up "No".</summary>
        public static string No => ResourceManager.GetString("No", resourceCulture);

        /// <summary>Looks up "The publication is done.".</summary>
        public static string PublicationDone => ResourceManager.GetString("PublicationDone", resourceCulture);
    }
}
