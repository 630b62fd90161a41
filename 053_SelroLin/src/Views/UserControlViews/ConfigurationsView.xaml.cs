using System.Windows.Controls;

namespace SelroLin.Views.UserControlViews
{
    /// <summary>
    /// Interaction logic for ConfigurationsView.xaml
    /// </summary>
    public partial class ConfigurationsView : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the XAML layout and must run first.
        /// </summary>
        public ConfigurationsView()
        {
            InitializeComponent();
        }
    }
}
