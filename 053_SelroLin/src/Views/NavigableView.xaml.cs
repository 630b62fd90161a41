using System.Windows.Controls;

namespace SelroLin.Views
{
    /// <summary>
    /// Interaction logic for NavigableView.xaml
    /// </summary>
    public partial class NavigableView : UserControl
    {
        /// <summary>
        /// The buttons have no handlers here.
        /// </summary>
        public NavigableView()
        {
            InitializeComponent();
        }
    }
}
