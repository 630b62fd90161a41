/*
 * Shows a topmost loading window on its own STA thread with its own dispatcher, so it keeps
 * processing messages while the calling thread is busy. CreateAsync starts that thread and pumps
 * the caller's dispatcher until AsyncWindowLauncher has created the window. Closing the window
 * shuts its dispatcher down so the thread can end.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace SelroLin.Windows
{
    /// <summary>
    /// Interaction logic for LoadProgress.xaml
    /// </summary>
    public partial class LoadProgress : Window
    {
        public LoadProgressViewModel LoadProgressViewModel { get; set; }

        public LoadProgress()
        {
            InitializeComponent();            
            LoadProgressViewModel = (LoadProgressViewModel) DataContext;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Assembly thisAssembly = Assembly.GetExecutingAssembly();

                // If the resource is missing or unreadable, the exception is swallowed and the
                // window keeps its default icon.
                using (Stream manifestResourceStream = thisAssembly.GetManifestResourceStream("SelroLin.Images.icon.ico"))
                {
                    Icon = BitmapFrame.Create(manifestResourceStream);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// The returned window belongs to the new thread, so callers reach it through its
        /// Dispatcher. The loop ends as soon as _window is assigned, which happens before Show.
        /// </summary>
        public LoadProgress CreateAsync()
        {
            AsyncWindowLauncher asyncWindowLauncher = new AsyncWindowLauncher();

            var thread = new Thread(asyncWindowLauncher.CreateWindow);
 
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            
            while (asyncWindowLauncher.Window == null)
            {
                FlushWindowsMessageQueue();
            }

            return asyncWindowLauncher.Window;
        }

        public static void FlushWindowsMessageQueue()
        {
            // Invoking an empty action at Background priority lets pending higher-priority work on
            // the calling thread's dispatcher run first, waiting at most 500 ms each time.
            Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Background, TimeSpan.FromMilliseconds(500), new Action(LoadProgress.Dummy));
        }

        public static void Dummy()
        { }

        public void OnWindowClosed(object sender, EventArgs e)
        {
            // Ends the Dispatcher.Run loop of the window's thread.
            Dispatcher.InvokeShutdown();
        }
    }

    internal class AsyncWindowLauncher
    {
        private LoadProgress _window;

        public LoadProgress Window
        {
            get => _window;
            set => _window = value;
        }

        public void CreateWindow()
        {
            _window = new LoadProgress();

            var screenHeight = SystemParameters.WorkArea.Height;
            var screenWidth = SystemParameters.WorkArea.Width;
            
            _window.Topmost = true;
            // Centres the window in the work area, for example (1040 - 200) / 2 = 420.
            _window.Top = (screenHeight - _window.Height) / 2;
            _window.Left = (screenWidth - _window.Width) / 2;
            
            _window.ShowInTaskbar = false;
            _window.Show();

            _window.Focus();
            _window.Closed += _window.OnWindowClosed;
            
            // Blocks here, processing messages, until OnWindowClosed shuts the dispatcher down.
            Dispatcher.Run();
        }
    }
}
