/*
 * A base wizard step control for Template objects that gives subclasses two helpers. The first
 * resolves a template folder under the runtime's local folder. The second translates keys drawn
 * from one shared resource file.
 */
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using SymeZa.Globalizacao;
using SymeZa.Componentes.Wizard.Default;
using SymeZa.Explorador.Lister.Base;
using SymeZa.VSA;

namespace SymeZa.Explorador.Lister.Wizard
{
    public class TemplateWizard : WizardStepControl<Template>
    {
        private const string TRANSLATE_FILE = "window_templateWizard_common";
        /// <summary>
        /// Doubled braces are literal in string.Format, so the key "next" becomes
        /// "${window_templateWizard_common:next}".
        /// </summary>
        private const string TRANSLATE_FORMAT = "${{" + TRANSLATE_FILE + ":{0}}}";

        private const string VSA_LOCALFOLDER = "PastaLocal";
        private const string TEMPLATEFOLDER = @"Config\ListerTemplates";

        private IContainer components;

        protected string TemplateFolder
        {
            get
            {
                // The runtime object is cast with as, so an absent or non-string value yields
                // null, and the property then returns null rather than a path.
                string localPath = VSARuntime.GetRuntime().ObterInstanciaObjeto(VSA_LOCALFOLDER) as string;
                if (localPath == null)
                    return null;
                // For example, a local folder of C:\App gives C:\App\Config\ListerTemplates.
                return Path.Combine(localPath, TEMPLATEFOLDER);
            }
        }

        public TemplateWizard()
        {
            InitializeComponent();
        }

        protected void Translate(Control control)
        {
            // The control's current text is used as the key, so calling this twice would look up
            // the already translated text.
            control.Text = Translate(control.Text);
        }

        protected string Translate(string key)
        {
            return Translator.Translate(string.Format(TRANSLATE_FORMAT, key));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TemplateWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "TemplateWizard";
            this.Size = new System.Drawing.Size(153, 150);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
