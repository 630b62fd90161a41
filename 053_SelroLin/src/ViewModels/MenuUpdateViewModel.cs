/*
 * Backs one menu entry tied to a program id, for binding in a WPF view. Name, Visibility and
 * IsEnable raise change notifications only when the new value differs. Running BtnMenuCommand does
 * nothing itself; it raises a ProgramId change notification, so whoever listens for that
 * notification does the actual work.
 */
using SelroLin.Infrastructure.App;
using SelroLin.Infrastructure.Observers;
using SelroLin.Infrastructure.RelayCommands;
using System;
using System.Windows;
using System.Windows.Input;

namespace SelroLin.ViewModels
{
    public class MenuUpdateViewModel : ObservableObject
    {
        private string _name;
        private Visibility _visibility;
        private bool _isEnable;
        private int _programId;
        private ICommand _btnMenuCommand;

        public MenuUpdateViewModel(int programId, string name)
        {
            _name = name;
            _programId = programId;
            Visibility = Visibility.Visible;
            // Set once, from the shared AppInfo value "CurrentSelectedProgramId": if that value is
            // 3 and programId is 3, the entry starts disabled; any other id starts enabled.
            IsEnable = !(AppInfo.GetInstance().GetData<int>("CurrentSelectedProgramId") == programId) ? true : false;
        }

        #region Name
        public string Name
        {
            get { return _name; }
            set
            {
                if (value != _name)
                {
                    _name = value;
                    RaisePropertyChanged(() => Name);
                }
            }
        }

        #endregion

        #region Visibility

        public Visibility Visibility
        {
            get { return _visibility; }
            set
            {
                if (value != _visibility)
                {
                    _visibility = value;
                    RaisePropertyChanged(() => Visibility);
                }
            }
        }
        #endregion

        #region IsEnable
        public bool IsEnable
        {
            get { return _isEnable; }
            set
            {
                if (value != _isEnable)
                {
                    _isEnable = value;
                    RaisePropertyChanged(() => IsEnable);
                }
            }
        }
        #endregion

        #region ProgramId
        public int ProgramId
        {
            get { return _programId; }
            set
            {
                // No notification is raised here, so bindings only learn of ProgramId through
                // MenuUpdate_Execute.
                _programId = value;
            }
        }
        #endregion

        #region BtnMenuCommand

        public ICommand BtnMenuCommand
        {
            get
            {
                // Created on first read and then reused.
                if (_btnMenuCommand == null)
                    _btnMenuCommand = RelayCommand.Set(r => MenuUpdate_Execute(), MenuUpdate_CanExecute);
                return _btnMenuCommand;
            }
            set
            {
                // Only accepts values whose exact runtime type is RelayCommand; other ICommand
                // types, including subclasses, are ignored.
                if (value.GetType().Equals(typeof(RelayCommand)))
                {
                    _btnMenuCommand = value;
                    RaisePropertyChanged(() => BtnMenuCommand);
                }
            }
        }
        #endregion

        private void MenuUpdate_Execute()
        {
            RaisePropertyChanged(() => ProgramId);
        }
        /// <summary>
        /// Never disables the button.
        /// </summary>
        private bool MenuUpdate_CanExecute()
        {
            return true;
        }
    }
}
