/*
 * Code-behind that only loads the control's layout from its XAML.
 */
using System.Windows.Controls;

namespace SelroLin.Views.UserControlViews
{
    public partial class RunningUpdateView : UserControl
    {
        public RunningUpdateView()
        {
            InitializeComponent();
        }
    }
}
