/*
 * Rebuilds the components view model's filtered list from its full list. It keeps each component
 * whose friendly name contains the search text, ignoring case.
 */
using Zentato.Publisher.ViewModels;
using System.Collections.ObjectModel;
using System.Linq;

namespace Zentato.Publisher.Command
{
    public class FilterComponentsCommand : CommandBase
    {
        private readonly ComponentsViewModel _componentsViewModel;

        public FilterComponentsCommand(ComponentsViewModel componentsViewModel)
        {
            _componentsViewModel = componentsViewModel;
        }

        public override void Execute(object parameter)
        {
            // Both sides are lower-cased, so the match ignores case. For example, the search "mod"
            // keeps "Module A" because "module a" contains "mod".
            var search = _componentsViewModel.Components.Where(c => c.ComponentFriendlyName.ToLower().Contains(_componentsViewModel.TextSearch.ToLower()));

            _componentsViewModel.FilteredComponents= new ObservableCollection<ComponentViewModel>();
            foreach (var item in search)
            {
                _componentsViewModel.FilteredComponents.Add(item);
            }

            // An empty search matches every name, so this branch is reached only when Components
            // itself is empty. FilteredComponents then points at that same Components instance
            // instead of the new empty collection.
            if (_componentsViewModel.FilteredComponents.Count == 0 && string.IsNullOrEmpty(_componentsViewModel.TextSearch))
            {
                _componentsViewModel.FilteredComponents = _componentsViewModel.Components;
            }
        }
    }
}
