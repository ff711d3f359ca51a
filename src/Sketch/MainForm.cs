/*
 * Shows a sketch canvas that fills the form, under a menu whose single item sets DialogResult to
 * Cancel, which ends a ShowDialog call on this form.
 */
using System;
using System.Windows.Forms;

namespace Sketch
{
    /// <summary>
    /// The sketch screen that the launcher's Start button opens.
    /// </summary>
    public partial class MainForm : Form
    {
        private SketchCanvas sketchCanvas;
        private MainMenu mainMenu;
        private MenuItem menuItemClose;

        public MainForm()
        {
            InitializeComponent();
        }

        private void MenuItemCloseClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void InitializeComponent()
        {
            sketchCanvas = new SketchCanvas();
            mainMenu = new MainMenu();
            menuItemClose = new MenuItem();
            SuspendLayout();
            sketchCanvas.Dock = DockStyle.Fill;
            mainMenu.MenuItems.Add(menuItemClose);
            menuItemClose.Text = global::Resources.StringResources.GetString(1550);
            menuItemClose.Click += new EventHandler(MenuItemCloseClick);
            Controls.Add(sketchCanvas);
            Menu = mainMenu;
            ResumeLayout(false);
        }
    }
}
