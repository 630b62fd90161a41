/*
 * A wizard page that edits the name, description and icon of the template held in
 * WizardContainer.Product. The initialize step copies the product's values into the controls. The
 * perform step writes the name and description back. Finishing copies the chosen icon file into
 * the template folder and stores only its file name. Undo re-runs the perform step. The Next
 * button stays enabled only while the name has non-blank text. The icon preview is refreshed when
 * the path box loses focus, when Return is pressed in it, or after browsing, and it falls back to
 * an embedded icon.
 */
using System;
using System.Windows.Forms;

namespace SymeZa.Explorador.Lister.Wizard
{
    /// <summary>
    /// Visual options template wizard class
    /// </summary>
    public class VisualOptionsTemplateWizard : TemplateWizard
    {
        /// <summary>
        /// These strings are resource keys passed to Translate, not display text.
        /// </summary>
        private const string TRANSLATE_TITLE = "wnd_title_visualOptionsTemplate";
        private const string TRANSLATE_DEFAULTICON = "wnd_text_defaultIcon";
        private const string TRANSLATE_IMAGEFILES = "wnd_text_imageFiles";
        private const string TRANSLATE_ALLFILES = "wnd_text_allFiles";

        /// <summary>
        /// Manifest resource name of the embedded fallback icon, shown whenever the path box does
        /// not name a readable image file.
        /// </summary>
        private const string DEFAULTIMAGE = "SymeZa.Explorador.Lister.Wizard.Icons.abc.ico";
        /// <summary>
        /// {0} and {1} receive the translated labels, giving two filter entries: the image
        /// extensions, then all files.
        /// </summary>
        private const string OPENFILEFILTERFORMAT = "{0}|*.jpg;*.png;*.bmp;*.ico|{1}|*.*";

        private System.ComponentModel.IContainer components;
        private GroupBox gpb_templateDescription;
        private Label lbl_templateDescriptionHelp;
        private CheckBox chb_useDiferentTemplateDescription;
        private TextBox txt_diferentTemplateDescription;
        private Button btn_templateIcon;
        private TextBox txt_templateName;
        private TextBox txt_templateIcon;
        private PictureBox pcb_templateIcon;
        private Label lbl_templateName;
        private Label lbl_defineVisualConfigurations;
        private Label lbl_wizardTemplateIntroduction;
        private OpenFileDialog ofd_imageFile;
        private Label lbl_templateIcon;

        public override string Title
        {
            get
            {
                return Translate(TRANSLATE_TITLE);
            }
        }

        /// <summary>
        /// Visual options template wizard constructor
        /// </summary>
        public VisualOptionsTemplateWizard()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because that method creates ofd_imageFile and
            // sets its Title to the key translated here.
            InitializeOpenFileDialog();

            if (!DesignMode)
            {
                Translate();
            }
        }

        /// <summary>
        /// Executes initialize step
        /// </summary>
        protected override void Execute_InitializeStep()
        {
            // SetEnabledButtonsState runs last because it reads the name text set here. The
            // explicit call also matters when assigning the same text raises no TextChanged.
            SetWizardTemplateName();
            SetWizardTemplateDescription();
            // Reads txt_templateIcon.Text first, so when the step is re-entered, a path the user
            // already chose wins over the product's stored image.
            SetWizardTemplateIcon();
            SetEnabledButtonsState();
        }

        /// <summary>
        /// Executes perform step
        /// </summary>
        protected override void Execute_PerformStep()
        {
            // The icon is left out here. It is written only at finish, because saving it copies a
            // file into the template folder.
            SetTemplateName();
            SetTemplateDescription();
        }

        /// <summary>
        /// Executes finish wizard
        /// </summary>
        protected override void Execute_FinishWizard()
        {
            SetTempateIcon();
        }

        /// <summary>
        /// Executes undo step
        /// </summary>
        protected override void Execute_UndoStep()
        {
            // Undo re-applies the current control values to the product, exactly as the perform
            // step does.
            Execute_PerformStep();
        }

        /// <summary>
        /// Initializes open file dialog
        /// </summary>
        private void InitializeOpenFileDialog()
        {
            ofd_imageFile.Title = Translate(ofd_imageFile.Title);
            string imageFiles = Translate(TRANSLATE_IMAGEFILES);
            string allFiles = Translate(TRANSLATE_ALLFILES);
            ofd_imageFile.Filter = string.Format(OPENFILEFILTERFORMAT, imageFiles, allFiles);
        }

        /// <summary>
        /// Sets wizard template description
        /// </summary>
        private void SetWizardTemplateDescription()
        {
            // Only a null description leaves the box unchecked; an empty string still checks it.
            // Changing Checked raises CheckedChanged, which enables or disables the description
            // box.
            chb_useDiferentTemplateDescription.Checked = (WizardContainer.Product.Description != null);

            if (chb_useDiferentTemplateDescription.Checked)
            {
                txt_diferentTemplateDescription.Text = WizardContainer.Product.Description;
            }
        }

        /// <summary>
        /// Sets wizard template name
        /// </summary>
        private void SetWizardTemplateName()
        {
            txt_templateName.Text = WizardContainer.Product.Name;
        }

        /// <summary>
        /// Sets wizard template icon
        /// </summary>
        private void SetWizardTemplateIcon()
        {
            string templateImage = GetTemplateImage();
            if (templateImage == null)
            {
                // The box then shows the translated label rather than a path. File.Exists fails on
                // it, so the preview shows the embedded icon and finishing stores a null image.
                templateImage = Translate(TRANSLATE_DEFAULTICON);
            }
            txt_templateIcon.Text = templateImage;

            ShowTemplateIcon();
        }

        /// <summary>
        /// Shows template icon
        /// </summary>
        private void ShowTemplateIcon()
        {
            pcb_templateIcon.BackgroundImage = ShowTemplateIcon_GetImage();
        }

        /// <summary>
        /// Shows template icon get image
        /// </summary>
        private System.Drawing.Image ShowTemplateIcon_GetImage()
        {
            if (System.IO.File.Exists(txt_templateIcon.Text))
            {
                // A file that exists but is not a readable image makes FromFile throw, so the
                // embedded fallback is shown instead.
                try
                {
                    return System.Drawing.Image.FromFile(txt_templateIcon.Text);
                }
                catch (OutOfMemoryException)
                {
                    return System.Drawing.Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(DEFAULTIMAGE));
                }
            }
            else
            {
                return System.Drawing.Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(DEFAULTIMAGE));
            }
        }

        /// <summary>
        /// Gets template image
        /// </summary>
        private string GetTemplateImage()
        {
            // The order of preference is an existing path typed in the box, then the product's
            // Image resolved against TemplateFolder, then null. For example, folder "C:\T" with
            // Image "a.png" gives "C:\T\a.png", but only if that file exists.
            if (System.IO.File.Exists(txt_templateIcon.Text))
            {
                return txt_templateIcon.Text;
            }
            else if (WizardContainer.Product.Image != null)
            {
                string templateFolder = TemplateFolder;
                if (templateFolder == null)
                {
                    return null;
                }

                string templateImage = System.IO.Path.Combine(templateFolder, WizardContainer.Product.Image);

                if (!System.IO.File.Exists(templateImage))
                {
                    return null;
                }

                return templateImage;                
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Handles template name textbox changed
        /// </summary>
        private void txt_templateName_TextChanged(object sender, EventArgs e)
        {
            SetEnabledButtonsState();
        }

        /// <summary>
        /// Sets enabled buttons state
        /// </summary>
        private void SetEnabledButtonsState()
        {
            // Trim keeps Next disabled for whitespace-only names such as "   ".
            WizardContainer.EnableGoToNextStep = (txt_templateName.Text.Trim().Length > 0);
        }

        /// <summary>
        /// Handles use diferent template description checkbox checked changed
        /// </summary>
        private void chb_useDiferentTemplateDescription_CheckedChanged(object sender, EventArgs e)
        {
            txt_diferentTemplateDescription.Enabled = (chb_useDiferentTemplateDescription.Checked);
        }

        /// <summary>
        /// Sets template icon
        /// </summary>
        private void SetTempateIcon()
        {
            string templateImage = null;
            // Any text that is not an existing file, including the translated default label,
            // stores null and clears the product's image.
            if (System.IO.File.Exists(txt_templateIcon.Text))
            {
                templateImage = CopyTemplateIcon();
            }

            WizardContainer.Product.Image = templateImage;
        }

        /// <summary>
        /// Copies template icon
        /// </summary>
        private string CopyTemplateIcon()
        {
            // Returns only the file name, not the full path. Product.Image therefore stays
            // relative to the template folder, which is how GetTemplateImage combines it back.
            string templateFolder = TemplateFolder;
            if (templateFolder == null)
            {
                return null;
            }

            string templateImageSource = txt_templateIcon.Text;
            string templateImage = System.IO.Path.GetFileName(templateImageSource);
            string templateImageDestination = System.IO.Path.Combine(templateFolder, templateImage);

            // An existing file with that name is kept as is and its name is reused. This also
            // covers an icon picked from inside the template folder, where source and destination
            // are the same file.
            if (!System.IO.File.Exists(templateImageDestination))
            {
                System.IO.File.Copy(templateImageSource, templateImageDestination);
            }
            return templateImage;
        }

        /// <summary>
        /// Sets template description
        /// </summary>
        private void SetTemplateDescription()
        {
            string templateDescription = null;
            // Unchecked gives null, which SetWizardTemplateDescription later reads back as an
            // unchecked box.
            if (chb_useDiferentTemplateDescription.Checked)
            {
                templateDescription = txt_diferentTemplateDescription.Text;
            }

            WizardContainer.Product.Description = templateDescription;
        }

        /// <summary>
        /// Sets template name
        /// </summary>
        private void SetTemplateName()
        {
            WizardContainer.Product.Name = txt_templateName.Text;
        }

        /// <summary>
        /// Handles template icon leave
        /// </summary>
        private void txt_templateIcon_Leave(object sender, EventArgs e)
        {
            ShowTemplateIcon();
        }

        /// <summary>
        /// Handles template icon key down
        /// </summary>
        private void txt_templateIcon_KeyDown(object sender, KeyEventArgs e)
        {
            // Lets the user refresh the preview after typing a path without leaving the box.
            if (e.KeyCode == Keys.Return)
            {
                ShowTemplateIcon();
            }
        }

        /// <summary>
        /// Handles template icon button click
        /// </summary>
        private void btn_templateIcon_Click(object sender, EventArgs e)
        {
            // Preselects the current file in the dialog only when the text names an existing file.
            if (System.IO.File.Exists(txt_templateIcon.Text))
            {
                ofd_imageFile.FileName = txt_templateIcon.Text;
            }

            DialogResult openFileResult = ofd_imageFile.ShowDialog();
            // A cancelled dialog leaves the path and the preview unchanged.
            if (openFileResult != DialogResult.OK)
            {
                return;
            }

            txt_templateIcon.Text = ofd_imageFile.FileName;
            ShowTemplateIcon();
        }

        /// <summary>
        /// Translates current wizard page
        /// </summary>
        private void Translate()
        {
            // Each control's Text holds a key set in InitializeComponent, which Translate replaces
            // with the localized text.
            Translate(lbl_wizardTemplateIntroduction);
            Translate(lbl_defineVisualConfigurations);
            Translate(lbl_templateName);
            Translate(lbl_templateIcon);
            Translate(lbl_templateDescriptionHelp);
            Translate(gpb_templateDescription);

            Translate(chb_useDiferentTemplateDescription);
        }

        /// <summary>
        /// Disposes used resources
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The component container is disposed only on an explicit dispose, and only when it
            // was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the page controls
        /// </summary>
        private void InitializeComponent()
        {
            this.gpb_templateDescription = new GroupBox();
            this.lbl_templateDescriptionHelp = new Label();
            this.chb_useDiferentTemplateDescription = new CheckBox();
            this.txt_diferentTemplateDescription = new TextBox();
            this.btn_templateIcon = new Button();
            this.txt_templateName = new TextBox();
            this.txt_templateIcon = new TextBox();
            this.pcb_templateIcon = new PictureBox();
            this.lbl_templateName = new Label();
            this.lbl_defineVisualConfigurations = new Label();
            this.lbl_wizardTemplateIntroduction = new Label();
            this.ofd_imageFile = new OpenFileDialog();
            this.lbl_templateIcon = new Label();
            this.gpb_templateDescription.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcb_templateIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // gpb_templateDescription
            // 
            this.gpb_templateDescription.Controls.Add(this.lbl_templateDescriptionHelp);
            this.gpb_templateDescription.Controls.Add(this.chb_useDiferentTemplateDescription);
            this.gpb_templateDescription.Controls.Add(this.txt_diferentTemplateDescription);
            this.gpb_templateDescription.Location = new System.Drawing.Point(0, 106);
            this.gpb_templateDescription.Name = "gpb_templateDescription";
            this.gpb_templateDescription.Size = new System.Drawing.Size(520, 130);
            this.gpb_templateDescription.TabIndex = 7;
            this.gpb_templateDescription.TabStop = false;
            this.gpb_templateDescription.Text = "wnd_text_templateDescription";
            // 
            // lbl_templateDescriptionHelp
            // 
            this.lbl_templateDescriptionHelp.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lbl_templateDescriptionHelp.AutoEllipsis = true;
            this.lbl_templateDescriptionHelp.Location = new System.Drawing.Point(12, 22);
            this.lbl_templateDescriptionHelp.Name = "lbl_templateDescriptionHelp";
            this.lbl_templateDescriptionHelp.Size = new System.Drawing.Size(502, 29);
            this.lbl_templateDescriptionHelp.TabIndex = 0;
            this.lbl_templateDescriptionHelp.Text = "wnd_text_templateDescriptionHelp";
            // 
            // chb_useDiferentTemplateDescription
            // 
            this.chb_useDiferentTemplateDescription.AutoEllipsis = true;
            this.chb_useDiferentTemplateDescription.Location = new System.Drawing.Point(15, 54);
            this.chb_useDiferentTemplateDescription.Name = "chb_useDiferentTemplateDescription";
            this.chb_useDiferentTemplateDescription.Size = new System.Drawing.Size(499, 17);
            this.chb_useDiferentTemplateDescription.TabIndex = 1;
            this.chb_useDiferentTemplateDescription.Text = "wnd_text_useDiferentTemplateDescription";
            this.chb_useDiferentTemplateDescription.UseVisualStyleBackColor = true;
            this.chb_useDiferentTemplateDescription.CheckedChanged += new EventHandler(this.chb_useDiferentTemplateDescription_CheckedChanged);
            // 
            // txt_diferentTemplateDescription
            // 
            this.txt_diferentTemplateDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txt_diferentTemplateDescription.Enabled = false;
            this.txt_diferentTemplateDescription.Location = new System.Drawing.Point(33, 77);
            this.txt_diferentTemplateDescription.Multiline = true;
            this.txt_diferentTemplateDescription.Name = "txt_diferentTemplateDescription";
            this.txt_diferentTemplateDescription.Size = new System.Drawing.Size(481, 42);
            this.txt_diferentTemplateDescription.TabIndex = 2;
            // 
            // btn_templateIcon
            // 
            this.btn_templateIcon.Location = new System.Drawing.Point(495, 73);
            this.btn_templateIcon.Name = "btn_templateIcon";
            this.btn_templateIcon.Size = new System.Drawing.Size(25, 23);
            this.btn_templateIcon.TabIndex = 6;
            this.btn_templateIcon.Text = "&...";
            this.btn_templateIcon.UseVisualStyleBackColor = true;
            this.btn_templateIcon.Click += new EventHandler(this.btn_templateIcon_Click);
            // 
            // txt_templateName
            // 
            this.txt_templateName.Location = new System.Drawing.Point(0, 75);
            this.txt_templateName.Name = "txt_templateName";
            this.txt_templateName.Size = new System.Drawing.Size(238, 20);
            this.txt_templateName.TabIndex = 3;
            this.txt_templateName.TextChanged += new EventHandler(this.txt_templateName_TextChanged);
            // 
            // txt_templateIcon
            // 
            this.txt_templateIcon.Location = new System.Drawing.Point(282, 75);
            this.txt_templateIcon.Name = "txt_templateIcon";
            this.txt_templateIcon.Size = new System.Drawing.Size(207, 20);
            this.txt_templateIcon.TabIndex = 5;
            this.txt_templateIcon.Leave += new EventHandler(this.txt_templateIcon_Leave);
            this.txt_templateIcon.KeyDown += new KeyEventHandler(this.txt_templateIcon_KeyDown);
            // 
            // pcb_templateIcon
            // 
            this.pcb_templateIcon.BackgroundImageLayout = ImageLayout.Stretch;
            this.pcb_templateIcon.Location = new System.Drawing.Point(244, 63);
            this.pcb_templateIcon.Name = "pcb_templateIcon";
            this.pcb_templateIcon.Size = new System.Drawing.Size(32, 32);
            this.pcb_templateIcon.TabIndex = 46;
            this.pcb_templateIcon.TabStop = false;
            // 
            // lbl_templateName
            // 
            this.lbl_templateName.AutoEllipsis = true;
            this.lbl_templateName.Location = new System.Drawing.Point(-3, 59);
            this.lbl_templateName.Name = "lbl_templateName";
            this.lbl_templateName.Size = new System.Drawing.Size(241, 13);
            this.lbl_templateName.TabIndex = 2;
            this.lbl_templateName.Text = "wnd_text_templateName";
            // 
            // lbl_defineVisualConfigurations
            // 
            this.lbl_defineVisualConfigurations.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lbl_defineVisualConfigurations.AutoEllipsis = true;
            this.lbl_defineVisualConfigurations.Location = new System.Drawing.Point(-3, 30);
            this.lbl_defineVisualConfigurations.Name = "lbl_defineVisualConfigurations";
            this.lbl_defineVisualConfigurations.Size = new System.Drawing.Size(523, 28);
            this.lbl_defineVisualConfigurations.TabIndex = 1;
            this.lbl_defineVisualConfigurations.Text = "wnd_text_defineVisualConfigurations";
            // 
            // lbl_wizardTemplateIntroduction
            // 
            this.lbl_wizardTemplateIntroduction.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lbl_wizardTemplateIntroduction.AutoEllipsis = true;
            this.lbl_wizardTemplateIntroduction.Location = new System.Drawing.Point(-3, 0);
            this.lbl_wizardTemplateIntroduction.Name = "lbl_wizardTemplateIntroduction";
            this.lbl_wizardTemplateIntroduction.Size = new System.Drawing.Size(523, 29);
            this.lbl_wizardTemplateIntroduction.TabIndex = 0;
            this.lbl_wizardTemplateIntroduction.Text = "wnd_text_wizardTemplateIntroduction";
            // 
            // ofd_imageFile
            // 
            this.ofd_imageFile.SupportMultiDottedExtensions = true;
            this.ofd_imageFile.Title = "wnd_title_openIconFile";
            // 
            // lbl_templateIcon
            // 
            this.lbl_templateIcon.AutoEllipsis = true;
            this.lbl_templateIcon.Location = new System.Drawing.Point(282, 59);
            this.lbl_templateIcon.Name = "lbl_templateIcon";
            this.lbl_templateIcon.Size = new System.Drawing.Size(238, 13);
            this.lbl_templateIcon.TabIndex = 4;
            this.lbl_templateIcon.Text = "wnd_text_templateIcon";
            // 
            // VisualOptionsTemplateWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gpb_templateDescription);
            this.Controls.Add(this.btn_templateIcon);
            this.Controls.Add(this.txt_templateName);
            this.Controls.Add(this.txt_templateIcon);
            this.Controls.Add(this.pcb_templateIcon);
            this.Controls.Add(this.lbl_templateName);
            this.Controls.Add(this.lbl_defineVisualConfigurations);
            this.Controls.Add(this.lbl_wizardTemplateIntroduction);
            this.Controls.Add(this.lbl_templateIcon);
            this.Name = "VisualOptionsTemplateWizard";
            this.Size = new System.Drawing.Size(520, 247);
            this.gpb_templateDescription.ResumeLayout(false);
            this.gpb_templateDescription.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcb_templateIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
