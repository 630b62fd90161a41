using System.Windows.Input;
using Zentato.Publisher.Model.Components.Entities;

namespace Zentato.Publisher.ViewModels
{
    public class ComponentViewModel : ViewModelBase
    {
        public Component Component { get; }

        public int ComponentId => Component.ComponentId;

        public string ComponentFriendlyName => Component.FriendlyName;

        /// <summary>Chooses this component (LoadSourceFolderViewModelCommand).</summary>
        public ICommand ChooseCommand { get; set; }

        public ComponentViewModel(Component component)
        {
            Component = component;
        }
    }
}
