/*
 * Holds one component's name, version, install date and update status for display, and turns them
 * into ready-to-show text, an image path and a font color. The constructor fills the name, version
 * and date. SetStatus must then be called to fill the status text, image and color. Each property
 * setter except InstalationDate raises a change notification only when the new value differs from
 * the stored one.
 */
using System;
using SelroLin.Components.Enums;
using SelroLin.Infrastructure.Observers;
using SelroLin.Resources;

namespace SelroLin.Models
{
    /// <summary>
    /// Model para exibição na área de Update do Zentato.
    /// </summary>
    public class ComponentStatusModel : ObservableObject
    {
        #region Variaveis

        /// <summary>
        /// Nome do componente.
        /// </summary>
        private string _componentName;

        /// <summary>
        /// Versão da atualização.
        /// </summary>
        private string _updateVersion;

        /// <summary>
        /// Data da Atualização.
        /// </summary>
        private string _updateDate;

        /// <summary>
        /// Diz se o componente esta atualizado.
        /// </summary>
        private string _updateStatus;

        /// <summary>
        /// Imagem indicando status.
        /// </summary>
        private string _updateStatusImage;

        /// <summary>
        /// Cor da Fonte do Status.
        /// </summary>
        private string _updateStatusColor;

        /// <summary>
        /// Status do Componente.
        /// </summary>
        private eUpdateStatus _status;

        #endregion

        #region Construtor

        /// <summary>
        /// Construtor padrão
        /// </summary>
        public ComponentStatusModel(string name, string version, DateTime? date)
        {
            // The constructor writes the backing fields directly, so no change notification fires
            // here, and Status, UpdateStatus, UpdateStatusImage and UpdateStatusColor keep their
            // defaults until SetStatus runs.
            _componentName = name;
            _updateVersion = version;
            // A null date becomes an empty string, which makes the UpdateDate getter return empty.
            // A date with a value is shown as its short date and short time in the current
            // culture, joined by one space.
            _updateDate = date.HasValue ? string.Format("{0} {1}", date.Value.ToShortDateString(), date.Value.ToShortTimeString()) : string.Empty;
            // The raw date is kept next to the formatted text. This auto-property raises no
            // notification when it is set.
            InstalationDate = date;
        }

        /// <summary>
        /// The status is stored first. Then the text, image and color are each set through their
        /// own setters, so only values that actually change raise notifications.
        /// </summary>
        public void SetStatus(eUpdateStatus status)
        {
            Status = status;
            switch (status)
            {
                case eUpdateStatus.Updated:
                    UpdateStatus = UpdateResources.Updated;
                    // This is a path to an image resource inside the SelroLin assembly. The New
                    // branch and the default branch set an empty path instead, so they have no
                    // status image.
                    UpdateStatusImage = "/SelroLin;component/Images/true.png";
                    // Every branch assigns this same color string, so the font color never depends
                    // on the status.
                    UpdateStatusColor = "#FF000000";
                    break;
                case eUpdateStatus.Outdated:
                    UpdateStatus = UpdateResources.Outdated;
                    UpdateStatusImage = "/SelroLin;component/Images/false.png";
                    UpdateStatusColor = "#FF000000";
                    break;
                case eUpdateStatus.New:
                    UpdateStatus = UpdateResources.NotInstalled;
                    UpdateStatusImage = string.Empty;
                    UpdateStatusColor = "#FF000000";
                    break;
                // Any enum value other than Updated, Outdated or New clears the status text and
                // image.
                default:
                    UpdateStatus = string.Empty;
                    UpdateStatusImage = string.Empty;
                    UpdateStatusColor = "#FF000000";
                    break;
            }
        }
        #endregion

        #region Propriedades

        /// <summary>
        /// Nome do componente.
        /// </summary>
        public string ComponentName
        {
            get
            {
                return _componentName;
            }
            set
            {
                // This compare-then-notify pattern repeats in every notifying setter. Setting the
                // same value twice raises only one notification.
                if (value != _componentName)
                {
                    _componentName = value;
                    RaisePropertyChanged(() => ComponentName);
                }
            }
        }

        /// <summary>
        /// Versão da atualização.
        /// </summary>
        public string UpdateVersion
        {
            get
            {
                // The getter adds the localized version label to the stored text. For example, a
                // stored "2.1" is returned as the label, a colon, a space and "2.1". Null or empty
                // text returns an empty string.
                if (!string.IsNullOrEmpty(_updateVersion))
                {
                    return string.Format("{0}: {1}", UpdateResources.Version, _updateVersion);
                }
                return string.Empty;
            }
            set
            {
                // The setter stores the given text as it is, without the label, and compares it
                // with the stored text, not with the labelled getter result.
                if (value != _updateVersion)
                {
                    _updateVersion = value;
                    RaisePropertyChanged(() => UpdateVersion);
                }
            }
        }

        /// <summary>
        /// Data da Atualização.
        /// </summary>
        public string UpdateDate
        {
            get
            {
                // This works like UpdateVersion: the localized install-date label is added only
                // when a formatted date is stored.
                if (!string.IsNullOrEmpty(_updateDate))
                {
                    return string.Format("{0}: {1}", UpdateResources.InstallDate, _updateDate);
                }
                return string.Empty;
            }
            set
            {
                if (value != _updateDate)
                {
                    _updateDate = value;
                    RaisePropertyChanged(() => UpdateDate);
                }
            }
        }

        /// <summary>
        /// Diz se o componente esta atualizado.
        /// </summary>
        public string UpdateStatus
        {
            get
            {
                return _updateStatus;
            }
            set
            {
                if (value != _updateStatus)
                {
                    _updateStatus = value;
                    RaisePropertyChanged(() => UpdateStatus);
                }
            }
        }

        /// <summary>
        /// Imagem Indicando Status.
        /// </summary>
        public string UpdateStatusImage
        {
            get
            {
                return _updateStatusImage;
            }
            set
            {
                if (value != _updateStatusImage)
                {
                    _updateStatusImage = value;
                    RaisePropertyChanged(() => UpdateStatusImage);
                }
            }
        }

        /// <summary>
        /// Cor da Fonte do Status.
        /// </summary>
        public string UpdateStatusColor
        {
            get
            {
                return _updateStatusColor;
            }
            set
            {
                if (value != _updateStatusColor)
                {
                    _updateStatusColor = value;
                    RaisePropertyChanged(() => UpdateStatusColor);
                }
            }
        }

        /// <summary>
        /// Status do Componente.
        /// </summary>
        public eUpdateStatus Status
        {
            get
            {
                return _status;
            }
            set
            {
                // Because of this check, calling SetStatus again with the same value raises no
                // Status notification, although the display setters below still run.
                if (value != _status)
                {
                    _status = value;
                    RaisePropertyChanged(() => Status);
                }
            }
        }

        /// <summary>
        /// This holds the date given to the constructor. It is not tied to UpdateDate, so setting
        /// either one leaves the other unchanged.
        /// </summary>
        public DateTime? InstalationDate { get; set; }

        #endregion
    }
}
