using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace SelroLin.Infrastructure.Observers
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged with the name of the property that the
    /// expression reads, as in RaisePropertyChanged(() => Title).
    /// </summary>
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            OnPropertyChanged(PropertyObserver<ObservableObject>.GetPropertyName(property.Body));
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
