/*
 * Edits the skin plugin's user configuration through five number boxes and a check box. The
 * constructor builds the controls, loads the stored values into them, and only then attaches the
 * change handlers. Each handler writes its value to the proxy's user configuration. When the proxy
 * reports the plugin running, the handler also pushes the value to the live instance through
 * EditedPlugin. Ratios and opacities are stored as fractions but shown as whole percentages, so
 * they are multiplied by 100 on load and divided by 100 on save.
 */
using System;
using System.Windows.Forms;
using PRIVOLIA.Kernel.Plugin;
using System.Drawing;

namespace PRIVOLIA.StandardPlugins.WindowsSkin
{
    /// <summary>
    /// "Skin configuration" panel: edits the window settings of the plugin's user configuration
    /// (size, title bar, fading duration, minimum and maximum opacity).
    /// </summary>
    internal class WindowsSkinUserControl : UserControl
    {
        #region Fields

        /// <summary>
        /// Gives every handler the edited plugin's user configuration, its running state and its
        /// instance.
        /// </summary>
        private ICVKLiveEditedPluginProxy _editedProxy;
        private NumericUpDown WidthRatioUpDown;
        private NumericUpDown HeightRatioUpDown;
        private CheckBox ShowTitleBarCheckBox;
        private NumericUpDown FadingDurationUpDown;
        private NumericUpDown MinOpacityUpDown;
        private NumericUpDown MaxOpacityUpDown;

        #endregion

        public WindowsSkinUserControl(ICVKLiveEditedPluginProxy editedProxy)
        {
            _editedProxy = editedProxy;
            InitializeComponent();
            // Runs before the handlers below are attached, so loading the values writes nothing
            // back to the config.
            InitializeComponentData();

            WidthRatioUpDown.ValueChanged += GlobalSizeChanged;
            HeightRatioUpDown.ValueChanged += GlobalSizeChanged;
            ShowTitleBarCheckBox.CheckedChanged += ShowTitleBarCheckBox_CheckedChanged;
            FadingDurationUpDown.ValueChanged += FadingDurationUpDown_ValueChanged;
            MinOpacityUpDown.ValueChanged += MinOpacityUpDown_ValueChanged;
            MaxOpacityUpDown.ValueChanged += MaxOpacityUpDown_ValueChanged;
        }

        /// <summary>
        /// Casts the proxy's instance to the skin plugin. The handlers use it only after IsRunning
        /// is true; InitializeComponentData uses it at load time.
        /// </summary>
        private WindowsSkinPlugin EditedPlugin
        {
            get { return (WindowsSkinPlugin)_editedProxy.Instance; }
        }

        #region Methods

        /// <summary>
        /// Both ratios are stored together whichever box changed, so the plugin always receives a
        /// matching pair; boxes at 80 and 50 give 0.8 and 0.5.
        /// </summary>
        private void GlobalSizeChanged(object sender, EventArgs e)
        {
            // Ratios of the screen's working area, shown in percent.
            float widthRatio = (float)WidthRatioUpDown.Value / 100;
            float heightRatio = (float)HeightRatioUpDown.Value / 100;
            _editedProxy.Config.User["WidthRatio"] = widthRatio;
            _editedProxy.Config.User["HeightRatio"] = heightRatio;
            if (_editedProxy.IsRunning)
            {
                EditedPlugin.SetGlobalSize(widthRatio, heightRatio);
            }
        }

        private void ShowTitleBarCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            _editedProxy.Config.User["ShowTitleBar"] = ShowTitleBarCheckBox.Checked;
            if (_editedProxy.IsRunning)
            {
                EditedPlugin.ChangeTitleBar(ShowTitleBarCheckBox.Checked);
            }
        }

        /// <summary>
        /// The duration is stored in milliseconds as an int, unchanged; the box's range of 0 to
        /// 60000 fits in it.
        /// </summary>
        private void FadingDurationUpDown_ValueChanged(object sender, EventArgs e)
        {
            _editedProxy.Config.User["FadingDuration"] = (int)FadingDurationUpDown.Value;
            if (_editedProxy.IsRunning)
            {
                EditedPlugin.SetFadingDuration((int)FadingDurationUpDown.Value);
            }
        }

        private void MinOpacityUpDown_ValueChanged(object sender, EventArgs e)
        {
            // Percent to fraction: 35 in the box is stored and sent as 0.35.
            float opacity = (float)MinOpacityUpDown.Value / 100;
            _editedProxy.Config.User["MinOpacity"] = opacity;
            if (_editedProxy.IsRunning)
            {
                EditedPlugin.SetMinOpacity(opacity);
            }
        }

        private void MaxOpacityUpDown_ValueChanged(object sender, EventArgs e)
        {
            float opacity = (float)MaxOpacityUpDown.Value / 100;
            // The maximum opacity is stored under the key MainOpacity, which is the same key
            // InitializeComponentData reads back.
            _editedProxy.Config.User["MainOpacity"] = opacity;
            if (_editedProxy.IsRunning)
            {
                EditedPlugin.SetMaxOpacity(opacity);
            }
        }

        /// <summary>
        /// Each cast expects the type the handlers write: float for ratios and opacities, int for
        /// the duration and bool for the title bar. A stored value outside a box's Minimum and
        /// Maximum makes the NumericUpDown Value setter throw.
        /// </summary>
        private void InitializeComponentData()
        {
            // The defaults must exist before the casts below.
            EditedPlugin.LoadDefaultUserConfiguration();

            // A stored 0.75 shows as 75 in the box.
            WidthRatioUpDown.Value = (decimal)((float)_editedProxy.Config.User["WidthRatio"] * 100);
            HeightRatioUpDown.Value = (decimal)((float)_editedProxy.Config.User["HeightRatio"] * 100);
            ShowTitleBarCheckBox.Checked = (bool)_editedProxy.Config.User["ShowTitleBar"];
            FadingDurationUpDown.Value = (int)_editedProxy.Config.User["FadingDuration"];
            MinOpacityUpDown.Value = (decimal)((float)_editedProxy.Config.User["MinOpacity"] * 100);
            MaxOpacityUpDown.Value = (decimal)((float)_editedProxy.Config.User["MainOpacity"] * 100);
        }

        /// <summary>
        /// One group box holds rows 0 to 4 made by AddNumber, with the title bar check box placed
        /// below the last row at y 165.
        /// </summary>
        private void InitializeComponent()
        {
            GroupBox groupBox = new GroupBox();
            groupBox.Text = "Skin configuration";
            groupBox.Location = new Point(3, 3);
            groupBox.Size = new Size(300, 200);
            WidthRatioUpDown = AddNumber(groupBox, "Width (% of the screen) :", 0, 10, 100, 1);
            HeightRatioUpDown = AddNumber(groupBox, "Height (% of the screen) :", 1, 10, 100, 1);
            FadingDurationUpDown = AddNumber(groupBox, "Fading duration (ms) :", 2, 0, 60000, 500);
            MinOpacityUpDown = AddNumber(groupBox, "Minimum opacity (%) :", 3, 0, 100, 5);
            MaxOpacityUpDown = AddNumber(groupBox, "Maximum opacity (%) :", 4, 0, 100, 5);
            ShowTitleBarCheckBox = new CheckBox();
            ShowTitleBarCheckBox.Text = "Show the title bar";
            ShowTitleBarCheckBox.Location = new Point(15, 165);
            ShowTitleBarCheckBox.Size = new Size(200, 17);
            groupBox.Controls.Add(ShowTitleBarCheckBox);
            Controls.Add(groupBox);
            Size = new Size(310, 210);
        }

        /// <summary>
        /// Adds a labelled number box on the given row of the group box.
        /// </summary>
        private static NumericUpDown AddNumber(Control parent, string text, int row, int minimum, int maximum, int increment)
        {
            Label label = new Label();
            label.Text = text;
            // Each row sits 28 pixels lower, and the box sits two pixels above its label: row 2
            // puts the label at y 83 and the box at y 81.
            label.Location = new Point(15, 27 + row * 28);
            label.Size = new Size(170, 20);
            NumericUpDown number = new NumericUpDown();
            number.Minimum = minimum;
            number.Maximum = maximum;
            number.Increment = increment;
            number.Location = new Point(190, 25 + row * 28);
            number.Size = new Size(90, 20);
            parent.Controls.Add(label);
            parent.Controls.Add(number);
            return number;
        }

        #endregion
    }
}
