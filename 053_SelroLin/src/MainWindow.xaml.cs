using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using SelroLin.Infrastructure.App;
using SelroLin.Resources;

namespace SelroLin
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow {
        /// <summary>
        /// Static, so it is shared by every MainWindow instance in the process.
        /// </summary>
        private static bool firstActivated = true;

        public MainWindow() {
            // Topmost lasts only until the first render (see Window_ContentRendered).
            Topmost = true;
            // When IsToRun is false, no content is built and the named labels stay null.
            if (!App.IsToRun)
                return;
            InitializeComponent();
            CenterWindow();

            var version = Assembly.GetExecutingAssembly().GetName().Version;
            if (version != null) {
                lblVersion.Content = version.ToString(4);
            }
            if (AppInfo.GetInstance().GetData<bool>("SilentMode")) {
                lblTitle.Content += UpdateResources.SupportWarning; 
                lblVersion.Content += UpdateResources.SilentModeEnabled;
            }
            System.Windows.Application.Current.MainWindow = this;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            DragMove();
        }

        private void Window_Closing(object sender, CancelEventArgs e) {
            // Closing the main window ends the application's message loop.
            System.Windows.Application.Current.Dispatcher.InvokeShutdown();
        }

        private void CenterWindow() {
            double h = SystemParameters.WorkArea.Height;
            double w = SystemParameters.WorkArea.Width;

            // Centres the window within the work area, which excludes the taskbar. For example, a
            // work area 1040 high and a window 300 high give Top = 370.
            Top = (h - Height) / 2;
            Left = (w - Width) / 2;
        }

        private void Window_ContentRendered(object sender, System.EventArgs e) {
            Topmost = false;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            try {
                //Altera ícone das tarefas
                using(var iconStream = Assembly.GetExecutingAssembly()
                                               .GetManifestResourceStream("SelroLin.Images.icon.ico")) {
                    // If the icon cannot be loaded, the default icon is kept.
                    Icon = BitmapFrame.Create(iconStream);
                }
            }
            catch {
            }
        }

        private void Window_Activated(object sender, System.EventArgs e) {
            /*
             * Esse código não foi feito para ser gambiarra, na verdade esse código resolve o fato de a janela abrir com linhas pretas quando o usuário minimizou a janela
             * The fact of: Open|Closing|ContentRended not being called when the user Minimize until the user moves the window.
             */
            if(AppInfo.GetInstance().GetData<bool>("InstallUpdate")) {
                // Not applied while an update is being installed.
                return;
            }
            // The first activation only shows the window. Later activations restore it to Normal
            // and put it back in the taskbar.
            if(!firstActivated) {
                WindowState = WindowState.Normal;
                ShowInTaskbar = true;
            }
            firstActivated = false;

            Show();
        }
    }
}
