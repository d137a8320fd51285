/*
 * Builds a settings page where a combo box picks one of two child controls and shows it in the
 * panel below. Both children are created once, keyed by their display text, and reused every time
 * the user switches.
 */
using evberix.model;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace evberix.UserControls
{
    public partial class GeneralSettingsUserControl : UserControl
    {
        public MainModel mainModel = Program.MainModelInstance;

        /// <summary>
        /// Maps the display text shown in the combo box to the child control it selects; the order
        /// of insertion sets the list order.
        /// </summary>
        readonly Dictionary<string, UserControl> dict = new Dictionary<string, UserControl>();

        public GeneralSettingsUserControl()
        {
            InitializeComponent();

            dict.Clear();

            var subBoardParametersUserControl = new SubBoardParametersUserControl
            {
                Dock = DockStyle.Fill,
            };
            var daqControlSettingsUserControl = new DaqControlSettingsUserControl
            {
                Dock = DockStyle.Fill,
            };

            // パラメータ一覧コンボボックスの選択リストを定義
            string subBoardName = mainModel.GetSubBoardName();
            // Dictionary.Add throws on a repeated key, so these two display texts must stay
            // different.
            dict.Add(subBoardName + " Parameters", subBoardParametersUserControl);
            dict.Add("DAQ Control Settings", daqControlSettingsUserControl);
            // A BindingSource over the dictionary lists KeyValuePair items. "Key" becomes the
            // shown text, and "Value" is what SelectedValue returns.
            cmbSettingsControl.DataSource = new BindingSource(dict, null);
            cmbSettingsControl.DisplayMember = "Key";
            cmbSettingsControl.ValueMember = "Value";

            // パラメータ一覧コンボボックスの切り替え
            cmbSettingsControl.SelectedIndex = 0;
            // Clear detaches the child without disposing it, so the control kept in the dictionary
            // can be shown again later.
            pnlSettingsControl.Controls.Clear();
            pnlSettingsControl.Controls.Add((UserControl)cmbSettingsControl.SelectedValue);
        }

        private void cmbSettingsControl_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // パラメータ一覧コンボボックスの切り替え
            pnlSettingsControl.Controls.Clear();
            // SelectionChangeCommitted fires only on a user choice, not when SelectedIndex is set
            // in code. That is why the constructor places the first control itself.
            pnlSettingsControl.Controls.Add((UserControl)cmbSettingsControl.SelectedValue);
        }
    }
}
