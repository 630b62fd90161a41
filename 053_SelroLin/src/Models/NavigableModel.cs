using System.Windows;
using SelroLin.Infrastructure.Observers;
using SelroLin.Resources;

namespace SelroLin.Models
{
    /// <summary>
    /// Classe de Model para serem Utilizados na Classe Navegadora.
    /// </summary>
    public class NavigableModel : ObservableObject
    {
        #region Variaveis

        /// <summary>
        /// Texto do Botao close.
        /// </summary>
        private string _btnCloseContent;

        /// <summary>
        /// Texto do Botao Update.
        /// </summary>
        private string _btnUpdateContent;

        /// <summary>
        /// Visibilidade do Botao Update.
        /// </summary>
        private Visibility _btnUpdateVisibility;

        /// <summary>
        /// Variavel que controla se o btnUpdate pode ser executado.
        /// </summary>
        private bool _btnUpdateCanExecute;

        /// <summary>
        /// Variavel que controla se o btnClose pode ser executado.
        /// </summary>
        private bool _btnCloseCanExecute;

        /// <summary>
        /// Variável que controla o texto do botão btn Configurations
        /// </summary>
        private string _btnConfigurationContent;

        #endregion

        #region Construtor

        /// <summary>
        /// Construtor padrão.
        /// </summary>
        public NavigableModel()
        {
            // Defaults are written to the fields, not through the properties. These properties
            // raise no change notification anyway, so the values a view reads at first binding are
            // the ones set here.
            _btnCloseContent = UpdateResources.Close;
            _btnUpdateContent = UpdateResources.Update;
            // The update button starts hidden and disabled, and close starts enabled. Some other
            // code must change these values before the user can start an update.
            _btnUpdateVisibility = Visibility.Hidden;
            _btnUpdateCanExecute = false;
            _btnCloseCanExecute = true;
            _btnConfigurationContent = UpdateResources.Configurations;
        }

        #endregion

        #region Propriedades

        /// <summary>
        /// Texto no botão close
        /// </summary>
        public string BtnCloseContent
        {
            // None of these setters raise PropertyChanged. A value changed after the view has
            // bound is not shown until the binding reads it again.
            get { return _btnCloseContent; }
            set { _btnCloseContent = value; }
        }

        /// <summary>
        /// Texto no botão update
        /// </summary>
        public string BtnUpdateContent
        {
            get { return _btnUpdateContent; }
            set { _btnUpdateContent = value; }
        }

        /// <summary>
        /// Visibilidade do Botão Atualizar.
        /// </summary>
        public Visibility BtnUpdateVisibility
        {
            get { return _btnUpdateVisibility; }
            set { _btnUpdateVisibility = value; }
        }

        /// <summary>
        /// Controla se o botão atualizar, pode ser acionado ou não.
        /// </summary>
        public bool BtnUpdateCanExecute
        {
            get { return _btnUpdateCanExecute; }
            set { _btnUpdateCanExecute = value; }
        }

        /// <summary>
        /// Controla se o botão cancelar, pode ser acionado ou não. 
        /// </summary>
        public bool BtnCloseCanExecute
        {
            get { return _btnCloseCanExecute; }
            set { _btnCloseCanExecute = value; }
        }

        /// <summary>
        /// Texto do botão configurações
        /// </summary>
        public string BtnConfigurationContent
        {
            get { return _btnConfigurationContent; }
            set { _btnConfigurationContent = value; }
        }

        #endregion
    }
}
