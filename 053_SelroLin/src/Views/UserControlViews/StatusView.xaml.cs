/*
 * Code-behind that loads the status layout and opens the order-by context menu when its link is
 * clicked.
 */
using SelroLin.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace SelroLin.Views.UserControlViews
{
    /// <summary>
    /// Lógica interna para StatusView.xaml
    /// </summary>
    public partial class StatusView : UserControl
    {
        public StatusView()
        {
            InitializeComponent();
        }

        private void OrderBylink_Click(object sender, RoutedEventArgs e)
        {
            // The context menu does not inherit this control's DataContext, so it is copied before
            // opening.
            this.orderByText.ContextMenu.DataContext = this.DataContext;
            this.orderByText.ContextMenu.IsOpen = true;
        }
    }
}
