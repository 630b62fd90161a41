using System.Windows;

namespace SymeZa.Explorador.AttributeVersionEditor.View
{
    /// <summary>
    /// The version editor window: one row per library line, version and revision editable.
    /// </summary>
    public partial class AttributeVersionEditorView : Window
    {
        public AttributeVersionEditorView()
        {
            InitializeComponent();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
