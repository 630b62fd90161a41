using System.Windows.Controls;

namespace SelroLin.Views.UserControlViews
{
    /// <summary>
    /// Interaction logic for StartView.xaml
    /// </summary>
    public partial class StartView : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the XAML layout and must run first.
        /// </summary>
        public StartView()
        {
            InitializeComponent();
        }
    }
}
