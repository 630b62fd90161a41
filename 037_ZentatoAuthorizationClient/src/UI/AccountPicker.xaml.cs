namespace Zentato.AuthorizationClient.UI
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for AccountPicker.xaml
    /// </summary>
    public partial class AccountPicker
    {
        /// <summary>
        /// The account selection, made by the user, will become invalid if this window is closed.
        /// </summary>
        private bool _closedByButton;

        /// <summary>
        /// Initializes a new instance of the <see cref="AccountPicker"/> class.
        /// </summary>
        /// <param name="model">
        /// The account picker view model.
        /// </param>
        public AccountPicker(AccountPickerViewModel model)
        {
            // This is reset before the window can be shown, so only a click on btnAccess marks the
            // choice as confirmed.
            this._closedByButton = false;
            this.InitializeComponent();
            this.DataContext = model;
        }

        /// <summary>
        /// The button access click action.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void btnAccess_Click(object sender, RoutedEventArgs e)
        {
            this._closedByButton = true;
            // The flag must be set before Close, because Closed fires during the Close call.
            this.Close();
        }

        /// <summary>
        /// The window closed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The on close event args .
        /// </param>
        private void Window_Closed(object sender, System.EventArgs e)
        {
            // Closing any other way (the title bar, Alt+F4, or the owner) sets AccountId to 0, so
            // callers read 0 as no selection. The DataContext must be an AccountPickerViewModel or
            // the cast throws.
            if (!this._closedByButton)
            {
                ((AccountPickerViewModel)this.DataContext).AccountId = 0;
            }
        }
    }
}
