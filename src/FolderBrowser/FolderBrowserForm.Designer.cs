namespace FolderBrowser {
    public partial class FolderBrowserForm : System.Windows.Forms.Form {
        partial void InitializeForm(FolderBrowserForm form);
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.MenuItem selectMenuItem;
        private System.Windows.Forms.MenuItem cancelMenuItem;
        private System.Windows.Forms.TreeView folderTreeView;
        private System.Windows.Forms.ImageList imageList;
        private string selectedPath;
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components!=null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent() {
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.selectMenuItem = new System.Windows.Forms.MenuItem();
            this.cancelMenuItem = new System.Windows.Forms.MenuItem();
            this.folderTreeView = new System.Windows.Forms.TreeView();
            this.imageList = new System.Windows.Forms.ImageList();
            this.SuspendLayout();
            // mainMenu
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                    this.selectMenuItem,
                    this.cancelMenuItem});
            // selectMenuItem
            this.selectMenuItem.Text = Resources.StringResources.GetString(3074);
            this.selectMenuItem.Click += new System.EventHandler(this.SelectMenuItem_Click);
            // cancelMenuItem
            this.cancelMenuItem.Text = Resources.StringResources.GetString(3082);
            this.cancelMenuItem.Click += new System.EventHandler(this.CancelMenuItem_Click);
            // folderTreeView
            this.folderTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.folderTreeView.ImageIndex = 0;
            this.folderTreeView.ImageList = this.imageList;
            this.folderTreeView.Location = new System.Drawing.Point(0, 0);
            this.folderTreeView.Name = Resources.StringResources.GetString(3090);
            this.folderTreeView.SelectedImageIndex = 0;
            this.folderTreeView.Size = new System.Drawing.Size(240, 268);
            this.folderTreeView.TabIndex = 0;
            this.folderTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.FolderTreeView_AfterSelect);
            // imageList
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            // FolderBrowserForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.folderTreeView);
            this.Menu = this.mainMenu;
            this.Name = Resources.StringResources.GetString(3112);
            this.Text = Resources.StringResources.GetString(3134);
            this.Load += new System.EventHandler(this.FolderBrowserForm_Load);
            this.ResumeLayout(false);
        }
        #region Form-Based Code
        // Constructor
        [System.Diagnostics.DebuggerNonUserCode()]
        public FolderBrowserForm() {
            InitializeForm(this);
            InitializeComponent();
        }
        #endregion
        #region Propriedades
        public string GetSelectedPath() {
            return selectedPath;
        }
        public void SetSelectedPath(string value) {
            selectedPath = value;
        }
        #endregion
        #region Controle
        private void FolderBrowserForm_Load(object sender, System.EventArgs e) {
            imageList.Images.Clear();
            if (Configuration.RuntimeState.IsHvgaScreen || Configuration.RuntimeState.Level == 2) {
                imageList.ImageSize = new System.Drawing.Size(32, 32);
                imageList.Images.Add(BabayPaint.Properties.Resources.GetFolderIcon32());
                imageList.Images.Add(BabayPaint.Properties.Resources.GetPictureIcon32());
            } else {
                imageList.ImageSize = new System.Drawing.Size(16, 16);
                imageList.Images.Add(BabayPaint.Properties.Resources.GetFolderIcon16());
                imageList.Images.Add(BabayPaint.Properties.Resources.GetPictureIcon16());
            }
            selectedPath = "";
            selectMenuItem.Enabled = false;
            LoadFolders();
        }
        private void LoadFolders() {
            System.IO.DirectoryInfo root;
            System.IO.DirectoryInfo[] directories;
            System.IO.DirectoryInfo directory;
            System.Windows.Forms.TreeNode node;
            int index;
            try {
                root=new System.IO.DirectoryInfo(Configuration.RuntimeState.PictureFolder);
                folderTreeView.BeginUpdate();
                folderTreeView.Nodes.Clear();
                directories=root.GetDirectories();
                for (index=0; index<directories.Length; index++) {
                    directory=directories[index];
                    node=new System.Windows.Forms.TreeNode();
                    node.Text=directory.Name;
                    node.Tag=Resources.StringResources.GetString(3146);
                    folderTreeView.Nodes.Add(node);
                    node.ImageIndex=0;
                    node.SelectedImageIndex=0;
                    LoadFiles(directory,node);
                }
            } catch (System.Exception ex) {
                System.Windows.Forms.MessageBox.Show(ex.Message, Configuration.RuntimeState.Label);
            } finally {
                folderTreeView.EndUpdate();
            }
        }
        private void LoadFiles(System.IO.DirectoryInfo directory,System.Windows.Forms.TreeNode parentNode) {
            System.IO.FileInfo file;
            int index;
            System.IO.FileInfo[] files;
            System.Windows.Forms.TreeNode fileNode;
            try {
                files=directory.GetFiles();
                for (index=0; index<files.Length; index++) {
                    file=files[index];
                    if ((file.Extension.ToUpper()).Equals(Resources.StringResources.GetString(3152))) {
                        fileNode=new System.Windows.Forms.TreeNode();
                        fileNode.Text=file.Name;
                        fileNode.Tag=file.FullName;
                        parentNode.Nodes.Add(fileNode);
                        fileNode.ImageIndex=1;
                        fileNode.SelectedImageIndex=1;
                    }
                }
            } catch {
            }
        }
        private void CancelMenuItem_Click(object sender,System.EventArgs e) {
            this.DialogResult=System.Windows.Forms.DialogResult.Cancel;
        }
        private void SelectMenuItem_Click(object sender,System.EventArgs e) {
            this.DialogResult=System.Windows.Forms.DialogResult.Yes;
        }
        private void FolderTreeView_AfterSelect(object sender,System.Windows.Forms.TreeViewEventArgs e) {
            if (folderTreeView.SelectedNode.ImageIndex==1) {
                selectedPath=folderTreeView.SelectedNode.Tag.ToString();
                selectMenuItem.Enabled=true;
            } else {
                selectMenuItem.Enabled=false;
            }
        }
        #endregion
    }
}
