using System;
using System.Windows.Forms;
using PRIVOLIA.Kernel.Plugin;

namespace PRIVOLIA.Application
{
    /// <summary>
    /// The plugin configuration window: lists the discovered plugins, sets their status and shows the
    /// panels their editors create for their user settings.
    /// </summary>
    public class CVKConfigForm : Form
    {
        private ICVKPluginManager _pluginManager;
        private ListView pluginList;
        private ComboBox statusBox;
        private FlowLayoutPanel editorPanels;

        public CVKConfigForm(ICVKPluginManager pluginManager)
        {
            _pluginManager = pluginManager;
            InitializeComponent();
            foreach (PRIVOLIAPluginStub stub in _pluginManager.Plugins)
            {
                ListViewItem item = new ListViewItem(new string[] { stub.PluginInfo.PublicName, stub.PluginInfo.Version.ToString(), stub.PluginInfo.Description, stub.Status.ToString() });
                item.Tag = stub;
                pluginList.Items.Add(item);
            }
        }

        private PRIVOLIAPluginStub SelectedPlugin
        {
            get { return pluginList.SelectedItems.Count == 0 ? null : (PRIVOLIAPluginStub)pluginList.SelectedItems[0].Tag; }
        }

        private void OnPluginListSelectedIndexChanged(object sender, EventArgs e)
        {
            // Disposing a panel also removes it from editorPanels.
            while (editorPanels.Controls.Count > 0)
                editorPanels.Controls[0].Dispose();
            statusBox.Enabled = SelectedPlugin != null;
            if (SelectedPlugin == null)
                return;
            statusBox.SelectedItem = SelectedPlugin.Status & PRIVOLIAPluginStatus.ConfigurationMask;
            // A panel is shown with its editor running: started as the kernel starts a plugin, after
            // the plugins that the editor requires to run; the editor's own status is kept. An
            // editor that gives no panel (it works in its own window) is not started.
            foreach (PRIVOLIAPluginStub editor in _pluginManager.GetEditorPlugins(PRIVOLIATypeDescriptor.User, SelectedPlugin.PluginInfo.PluginID))
            {
                Panel panel = editor.Edition.CreatePanel(PRIVOLIATypeDescriptor.User, null);
                if (panel == null)
                    continue;
                PRIVOLIAPluginStatus status = editor.Status;
                editor.Status = PRIVOLIAPluginStatus.AutomaticStart;
                _pluginManager.AutoStart(true);
                editor.Status = status;
                editorPanels.Controls.Add(panel);
            }
        }

        private void OnStatusBoxSelectionChangeCommitted(object sender, EventArgs e)
        {
            // Disabling a plugin stops it; a plugin set to start automatically is started now.
            SelectedPlugin.Status = (PRIVOLIAPluginStatus)statusBox.SelectedItem;
            if (SelectedPlugin.Status == PRIVOLIAPluginStatus.AutomaticStart)
                _pluginManager.AutoStart(true);
            // A status change may change which plugins and editors can run.
            foreach (ListViewItem item in pluginList.Items)
                item.SubItems[3].Text = ((PRIVOLIAPluginStub)item.Tag).Status.ToString();
            OnPluginListSelectedIndexChanged(sender, e);
        }

        private void InitializeComponent()
        {
            this.pluginList = new System.Windows.Forms.ListView();
            this.statusBox = new System.Windows.Forms.ComboBox();
            this.editorPanels = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // pluginList
            // 
            this.pluginList.Columns.Add("Name", 150);
            this.pluginList.Columns.Add("Version", 60);
            this.pluginList.Columns.Add("Description", 250);
            this.pluginList.Columns.Add("Status", 100);
            this.pluginList.Dock = System.Windows.Forms.DockStyle.Top;
            this.pluginList.FullRowSelect = true;
            this.pluginList.HideSelection = false;
            this.pluginList.MultiSelect = false;
            this.pluginList.Size = new System.Drawing.Size(600, 200);
            this.pluginList.View = System.Windows.Forms.View.Details;
            this.pluginList.SelectedIndexChanged += new System.EventHandler(this.OnPluginListSelectedIndexChanged);
            // 
            // statusBox
            // 
            this.statusBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.statusBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.statusBox.Enabled = false;
            this.statusBox.Items.AddRange(new object[] { PRIVOLIAPluginStatus.Disabled, PRIVOLIAPluginStatus.Manual, PRIVOLIAPluginStatus.AutomaticStart });
            this.statusBox.SelectionChangeCommitted += new System.EventHandler(this.OnStatusBoxSelectionChangeCommitted);
            // 
            // editorPanels
            // 
            this.editorPanels.AutoScroll = true;
            this.editorPanels.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // CVKConfigForm
            // 
            this.ClientSize = new System.Drawing.Size(600, 500);
            this.Controls.Add(this.editorPanels);
            this.Controls.Add(this.statusBox);
            this.Controls.Add(this.pluginList);
            this.Text = "Plugins";
            this.ResumeLayout(false);
        }
    }
}
