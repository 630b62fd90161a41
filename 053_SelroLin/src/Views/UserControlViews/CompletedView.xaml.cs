using System.Windows.Controls;

namespace SelroLin.Views.UserControlViews
{
    /// <summary>
    /// Interaction logic for CompletedView.xaml
    /// </summary>
    public partial class CompletedView : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the XAML layout and must run first.
        /// </summary>
        public CompletedView()
        {
            InitializeComponent();
        }
    }
}
