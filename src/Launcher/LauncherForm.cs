/*
 * A launcher window that shows a splash picture over four image buttons, then removes the splash
 * once setup has run. The constructor maximizes the form and fills it with the splash. Load starts
 * a 2000 ms timer, and its single tick does the setup: it records screen facts in RuntimeState,
 * creates the shared media source, loads four layer surfaces per button from embedded resources
 * through LoadSurface, and removes the splash. The start, help and about handlers each play an
 * embedded sound through PlaySound and then open a modal dialog.
 */
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Reflection;
using System;
using System.ComponentModel;
using AboutDialogs;
using Audio;
using BufferedControls;
using Configuration;
using HelpDialogs;
using Interop;
using Resources;
using Sketch;
using Surfaces;

namespace Launcher
{

    public partial class LauncherForm : Form
    {
        /// <summary>
        /// Partial method: when no other part of the class supplies a body, the call in the
        /// constructor does nothing.
        /// </summary>
        partial void InitializeForm(LauncherForm form);
        /// <summary>
        /// Created in timer_Tick; until then LoadSurface finds it null and returns null through
        /// its catch.
        /// </summary>
        private static IMediaSource mediaSource;
        private IContainer components = null;
        private PictureBox pictureBox1;
        private Timer timer;
        private DoubleBufferedControl startButton;
        private DoubleBufferedControl helpButton;
        private DoubleBufferedControl aboutButton;
        private DoubleBufferedControl exitButton;

        public LauncherForm()
        {
            InitializeForm(this);
            // InitializeComponent creates pictureBox1, so the splash setup below must come after
            // it.
            this.InitializeComponent();
            this.WindowState = FormWindowState.Maximized;
            // Bringing the splash to the front and docking it to fill hides the buttons until
            // timer_Tick disposes it.
            this.pictureBox1.BringToFront();
            this.pictureBox1.Show();
            this.pictureBox1.Dock = DockStyle.Fill;
        }

        private void LauncherForm_Load(object sender, EventArgs e)
        {
            // The timer starts disabled, so setup waits about 2000 ms after the form loads.
            this.timer.Enabled = true;
        }

        /// <summary>
        /// Builds the resource name from two resource strings around name and hands the resource's
        /// bytes to mediaSource. Any failure gives null instead of an exception, including a
        /// missing resource whose stream is null.
        /// </summary>
        private IDisplayTarget LoadSurface(string name)
        {
            IDisplayTarget surface;

            byte[] buffer;
            uint length;

            try
            {
                MemoryStream stream = new MemoryStream();
                Assembly.GetExecutingAssembly().GetManifestResourceStream(StringResources.GetString(3182) + name + StringResources.GetString(3216)).CopyTo(stream);
                buffer = stream.GetBuffer();
                // GetBuffer can be longer than the data, so the real stream length is passed
                // alongside it.
                length = (uint)stream.Length;

                mediaSource.WriteBuffer(buffer, length, default(BufferRequest), out surface);
            }
            catch
            {
                surface = null;
            }

            return surface;
        }

        /// <summary>
        /// Loads a sound the same way as LoadSurface but without a catch, so any exception reaches
        /// the click handler that called it.
        /// </summary>
        private void PlaySound(string name)
        {
            MemoryStream stream = new MemoryStream();
            Assembly.GetExecutingAssembly().GetManifestResourceStream(StringResources.GetString(3228) + name + StringResources.GetString(3262)).CopyTo(stream);
            byte[] data = stream.GetBuffer();
            SoundPlayer player = new SoundPlayer(data);
            player.Play();
        }

        private void timer_Tick(object sender, System.EventArgs e)
        {
            // Disabling the timer first makes this setup run once, because Load enables the timer
            // only once.
            this.timer.Enabled = false;

            // Level is 1 when the work area is narrower than 480, or shorter than 480 minus two
            // menu heights. For example, with a 26-pixel menu height the height limit is 428, so a
            // 480x400 work area gives Level 1 and 480x600 gives Level 2.
            Rectangle workArea = Screen.PrimaryScreen.WorkingArea;
            if (workArea.Width < 480)
            {
                RuntimeState.Level = 1;
            }
            else
            {
                if (workArea.Height < 480 - SystemInformation.MenuHeight * 2)
                {
                    RuntimeState.Level = 1;
                }
                else
                {
                    RuntimeState.Level = 2;
                }
            }

            RuntimeState.PictureFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + StringResources.GetString(3274);

            // The form is still maximized here, so its size follows the screen. The flag is only
            // ever set to true, never cleared.
            if ((this.Width == 320 && this.Height == 480) || (this.Width == 480 && this.Height == 320))
            {
                RuntimeState.IsHvgaScreen = true;
            }

            // Must be set before any LoadSurface call below.
            mediaSource = new Imaging.ImagingFactory();

            // One shadow surface is loaded once and shared by all four buttons.
            IDisplayTarget shadow = this.LoadSurface(StringResources.GetString(3356));

            // A layer whose resource fails to load is passed on as null.
            startButton.SetForegroundLayer(this.LoadSurface(StringResources.GetString(3374)));
            startButton.SetBackLayer(this.LoadSurface(StringResources.GetString(3388)));
            startButton.SetOverlayLayer(this.LoadSurface(StringResources.GetString(3408)));
            startButton.SetShadowLayer(shadow);

            helpButton.SetForegroundLayer(this.LoadSurface(StringResources.GetString(3428)));
            helpButton.SetBackLayer(this.LoadSurface(StringResources.GetString(3444)));
            helpButton.SetOverlayLayer(this.LoadSurface(StringResources.GetString(3466)));
            helpButton.SetShadowLayer(shadow);

            exitButton.SetForegroundLayer(this.LoadSurface(StringResources.GetString(3488)));
            exitButton.SetBackLayer(this.LoadSurface(StringResources.GetString(3504)));
            exitButton.SetOverlayLayer(this.LoadSurface(StringResources.GetString(3526)));
            exitButton.SetShadowLayer(shadow);

            aboutButton.SetForegroundLayer(this.LoadSurface(StringResources.GetString(3548)));
            aboutButton.SetBackLayer(this.LoadSurface(StringResources.GetString(3564)));
            aboutButton.SetOverlayLayer(this.LoadSurface(StringResources.GetString(3586)));
            aboutButton.SetShadowLayer(shadow);

            // Removing the splash and leaving the maximized state reveals the buttons at their
            // designed layout.
            this.pictureBox1.Hide();
            this.pictureBox1.Dispose();
            this.WindowState = FormWindowState.Normal;
        }

        private void OnClickStart(object sender, System.EventArgs e)
        {
            this.PlaySound(StringResources.GetString(3608));
            MainForm sMainForm = new MainForm();
            // ShowDialog blocks until the main form closes, and the launcher stays open behind it.
            sMainForm.ShowDialog();
        }

        private void OnClickHelp(object sender, System.EventArgs e)
        {
            this.PlaySound(StringResources.GetString(3622));
            HelpDialog helpDialog = new HelpDialog();
            helpDialog.ShowDialog();
        }

        private void OnClickExit(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void OnClickAbout(object sender, System.EventArgs e)
        {
            this.PlaySound(StringResources.GetString(3636));
            AboutForm aboutForm = new AboutForm();
            aboutForm.ShowDialog();
            aboutForm.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit dispose and only if one exists;
            // base.Dispose runs in every case.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, stacks the four buttons in a 180x50 column, and wires the click,
        /// tick and load handlers. The splash is added last, so it starts behind the buttons until
        /// the constructor brings it forward.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LauncherForm));
            this.pictureBox1 = new PictureBox();
            this.timer = new Timer();
            this.helpButton = new DoubleBufferedControl();
            this.startButton = new DoubleBufferedControl();
            this.aboutButton = new DoubleBufferedControl();
            this.exitButton = new DoubleBufferedControl();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = Color.Black;
            this.pictureBox1.Image = (Image)resources.GetObject(StringResources.GetString(3650));
            this.pictureBox1.Location = new Point(70, 135);
            this.pictureBox1.Name = StringResources.GetString(3688);
            this.pictureBox1.Size = new Size(100, 50);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            // 
            // timer
            // 
            this.timer.Interval = 2000;
            this.timer.Tick += new EventHandler(this.timer_Tick);
            // 
            // helpButton
            // 
            this.helpButton.Location = new Point(30, 90);
            this.helpButton.Name = StringResources.GetString(3714);
            this.helpButton.Size = new Size(180, 50);
            this.helpButton.TabIndex = 8;
            this.helpButton.Text = StringResources.GetString(3736);
            this.helpButton.Click += new EventHandler(this.OnClickHelp);
            // 
            // startButton
            // 
            this.startButton.Location = new Point(31, 24);
            this.startButton.Name = StringResources.GetString(3760);
            this.startButton.Size = new Size(180, 50);
            this.startButton.TabIndex = 6;
            this.startButton.Text = StringResources.GetString(3780);
            this.startButton.Click += new EventHandler(this.OnClickStart);
            // 
            // aboutButton
            // 
            this.aboutButton.Location = new Point(30, 222);
            this.aboutButton.Name = StringResources.GetString(3804);
            this.aboutButton.Size = new Size(180, 50);
            this.aboutButton.TabIndex = 9;
            this.aboutButton.Text = StringResources.GetString(3824);
            this.aboutButton.Click += new EventHandler(this.OnClickAbout);
            // 
            // exitButton
            // 
            this.exitButton.Location = new Point(30, 156);
            this.exitButton.Name = StringResources.GetString(3848);
            this.exitButton.Size = new Size(180, 50);
            this.exitButton.TabIndex = 10;
            this.exitButton.Text = StringResources.GetString(3866);
            this.exitButton.Click += new EventHandler(this.OnClickExit);
            // 
            // LauncherForm
            // 
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = Color.Black;
            this.ClientSize = new Size(240, 294);
            this.Controls.Add(this.exitButton);
            this.Controls.Add(this.aboutButton);
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.startButton);
            this.Controls.Add(this.pictureBox1);
            this.MinimizeBox = false;
            this.Name = StringResources.GetString(3884);
            this.Text = StringResources.GetString(3900);
            this.Load += new EventHandler(this.LauncherForm_Load);
            this.ResumeLayout(false);
        }
    }
}
