/*
 * Wraps one publication package item as a bindable row for an update list, exposing display text,
 * selection, visibility, component type, compatible items and beta and expanded flags. The
 * constructor stores the item and its compatibilities, then SetProperties copies and formats the
 * item's fields into the backing fields. Setters notify bindings through the ObservableObject
 * base, and the beta flag also drives the expanded flag, so a beta item starts expanded.
 */
using SelroLin.Infrastructure.Observers;
using SelroLin.Resources;
using System.Collections.Generic;
using Zentato.Entities;
using Zentato.Entities.Enums;

namespace SelroLin.ViewModels
{
    public class UpdateViewModel : ObservableObject
    {
        private PublicationPackageItem _publicationPackageItem;
        private string _componentName;
        private string _description;
        private string _publicationVersion;
        private string _activationDate;
        private bool _selected;
        private bool _isVisibleOnUI;
        private eComponentType _componentType;
        private List<PublicationPackageItem> _compatibilities;
        private bool _isBetaVersion;
        private bool _isExpandedState;
        /// <summary>
        /// Each guarded setter below compares before assigning and notifies only on a change;
        /// strings compare by value, while the item and the list compare by reference, so mutating
        /// the same list instance raises nothing.
        /// </summary>
        public PublicationPackageItem PublicationPackageItem
        {
            get { return _publicationPackageItem; }
            set
            {
                if (value != _publicationPackageItem)
                {
                    _publicationPackageItem = value;
                    RaisePropertyChanged(() => PublicationPackageItem);
                }
            }
        }
        public string ComponentName
        {
            get { return _componentName; }
            set
            {
                if (value != _componentName)
                {
                    _componentName = value;
                    RaisePropertyChanged(() => ComponentName);
                }
            }
        }
        public string Description
        {
            get { return _description; }
            set
            {
                if (value != _description)
                {
                    _description = value;
                    RaisePropertyChanged(() => Description);
                }
            }
        }
        public string PublicationVersion
        {
            get { return _publicationVersion; }
            set
            {
                if (value != _publicationVersion)
                {
                    _publicationVersion = value;
                    RaisePropertyChanged(() => PublicationVersion);
                }
            }
        }
        public string ActivationDate
        {
            get { return _activationDate; }
            set
            {
                if (value != _activationDate)
                {
                    _activationDate = value;
                    RaisePropertyChanged(() => ActivationDate);
                }
            }
        }
        public bool Selected
        {
            get { return _selected; }
            set
            {
                if (value != _selected)
                {
                    _selected = value;
                    RaisePropertyChanged(() => Selected);
                }
            }
        }
        public bool IsVisibleOnUI
        {
            get { return _isVisibleOnUI; }
            set
            {
                if (value != _isVisibleOnUI)
                {
                    _isVisibleOnUI = value;
                    RaisePropertyChanged(() => IsVisibleOnUI);
                }
            }
        }
        public eComponentType ComponentType
        {
            get { return _componentType; }
            set
            {
                if (value != _componentType)
                {
                    _componentType = value;
                    RaisePropertyChanged(() => ComponentType);
                }
            }
        }
        public List<PublicationPackageItem> Compatibilities
        {
            get { return _compatibilities; }
            set
            {
                if (value != _compatibilities)
                {
                    _compatibilities = value;
                    RaisePropertyChanged(() => Compatibilities);
                }
            }
        }

        /// <summary>
        /// Unlike the guarded setters, this one always notifies, even for an unchanged value, and
        /// pushes the same value into IsExpandedState; for example, setting true marks the row
        /// expanded and raises both notifications.
        /// </summary>
        public bool IsBetaVersion
        {
            get
            {
                return _isBetaVersion;
            }
            set
            {
                _isBetaVersion = value;

                IsExpandedState = value;

                OnPropertyChanged("IsBetaVersion");
            }
        }

        /// <summary>
        /// Can be set on its own afterwards; only the IsBetaVersion setter overwrites it.
        /// </summary>
        public bool IsExpandedState
        {
            get
            {
                return _isExpandedState;
            }
            set
            {
                _isExpandedState = value;

                OnPropertyChanged("IsExpandedState");
            }
        }

        public UpdateViewModel(PublicationPackageItem publicationPackageItems, List<PublicationPackageItem> compatibilities)
        {
            // A null item is replaced by an empty one so that SetProperties can read its members
            // without a null check.
            if (publicationPackageItems == null)
            {
                _publicationPackageItem = new PublicationPackageItem();
            }
            else
            {
                _publicationPackageItem = publicationPackageItems;
            }

            // Stored as passed, with no null replacement, so Compatibilities may be null.
            _compatibilities = compatibilities;

            // Here _isBetaVersion still holds its default false, so this sets the expanded flag to
            // false; SetProperties then applies the real value through IsBetaVersion.
            IsExpandedState = IsBetaVersion;

            SetProperties();
        }

        private void SetProperties()
        {
            // Writes backing fields directly, so these values raise no change notification; only
            // IsBetaVersion below goes through its notifying setter.
            _componentName = _publicationPackageItem.ComponentName;
            _description = _publicationPackageItem.PublicationDescription;

            // Prefixes the version with the localized label, so "1.4" becomes the Version resource
            // text followed by ": 1.4"; a null or empty version gives an empty string.
            if (!string.IsNullOrEmpty(_publicationPackageItem.PublicationVersion))
                _publicationVersion = $"{UpdateResources.Version}: {_publicationPackageItem.PublicationVersion}";
            else
                _publicationVersion = string.Empty;

            // Joins the label with the short date and short time of PublicationDate, both
            // formatted under the current culture.
            if (!string.IsNullOrEmpty(_publicationPackageItem.PublicationDate.ToString()))
                _activationDate = $"{UpdateResources.PublicationDate}: {_publicationPackageItem.PublicationDate.ToShortDateString()} {_publicationPackageItem.PublicationDate.ToShortTimeString()}";
            else
                _activationDate = string.Empty;

            // A missing IsBetaVersion value counts as not beta; the setter then also sets
            // IsExpandedState to the same result.
            IsBetaVersion = _publicationPackageItem.IsBetaVersion.HasValue
                ? _publicationPackageItem.IsBetaVersion.Value
                : false;
        }
    }
}
