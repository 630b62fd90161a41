/*
 * Holds the display state of one component's update: its name and version, a formatted date kept
 * beside the raw DateTime, and the status text, image and colour that are set after construction
 * through the Set methods.
 */
using SelroLin.Model.Updates.Enums;

using System;






namespace SelroLin.Model.Commom.Entities

{
    public class ComponentStatus

    {

        public string ComponentName { get; private set; }

        public string UpdateVersion { get; private set; }

        public string UpdateStatus { get; private set; }

        public string UpdateStatusImage { get; private set; }

        public string UpdateStatusColor { get; private set; }

        /// <summary>
        /// Defaults to Updated, the enum's zero member, until SetStatus is called.
        /// </summary>
        public eUpdateStatus Status { get; private set; }

        public string UpdateDate { get; private set; }

        public DateTime? InstallationDate { get; private set; }

        public ComponentStatus(string componentName, string updateVersion, DateTime? date)

        {

            ComponentName = componentName;

            UpdateVersion = updateVersion;

            // Formatted as short date, a space, then short time in the current culture; a null
            // date gives an empty string while InstallationDate stays null.
            UpdateDate = date != null ? $"{date.Value.ToShortDateString()} {date.Value.ToShortTimeString()}" : string.Empty;

            InstallationDate = date;

        }


        public void SetStatus(eUpdateStatus status)

        {

            Status = status;

        }


        public void SetUpdateStatus(string status)

        {

            UpdateStatus = status;

        }


        public void SetUpdateStatusColor(string updateStatusColor)

        {

            UpdateStatusColor = updateStatusColor;

        }


        public void SetUpdateStatusImage(string updateStatusImage)

        {

            UpdateStatusImage = updateStatusImage;

        }

    }

}
