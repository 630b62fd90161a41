/*
 * Prepares the data for the screen shown after a download finishes. The constructor reads the
 * product, the startup arguments and the selected components from the shared AppInfo store, so
 * those entries are expected before it runs. It also writes an initial "OpenZentato" flag back to
 * the store. Each property setter raises a change notification only when the value actually
 * differs; the OpenZentato setter also updates the store.
 */
using SelroLin.Infrastructure.App;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SelroLin.Infrastructure.Observers;
using Zentato.Entities;
using SelroLin.Resources;
namespace SelroLin.ViewModels
{
    public class CompletedViewModel : ObservableObject
    {
        private LicenseProduct _product;
        private ObservableCollection<PublicationPackageItem> _componentsCollection;
        private string _doneMessage;
        private string _wantsToOpenZentato;
        /// <summary>
        /// Starts false and becomes true only when the app was launched with at least one startup
        /// argument.
        /// </summary>
        private bool _openZentato;
        private string _updatedComponents;

        public CompletedViewModel()
        {
            _updatedComponents = UpdateResources.UpdatedComponents;
            _doneMessage = UpdateResources.DownloadDone;
            _wantsToOpenZentato = UpdateResources.WantsToOpenZentato;
            _product = AppInfo.GetInstance().GetData<LicenseProduct>("Product");
            string[] args = AppInfo.GetInstance().GetData<string[]>("StartupArgs");
            // Null or empty arguments leave the flag false; an array holding one argument sets it
            // true.
            if (args != null && args.Length > 0)
                _openZentato = true;
            // Stored right away so the store holds a value even if the user never toggles the
            // option.
            AppInfo.GetInstance().AddData("OpenZentato", _openZentato);
            // Keeps only components with IsVisibleOnUI set, in their original order. This line
            // expects a list to be stored under "SelectedComponents".
            var components= AppInfo.GetInstance().GetData<List<PublicationPackageItem>>("SelectedComponents").Where(c => c.IsVisibleOnUI);
            _componentsCollection = new ObservableCollection<PublicationPackageItem>(components);

        }
        public ObservableCollection<PublicationPackageItem> ComponentsCollection
        {
            get
            {
                return _componentsCollection;
            }

            set
            {
                // This compares references, so assigning a different collection with the same
                // items still raises a notification.
                if (value != _componentsCollection)
                {
                    _componentsCollection = value;
                    RaisePropertyChanged(() => ComponentsCollection);
                }
            }
        }

        public string ProductName
        {
            get
            {
                // Reads through to the stored product rather than a copied field, so a product
                // must have been stored under "Product".
                return _product.Name;
            }

            set
            {
                // String comparison is by value, so assigning identical text neither changes Name
                // nor raises a notification.
                if (value != _product.Name)
                {
                    _product.Name = value;
                    RaisePropertyChanged(() => ProductName);
                }
            }
        }

        public string DoneMessage
        {
            get
            {
                return _doneMessage;
            }

            set
            {
                if (value != _doneMessage)
                {
                    _doneMessage = value;
                    RaisePropertyChanged(() => DoneMessage);
                }
            }
        }
        public string WantsToOpenZentato
        {
            get
            {
                return _wantsToOpenZentato;
            }

            set
            {
                if (value != _wantsToOpenZentato)
                {
                    _wantsToOpenZentato = value;
                    RaisePropertyChanged(() => WantsToOpenZentato);
                }
            }
        }
        public bool OpenZentato
        {
            get
            {
                return _openZentato;
            }

            set
            {
                // Skips both the store write and the notification when the value is unchanged.
                if (value != _openZentato)
                {
                    _openZentato = value;
                    // Kept in sync with the store on every change so whatever reads "OpenZentato"
                    // after this screen sees the user's final choice.
                    AppInfo.GetInstance().AddData("OpenZentato", _openZentato);
                    RaisePropertyChanged(() => OpenZentato);
                }
            }
        }
        public string UpdatedComponents
        {
            get
            {
                return _updatedComponents;
            }

            set
            {
                if (value != _updatedComponents)
                {
                    _updatedComponents = value;
                    RaisePropertyChanged(() => UpdatedComponents);
                }
            }
        }
    }
}
