using SelroLin.Infrastructure.Managers;
using System.Windows;
using System.Windows.Controls;

namespace SelroLin.Views.UserControlViews
{
    /// <summary>
    /// Interaction logic for RestorationView.xaml
    /// </summary>
    public partial class RestorationView : UserControl
    {        
        /// <summary>
        /// The combo box and label are bound to RestorationViewModel, since this class only loads
        /// the XAML.
        /// </summary>
        public RestorationView()
        {
            InitializeComponent();
        }
    }
}
