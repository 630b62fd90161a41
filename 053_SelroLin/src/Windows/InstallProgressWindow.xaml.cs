/*
 * Shows an install progress window on its own STA thread with its own dispatcher, so the window
 * keeps rendering while the calling thread works. InstallUpdate creates the window through
 * CreateAsync and then passes the product to the window's view model. CreateAsync starts
 * AsyncInstallWindowLauncher.CreateWindow on a new thread and pumps the calling thread until the
 * launcher's Window is set. Closing the window shuts down that thread's dispatcher, which ends its
 * message loop.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using SelroLin.Infrastructure.App;
using SelroLin.Resources;

namespace SelroLin.Windows {
    /// <summary>
    /// Interaction logic for InstallProgressWindow.xaml
    /// </summary>
    public partial class InstallProgressWindow {
        public InstallProgressViewModel InstallProgressViewModel { get; set; }

        public InstallProgressWindow() {
            InitializeComponent();
            // The view model comes from the DataContext set in XAML. The cast throws if the
            // DataContext is some other type.
            InstallProgressViewModel = (InstallProgressViewModel)DataContext;

            var version = Assembly.GetExecutingAssembly().GetName().Version;
            if (version != null) {
                lblVersion.Content = version.ToString(4);
            }
            // In silent mode, warning texts are appended to the title and version labels.
            if (AppInfo.GetInstance().GetData<bool>("SilentMode")) {
                lblTitle.Content += UpdateResources.SupportWarning;
                lblVersion.Content += UpdateResources.SilentModeEnabled;
            }
        }

        public static void InstallUpdate(string libraryId, string productName) {
            FlushWindowsMessageQueue();
            CreateAsync().InstallProgressViewModel.InstallUpdate(libraryId, productName);
        }


        /// <summary>
        /// Invokes an empty action at Background priority on the current thread's dispatcher and
        /// waits up to 500 ms. Background is below render and input priority, so pending rendering
        /// on this thread is processed first.
        /// </summary>
        public static void FlushWindowsMessageQueue() {
            //No idea about what this Dummy method does, but if is necessary to WPF render the progress message
            Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Background, TimeSpan.FromMilliseconds(500),
                new Action(Dummy));
        }

        public static void Dummy() {
        }
        
        public void OnWindowClosed(object sender, EventArgs e) {
            Dispatcher.InvokeShutdown();
        }

        /// <summary>
        /// Causes the window to be displayed on a separate thread
        /// </summary>
        /// <returns>Created window</returns>
        private static InstallProgressWindow CreateAsync() {
            var launcher = new AsyncInstallWindowLauncher();
            var thread = new Thread(launcher.CreateWindow);
            // WPF windows need an STA thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();

            //Wait creation of window, threads have terrible race conditions!
            while(launcher.Window == null) {
                FlushWindowsMessageQueue();
            }

            return launcher.Window;
        }

        /// <summary>
        /// The window opens topmost so it appears above others, then gives up topmost after its
        /// first render.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e) {
            Topmost = false;
        }
    }

    internal class AsyncInstallWindowLauncher {
        private InstallProgressWindow _window;
        public InstallProgressWindow Window
        {
            get { return _window; }
            set { _window = value; }
        }

        /// <summary>
        /// Runs on the launcher thread. It builds the window, centers it in the work area, shows
        /// it, and attaches the Closed handler. Dispatcher.Run then blocks this thread and pumps
        /// messages until OnWindowClosed shuts the dispatcher down.
        /// </summary>
        public void CreateWindow()
        {
            _window = new InstallProgressWindow();
            double h = SystemParameters.WorkArea.Height;
            double w = SystemParameters.WorkArea.Width;

            _window.Topmost = true;
            _window.Top = (h - _window.Height) / 2;
            _window.Left = (w - _window.Width) / 2;
            _window.ShowInTaskbar = true;
            _window.Show();
            _window.Focus();

            _window.Closed += _window.OnWindowClosed;
            Dispatcher.Run();
        }
    }
}
