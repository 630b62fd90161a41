using System.Threading.Tasks;

namespace Zentato.Publisher.Command
{
    /// <summary>A command whose work is awaited; it cannot run again while it runs.</summary>
    public abstract class AsyncCommandBase : CommandBase
    {
        private bool _isExecuting;

        public override bool CanExecute(object parameter) => !_isExecuting && base.CanExecute(parameter);

        public override async void Execute(object parameter)
        {
            _isExecuting = true;
            OnCanExecuteChanged();
            try
            {
                await ExecuteAsync(parameter);
            }
            finally
            {
                _isExecuting = false;
                OnCanExecuteChanged();
            }
        }

        public abstract Task ExecuteAsync(object parameter);
    }
}
