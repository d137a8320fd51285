/*
 * Builds a two-column grid holding a label and an editor for each GuiParameter the sub-board
 * supplies. Each editor is bound, through one BindingSource, to the property named by the
 * parameter on the model's SubBoardSetting. The source's data is assigned when the grid is built
 * and again on the model's SettingLoaded event. State transitions reported by the model's
 * StateManager enable or disable the whole grid.
 */
using evberix.model;
using evberix.util;
using SubBoardInterface;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace evberix.UserControls
{
    public partial class SubBoardParametersUserControl : UserControl
    {
        public MainModel mainModel = Program.MainModelInstance;

        public SubBoardParametersUserControl()
        {
            // Runs first so that tlpSubBoardParamContents and bnsSubBoardSetting exist before the
            // grid is built.
            InitializeComponent();

            // データバインドで使用するコントロールを作る
            CreateControlForParameter(tlpSubBoardParamContents, mainModel.SubBoard.GuiParameters());

            // ツールチップの更新
            Utils.UpdateTooltip(this, Utils.InstallDirFilePath(mainModel.SubBoard.TooltipFileName));

            ////////////////////////////////////////////////////////////////////////////////////////////
            /*
             * 参照渡しされるオブジェクトで連動を実現する。
             * 提携する方のオブジェクトが丸ごと差し変わってしまうのを、アプリケーションのインスタンス
             * 初期化実装の都合上避けられないため、Init直後に書き換えを補うようにイベントが用意されて
             * いるのでそれを利用している。
             */
            mainModel.SettingLoaded += () =>
            {
                // Reassigning DataSource rebinds every existing editor without rebuilding the
                // grid.
                InitializeBindings();
            };

            // 状態遷移が完了したときに通知を受け取る
            mainModel.StateManager.TransitionCompleted += OnStateTransitionCompleted;
        }

        /// <summary>
        /// 状態遷移時のイベントハンドラ
        /// </summary>
        /// <param name="stateManager">状態マネージャー</param>
        /// <param name="prevState">遷移前の状態</param>
        /// <param name="nextState">遷移後の状態</param>
        public void OnStateTransitionCompleted(StateManager stateManager, AppState prevState, AppState nextState)
        {
            // The grid is disabled in Calibrated, Calibrating, Running and Pausing, and enabled in
            // every other state.
            bool enableGuiFlg = false;
            if (nextState == AppState.Calibrated ||
                nextState == AppState.Calibrating ||
                nextState == AppState.Running ||
                nextState == AppState.Pausing)
            {
                enableGuiFlg = false;
            }
            else
            {
                enableGuiFlg = true;
            }

            this.BeginInvokeIfRequired(() =>
            {
                ChangeEnableSettingGui(enableGuiFlg);
            });
        }

        /// <summary>
        /// GUIコンポーネントを使用可能/不可に設定
        /// </summary>
        public void ChangeEnableSettingGui(bool enable)
        {
            // Disabling the table disables every editor inside it at once.
            tlpSubBoardParamContents.Enabled = enable;
        }

        private void InitializeBindings()
        {
            // 設定項目のバインディング
            bnsSubBoardSetting.DataSource = mainModel.SubBoardSetting;
        }

        private void CreateControlForParameter(
            TableLayoutPanel table, List<GuiParameter> parameters)
        {
            table.SuspendLayout();

            //全行削除
            table.RowCount = 0;
            // Resetting the rows makes the first parameter land in row 0 and drops the designer's
            // single row.
            table.RowStyles.Clear();

            // The binding source gets its data before any editor below is bound to it.
            InitializeBindings();

            foreach (var p in parameters)
            {
                // The row index is the count before the increment, so the first parameter takes
                // row 0, the next row 1, and so on.
                int row = table.RowCount++;
                table.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                // ラベル
                var label = new Label
                {
                    Text = p.Label,
                    Anchor = AnchorStyles.Left,
                    AutoSize = true,
                    Margin = new Padding(3),
                };
                table.Controls.Add(label, 0, row);

                // Control types other than CheckBox and NumericUpDown leave ctrl null; the label
                // is still added, but no editor or binding is.
                Control? ctrl = null;
                string bindingPropertyName = "";
                switch (p.Control)
                {
                    case ControlType.CheckBox:
                        ctrl = new CheckBox
                        {
                            Name = p.Name,
                            AutoSize = true,
                            Anchor = AnchorStyles.Left,
                        };
                        bindingPropertyName = "Checked";
                        break;

                    case ControlType.NumericUpDown:
                        // A missing Min becomes 0, a missing Max 100, and a missing Step 1.
                        var num = new NumericUpDown
                        {
                            Name = p.Name,
                            Minimum = (decimal)p.Min.GetValueOrDefault(),
                            Maximum = (decimal)p.Max.GetValueOrDefault(100),
                            Increment = (decimal)p.Step.GetValueOrDefault(1),
                        };
                        // A negative Place is raised to 0 decimal places.
                        num.DecimalPlaces = Math.Max(0, p.Place.GetValueOrDefault());
                        num.Width = 120;
                        num.ImeMode = ImeMode.Disable;
                        num.Anchor = AnchorStyles.Left;

                        Utils.AttachRoundingHandler(num);
                        Utils.AttachEmptyConvertHandler(num);
                        Utils.AttachDisableScrollHandler(num);

                        ctrl = num;
                        bindingPropertyName = "Value";
                        break;
                }

                // This skips the editor, the tag and the binding for unsupported types.
                if (ctrl == null) continue;

                ctrl.Tag = p;
                table.Controls.Add(ctrl, 1, row);
                // With formatting enabled, values are converted between the editor and the setting
                // property, and OnPropertyChanged writes each change immediately. p.PropertyName
                // must name a property on SubBoardSetting.
                ctrl.DataBindings.Add(
                    bindingPropertyName,
                    bnsSubBoardSetting,
                    p.PropertyName,
                     true,
                    DataSourceUpdateMode.OnPropertyChanged);
            }

            // Adds one empty AutoSize row after the last parameter and raises RowCount so the
            // count matches the styles.
            table.RowStyles.Add(new RowStyle { SizeType = SizeType.AutoSize, });
            table.RowCount++;

            // Layout runs once here, after all rows and controls have been added.
            table.ResumeLayout();
        }
    }
}
