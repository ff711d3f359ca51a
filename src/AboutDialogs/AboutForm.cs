/*
 * A small about dialog. The constructor lets the optional InitializeForm hook run, then builds
 * every control in InitializeComponent under a wait cursor. When the form loads, the version label
 * is rewritten from a resource string and the running assembly's version. Each link label hands
 * two resource strings to ProcessLauncher.Launch, and the Close menu item ends the dialog with
 * Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace AboutDialogs
{
    public partial class AboutForm : Form
    {
        /// <summary>
        /// Partial method: without an implementing declaration, the compiler drops the call in the
        /// constructor entirely.
        /// </summary>
        partial void InitializeForm(AboutForm form);
        /// <summary>
        /// Owns the timer, so disposing it in Dispose also disposes the timer; the controls added
        /// to Controls are disposed by the base form.
        /// </summary>
        private IContainer components;
        private Timer timer;
        private Label labelVersion;
        private Label labelVersionTitle;
        private Label labelDescription;
        private PictureBox pictureBoxLogo;
        private Label labelLinksHeader;
        private LinkLabel linkLabel1;
        private MainMenu mainMenu;
        private MenuItem menuItemClose;
        private LinkLabel linkLabel2;
        private Label labelLink2;
        private Label labelLink1;
        private Label labelTitle;
        private Label labelSubtitle;

        public AboutForm()
        {
            // Runs before InitializeComponent, so an implementation sees every control field still
            // null.
            InitializeForm(this);
            Cursor.Current = Cursors.WaitCursor;
            InitializeComponent();
            Cursor.Current = Cursors.Default;
        }

        private void AboutForm_Load(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // The label shows the string from GetString(994) followed by the executing assembly's
            // version in major.minor.build.revision form, e.g. 1.2.0.0. Load runs after the
            // constructor, so this replaces the text set in InitializeComponent.
            labelVersion.Text = global::Resources.StringResources.GetString(994) + Assembly.GetExecutingAssembly().GetName().Version.ToString();
            Cursor.Current = Cursors.Default;
        }

        private void LinkLabel1Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            global::App.Launching.ProcessLauncher.Launch(global::Resources.StringResources.GetString(1002), global::Resources.StringResources.GetString(1042));
            Cursor.Current = Cursors.Default;
        }

        private void MenuItemCloseClick(object sender, EventArgs e)
        {
            // On a modal form, assigning DialogResult closes it and ShowDialog returns Cancel to
            // the caller.
            DialogResult = DialogResult.Cancel;
        }

        private void LinkLabel2Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            global::App.Launching.ProcessLauncher.Launch(global::Resources.StringResources.GetString(1136), global::Resources.StringResources.GetString(1182));
            Cursor.Current = Cursors.Default;
        }

        protected override void Dispose(bool disposing)
        {
            // components is only assigned in InitializeComponent, hence the null check.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AboutForm));
            components = new Container();
            timer = new Timer(components);
            labelVersion = new Label();
            labelVersionTitle = new Label();
            labelDescription = new Label();
            pictureBoxLogo = new PictureBox();
            labelLinksHeader = new Label();
            linkLabel1 = new LinkLabel();
            mainMenu = new MainMenu();
            menuItemClose = new MenuItem();
            linkLabel2 = new LinkLabel();
            labelLink2 = new Label();
            labelLink1 = new Label();
            labelTitle = new Label();
            labelSubtitle = new Label();
            SuspendLayout();
            // 
            // timer
            // 
            timer.Enabled = true;
            timer.Interval = 1000;
            // 
            // labelVersion
            // 
            labelVersion.Location = new Point(82, 4);
            labelVersion.Name = global::Resources.StringResources.GetString(1230);
            labelVersion.Size = new Size(77, 20);
            labelVersion.Text = global::Resources.StringResources.GetString(1258);
            // 
            // labelVersionTitle
            // 
            labelVersionTitle.Location = new Point(1, 4);
            labelVersionTitle.Name = global::Resources.StringResources.GetString(1280);
            labelVersionTitle.Size = new Size(117, 20);
            labelVersionTitle.Text = global::Resources.StringResources.GetString(1302);
            // 
            // labelDescription
            // 
            labelDescription.Location = new Point(1, 24);
            labelDescription.Name = global::Resources.StringResources.GetString(1318);
            labelDescription.Size = new Size(180, 23);
            labelDescription.Text = global::Resources.StringResources.GetString(1334);
            // 
            // pictureBoxLogo
            // 
            pictureBoxLogo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            pictureBoxLogo.Image = (Image)resources.GetObject(global::Resources.StringResources.GetString(1362));
            pictureBoxLogo.Location = new Point(171, 3);
            pictureBoxLogo.Name = global::Resources.StringResources.GetString(1400);
            pictureBoxLogo.Size = new Size(64, 64);
            pictureBoxLogo.SizeMode = PictureBoxSizeMode.StretchImage;
            // 
            // labelLinksHeader
            // 
            labelLinksHeader.Location = new Point(7, 44);
            labelLinksHeader.Name = global::Resources.StringResources.GetString(1426);
            labelLinksHeader.Size = new Size(164, 23);
            labelLinksHeader.Text = global::Resources.StringResources.GetString(1442);
            // 
            // linkLabel1
            // 
            linkLabel1.Location = new Point(68, 67);
            linkLabel1.Name = global::Resources.StringResources.GetString(1478);
            linkLabel1.Size = new Size(164, 20);
            linkLabel1.TabIndex = 6;
            linkLabel1.Text = global::Resources.StringResources.GetString(1510);
            linkLabel1.Click += new EventHandler(LinkLabel1Click);
            // 
            // mainMenu
            // 
            mainMenu.MenuItems.Add(menuItemClose);
            // 
            // menuItemClose
            // 
            menuItemClose.Text = global::Resources.StringResources.GetString(1550);
            menuItemClose.Click += new EventHandler(MenuItemCloseClick);
            // 
            // linkLabel2
            // 
            linkLabel2.Location = new Point(68, 89);
            linkLabel2.Name = global::Resources.StringResources.GetString(1558);
            linkLabel2.Size = new Size(164, 20);
            linkLabel2.TabIndex = 28;
            linkLabel2.Text = global::Resources.StringResources.GetString(1586);
            linkLabel2.Click += new EventHandler(LinkLabel2Click);
            // 
            // labelLink2
            // 
            labelLink2.Location = new Point(4, 89);
            labelLink2.Name = global::Resources.StringResources.GetString(1636);
            labelLink2.Size = new Size(72, 20);
            labelLink2.Text = global::Resources.StringResources.GetString(1652);
            // 
            // labelLink1
            // 
            labelLink1.Location = new Point(4, 67);
            labelLink1.Name = global::Resources.StringResources.GetString(1666);
            labelLink1.Size = new Size(72, 20);
            labelLink1.Text = global::Resources.StringResources.GetString(1682);
            // 
            // labelTitle
            // 
            labelTitle.Font = new Font(global::Resources.StringResources.GetString(1696), 11F, FontStyle.Bold);
            labelTitle.ForeColor = Color.Orange;
            labelTitle.Location = new Point(-2, 119);
            labelTitle.Name = global::Resources.StringResources.GetString(1708);
            labelTitle.Size = new Size(244, 24);
            labelTitle.Text = global::Resources.StringResources.GetString(1724);
            labelTitle.TextAlign = ContentAlignment.TopCenter;
            // 
            // labelSubtitle
            // 
            labelSubtitle.Font = new Font(global::Resources.StringResources.GetString(1758), 11F, FontStyle.Bold);
            labelSubtitle.ForeColor = Color.Orange;
            labelSubtitle.Location = new Point(-2, 149);
            labelSubtitle.Name = global::Resources.StringResources.GetString(1770);
            labelSubtitle.Size = new Size(244, 46);
            labelSubtitle.Text = global::Resources.StringResources.GetString(1786);
            labelSubtitle.TextAlign = ContentAlignment.TopCenter;
            // 
            // AboutForm
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(240, 268);
            Controls.Add(labelSubtitle);
            Controls.Add(labelTitle);
            Controls.Add(pictureBoxLogo);
            Controls.Add(linkLabel2);
            Controls.Add(linkLabel1);
            Controls.Add(labelLinksHeader);
            Controls.Add(labelDescription);
            Controls.Add(labelLink2);
            Controls.Add(labelLink1);
            Controls.Add(labelVersion);
            Controls.Add(labelVersionTitle);
            KeyPreview = true;
            Menu = mainMenu;
            Name = global::Resources.StringResources.GetString(1818);
            Text = global::Resources.StringResources.GetString(1836);
            Load += new EventHandler(AboutForm_Load);
            ResumeLayout(false);
        }
    }
}
