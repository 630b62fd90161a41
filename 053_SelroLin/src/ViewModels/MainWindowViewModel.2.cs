using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using SelroLin.Infrastructure.Observers;
using SelroLin.Resources;
using Zentato.Entities;
using System.Windows.Forms;
using SelroLin.Components;
using SelroLin.Infrastructure.Helpers;
using SelroLin.Infrastructure.App;
using SelroLin.Windows;

namespace SelroLin.ViewModels
{
    /// <summary>
    /// Classe que representa a <see cref="MainWindow"/>.
    /// </summary>
    public class MainWindowViewModel : ObservableObject
    {

        /// <summary>
        /// Atributo
        /// </summary>
        private NavigableViewModel _navigableViewModel;

        /// <summary>
        /// Atributo
        /// </summary>
        private PropertyObserver<NavigableViewModel> _observerNavigableViewModel;

        /// <summary>
        /// Atributo
        /// </summary>
        private Visibility _visibility = Visibility.Hidden;

        private string CurrentOS => Environment.OSVersion.ToString();

        /// <summary>
        /// Atributo
        /// </summary>
        private NotifyIcon _nIcon;

        /// <summary>
        /// Atributo
        /// </summary>
        private bool _showInTaskBar;

        /// <summary>
        /// Atributo
        /// </summary>
        private WindowState _windowState;

        /// <summary>
        /// Construtor.
        /// </summary>
        public MainWindowViewModel()
        {

            // When the application is not meant to run, the view model stays with its default
            // field values and nothing is logged.
            if (!App.IsToRun)
            {
                return;
            }

            // The window starts hidden and minimized in every mode; only the manual branch or a
            // later event makes it visible.
            ShowInTaskBar = false;
            Visibility = Visibility.Hidden;
            WindowState = WindowState.Minimized;

            UpdateLogLocal.GetInstance().Register(UpdateResources.UpdateStarted, DateTime.Now.ToLongTimeString());
            UpdateLogLocal.GetInstance().Register(UpdateResources.SelroLinVersion, Assembly.GetExecutingAssembly().GetName().Version.ToString(4));
            UpdateLogLocal.GetInstance().Register(UpdateResources.OS, CurrentOS);

            // InstallUpdate takes priority over the automatic and tray flags, so an install run
            // never shows the tray icon.
            if (AppInfo.GetInstance().GetData<bool>("InstallUpdate"))
            {
                string serialNumber = AppInfo.GetInstance().UpdateConfig.SerialNumber;
                LicenseProduct product = DataProvider.GetInstance().GetProduct(serialNumber);
                string name = string.Empty;

                // An unknown serial number yields no product, and the install then runs with an
                // empty product name.
                if (product != null)
                {
                    name = product.Name;
                }

                InstallProgressWindow.InstallUpdate(AppInfo.GetInstance().GetData<string>("LibraryId"), name);
                
                // LastRun is saved only after the install call returns, so a failure inside it
                // leaves the previous value in the configuration.
                AppInfo.GetInstance().UpdateConfig.LastRun = DateTime.Now;
                AppInfo.GetInstance().UpdateConfig.SaveConfigurations();
            }
            else if (!AppInfo.GetInstance().GetData<bool>("IsAutomatic") && !AppInfo.GetInstance().GetData<bool>("IsTrayIcon"))
            {
                InitializeNavigableViewModel();
                MakeMainWindowVisible();
            }
            else
            {
                InitializeNavigableViewModel();
                NavigableViewModel.InitializeView();

                // Tray mode alone, without the automatic flag, builds the view but creates no
                // notify icon.
                if (AppInfo.GetInstance().GetData<bool>("IsAutomatic"))
                {
                    //O NotifyIcon deixa visível um tray icon na área de notificação do Windows
                    _nIcon = new NotifyIcon();

                    //O NotifyIcon possui um evento click para o balloonTips
                    _nIcon.BalloonTipClicked += nIcon_BalloonTipClicked;

                    //O NotifyIcon possui um evento click
                    _nIcon.Click += nIcon_Click;

                    // The icon is made visible before it has an image; the image is assigned from
                    // the embedded resource just below.
                    _nIcon.Visible = true;

                    //Um ícone é atribuído ao NotifyIcon
                    using (Stream iconStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("SelroLin.Images.icon.ico"))
                    {
                        // If the resource name does not match an embedded resource, the stream is
                        // null and building the icon throws inside the constructor.
                        _nIcon.Icon = new System.Drawing.Icon(iconStream);
                    }

                    if (AppInfo.GetInstance().GetData<bool>("IsTrayIcon"))
                    {
                        int count = AppInfo.GetInstance().GetData<int>("PublicationsPackageCount");

                        //Caso não haja pacotes novos previstos
                        if (count == 0)
                        {
                            //fecha a aplicação
                            if (System.Windows.Application.Current != null)
                            {
                                // Closing the main window is how the run ends when no new packages
                                // are expected; this depends on the application shutting down once
                                // its main window closes.
                                System.Windows.Application.Current.MainWindow.Close();
                            }
                            // Returning here leaves the tray icon visible and skips the balloon;
                            // the main window is closed only when an application object exists.
                            return;
                        }

                        // Picks the plural text only for two or more packages; a count of exactly
                        // one uses the singular text.
                        string message = count > 1 ?
                            (UpdateResources.YouHave + " " + UpdateResources.NewItems) :
                            (UpdateResources.YouHave + " " + UpdateResources.NewItem);

                        //O NotifyIcon atribui uma informação baloon visível por um tempo
                        _nIcon.ShowBalloonTip(500000, UpdateResources.NewUpdates, message, ToolTipIcon.Info);
                    }

                }

            }
        }

        /// <summary>
        /// Método.
        /// Inicializa a ViewModel responsável por todas as informações da tela principal.
        /// </summary>
        private void InitializeNavigableViewModel()
        {
            _navigableViewModel = new NavigableViewModel();

            //O Observable está aguardando uma alteração na ViewModel: "NavigableViewModel"
            _observerNavigableViewModel = new PropertyObserver<NavigableViewModel>(_navigableViewModel).RegisterHandler(s => s.ShowWindow,
                DonePropertyEvent);
        }

        /// <summary>
        /// Evento do Notify Icon.
        /// </summary>
        /// <param name="sender">Objeto</param>
        /// <param name="e">EventArgs</param>
        private void nIcon_BalloonTipClicked(object sender, EventArgs e)
        {
            //Abre a janela e mostra os processos efetuados
            AppInfo.GetInstance().AddData("IsTrayIcon", false);

            BringSelroLinToFront();
            MakeMainWindowVisible();
            
            NavigableViewModel.InitializeView();

            //finaliza o Tray Icon
            NotifyIcon iconTray = (NotifyIcon)sender;
            // Disposing the sender removes the icon from the notification area; _nIcon still
            // refers to the disposed object.
            iconTray.Dispose();
        }

        /// <summary>
        /// Evento do Notify Icon.
        /// </summary>
        /// <param name="sender">Objeto</param>
        /// <param name="e">EventArgs</param>
        private void nIcon_Click(object sender, EventArgs e)
        {
            //Abre a janela e mostra os processos efetuados
            AppInfo.GetInstance().AddData("IsTrayIcon", false);

            BringSelroLinToFront();

            MakeMainWindowVisible();
            
            NavigableViewModel.InitializeView();

            //finaliza o Tray Icon
            NotifyIcon iconTray = (NotifyIcon)sender;
            iconTray.Dispose();
        }

        /// <summary>
        /// Método.
        /// UI fica em primeiro plano.
        /// </summary>
        private void BringSelroLinToFront()
        {
            //traz o SelroLin para frente das outras aplicações
            Process currentProcess = Process.GetCurrentProcess();
            // Process.GetCurrentProcess never returns null, so this check always passes.
            if (currentProcess != null)
            {
                currentProcess.BringWindowToFront("SelroLin");
            }
        }

        /// <summary>
        /// Método.
        /// Torna a janela principal visível.
        /// </summary>
        private void MakeMainWindowVisible()
        {
            ShowInTaskBar = true;
            Visibility = Visibility.Visible;
            WindowState = WindowState.Normal;
        }

        /// <summary>
        /// Método.
        /// Torna a janela principal invisível.
        /// </summary>
        private void MakeMainWindowInvisible()
        {
            ShowInTaskBar = false;
            Visibility = Visibility.Hidden;
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Método.
        /// Mostra a janela principal quando detecta a alteração na propriedade NavigableViewModel.ShowWindow.
        /// </summary>
        /// <param name="navigableViewModel">NavigableViewModel</param>
        private void DonePropertyEvent(NavigableViewModel navigableViewModel)
        {
            // Showing the window is limited to automatic runs; in a manual run the window is
            // already visible from the constructor.
            if (navigableViewModel.ShowWindow && AppInfo.GetInstance().GetData<bool>("IsAutomatic"))
            {
                BringSelroLinToFront();
                MakeMainWindowVisible();
            }

            //minimiza a janela quando está instalando uma atualização
            if(!navigableViewModel.ShowWindow && AppInfo.GetInstance().GetData<bool>("InstallUpdate"))
            {
                MakeMainWindowInvisible();
            }
        }

        /// <summary>
        /// Propriedade.
        /// </summary>
        public NavigableViewModel NavigableViewModel
        {
            get { return _navigableViewModel; }
            set { _navigableViewModel = value; }
        }

        /// <summary>
        /// Propriedade.
        /// </summary>
        public bool ShowInTaskBar
        {
            get { return _showInTaskBar; }

            set
            {
                // Setters raise PropertyChanged only on a real change, so repeating the visible or
                // hidden steps sends no extra notifications to the window bindings.
                if (value != _showInTaskBar)
                {
                    _showInTaskBar = value;
                    RaisePropertyChanged(() => ShowInTaskBar);
                }
            }
        }

        /// <summary>
        /// Propriedade.
        /// </summary>
        public Visibility Visibility
        {
            get { return _visibility; }

            set
            {
                if (value != _visibility)
                {
                    _visibility = value;
                    RaisePropertyChanged(() => Visibility);
                }
            }
        }

        /// <summary>
        /// Propriedade.
        /// </summary>
        public WindowState WindowState
        {
            get { return _windowState; }

            set
            {
                if (value != _windowState)
                {
                    _windowState = value;
                    RaisePropertyChanged(() => WindowState);
                }
            }
        }
    }
}
