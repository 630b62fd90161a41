using System;
using System.Windows.Input;

namespace SelroLin.Infrastructure.RelayCommands
{
    /// <summary>
    /// A command that hands on to the given delegates; Set(execute) can always run.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<bool> _canExecute;

        private RelayCommand(Action<object> execute, Func<bool> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public static RelayCommand Set(Action<object> execute)
        {
            return new RelayCommand(execute, null);
        }

        public static RelayCommand Set(Action<object> execute, Func<bool> canExecute)
        {
            return new RelayCommand(execute, canExecute);
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute();
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
