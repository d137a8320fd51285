/*
 * Sets up and runs a viewer settings panel. On load it caps each numeric input from the frame
 * dimensions and the histogram value limits, then binds every control two-way to a property on
 * bnsViewerControl, so an edit reaches the data source as soon as it changes. Each auto-range
 * checkbox is also fed, through Utils.InvertBoolBind, into the Enabled property of its manual
 * range inputs. The capture button builds a default save location from the running measurement, or
 * else from the last closed one that OnMeasurementClosed recorded, and keeps reopening a save
 * dialog until the images are saved or the user cancels. Value-change and auto-range handlers keep
 * a set of labels showing each range multiplied by MemoryAddressCount.
 */
using System;
using System.IO;
using System.Windows.Forms;
using evberix.model;
using evberix.util;

namespace evberix.UserControls;
public partial class ViewerControlUserControl : UserControl
{
	/// <summary>
	/// Maxima are assigned before any binding is added because a NumericUpDown will not take a
	/// Value outside Minimum..Maximum, so bound values must fit once the binding pushes them in.
	/// </summary>
	private void ViewerControlUserControl_Load(object sender, EventArgs e)
	{
		// Column inputs range over 0..DEFAULT_X_COUNT-1 and row inputs over 0..DEFAULT_Y_COUNT-1.
		// With a count of 256, for example, the highest selectable index is 255.
		this.nup1dCaMax.Maximum = model.Params.DEFAULT_X_COUNT - 1;
		this.nup2dCaMax.Maximum = model.Params.DEFAULT_X_COUNT - 1;
		this.nup2dSumCaMax.Maximum = model.Params.DEFAULT_X_COUNT - 1;
		this.nupProjCaMax.Maximum = model.Params.DEFAULT_X_COUNT - 1;

		this.nup1dRaMax.Maximum = model.Params.DEFAULT_Y_COUNT - 1;
		this.nup2dRaMax.Maximum = model.Params.DEFAULT_Y_COUNT - 1;
		this.nup2dSumRaMax.Maximum = model.Params.DEFAULT_Y_COUNT - 1;
		this.nupProjRaMax.Maximum = model.Params.DEFAULT_Y_COUNT - 1;

		this.nup1dCaMin.Maximum = model.Params.DEFAULT_X_COUNT - 1;
		this.nup2dCaMin.Maximum = model.Params.DEFAULT_X_COUNT - 1;
		this.nup2dSumCaMin.Maximum = model.Params.DEFAULT_X_COUNT - 1;
		this.nupProjCaMin.Maximum = model.Params.DEFAULT_X_COUNT - 1;

		this.nup1dRaMin.Maximum = model.Params.DEFAULT_Y_COUNT - 1;
		this.nup2dRaMin.Maximum = model.Params.DEFAULT_Y_COUNT - 1;
		this.nup2dSumRaMin.Maximum = model.Params.DEFAULT_Y_COUNT - 1;
		this.nupProjRaMin.Maximum = model.Params.DEFAULT_Y_COUNT - 1;

		// The ADU range inputs use the configured histogram limits as both bounds, so a histogram
		// range outside the configured values cannot be entered.
		this.nup1dAduMax.Maximum = mainModel.AppConfig.HistArrayMaxValue;
		this.nup1dAduMax.Minimum = mainModel.AppConfig.HistArrayMinValue;

		this.nup1dAduMin.Maximum = mainModel.AppConfig.HistArrayMaxValue;
		this.nup1dAduMin.Minimum = mainModel.AppConfig.HistArrayMinValue;

		// The bin width can be at most the whole configured span. For example, a minimum of -100
		// and a maximum of 1000 allow a width of up to 1100.
		this.nup1dBinWidth.Maximum = mainModel.AppConfig.HistArrayMaxValue - mainModel.AppConfig.HistArrayMinValue;
		// A count limit can be at most X count times Y count, which is every cell of a full frame.
		// For example, 256 × 256 gives 65536.
		this.nup1dCountMax.Maximum = model.Params.DEFAULT_X_COUNT * model.Params.DEFAULT_Y_COUNT;
		this.nup1dCountMin.Maximum = model.Params.DEFAULT_X_COUNT * model.Params.DEFAULT_Y_COUNT;

		// The memory-address column and row inputs get the same zero-based index limits as the ROI
		// inputs above.
		this.nupMAColAddress.Maximum = model.Params.DEFAULT_X_COUNT - 1;
		this.nupMARowAddress.Maximum = model.Params.DEFAULT_Y_COUNT - 1;

		//  Bind viewer control
		InitializeBindings();
		// In every binding, the fourth argument turns on formatting and OnPropertyChanged writes
		// to bnsViewerControl on each change rather than when the control loses focus.
		this.cmbViewerMode.DataBindings.Add("SelectedValue", this.bnsViewerControl, "ViewerModeSelect", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.cmbColGray.DataBindings.Add("SelectedValue", this.bnsViewerControl, "ColorGraySelect", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nupReInterval.DataBindings.Add("Value", this.bnsViewerControl, "RenewInterval", true,
			DataSourceUpdateMode.OnPropertyChanged);

		// 1DHist
		this.chkEnable1dHist.DataBindings.Add("Checked", this.bnsViewerControl, "Enable1DHistogram", true,
			DataSourceUpdateMode.OnPropertyChanged);
		// The remaining bindings follow the same pattern, grouped by view. Each control property
		// name is matched to a bnsViewerControl property name given as a string, so renaming a
		// model property breaks its binding at runtime and not at compile time.
		this.nup1dBinWidth.DataBindings.Add("Value", this.bnsViewerControl, "HistogramBinWidth", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nup1dAduMax.DataBindings.Add("Value", this.bnsViewerControl, "HistogramRangeAduMax", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nup1dAduMin.DataBindings.Add("Value", this.bnsViewerControl, "HistogramRangeAduMin", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nup1dCountMax.DataBindings.Add("Value", this.bnsViewerControl, "HistogramRangeCountMax", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nup1dCountMin.DataBindings.Add("Value", this.bnsViewerControl, "HistogramRangeCountMin", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nup1dCaMax.DataBindings.Add("Value", this.bnsViewerControl, "HistogramRoiCaMax", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nup1dCaMin.DataBindings.Add("Value", this.bnsViewerControl, "HistogramRoiCaMin", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nup1dRaMax.DataBindings.Add("Value", this.bnsViewerControl, "HistogramRoiRaMax", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nup1dRaMin.DataBindings.Add("Value", this.bnsViewerControl, "HistogramRoiRaMin", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.chkLogY.DataBindings.Add("Checked", this.bnsViewerControl, "EnableHistogramLogY", true,
			DataSourceUpdateMode.OnPropertyChanged);

		// 2D Image
		this.chkEnable2D.DataBindings.Add("Checked", this.bnsViewerControl, "Enable2DViewer", true,
			DataSourceUpdateMode.OnPropertyChanged);
		// Manual min/max values of the 2D image. While ImageAutoRange is set, these inputs are
		// tied to the inverted auto flag below.
		this.nup2dMax.DataBindings.Add("Value", this.bnsViewerControl, "ImageRangeMax", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nup2dMin.DataBindings.Add("Value", this.bnsViewerControl, "ImageRangeMin", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nup2dCaMax.DataBindings.Add("Value", this.bnsViewerControl, "ImageRoiCaMax", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nup2dCaMin.DataBindings.Add("Value", this.bnsViewerControl, "ImageRoiCaMin", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nup2dRaMax.DataBindings.Add("Value", this.bnsViewerControl, "ImageRoiRaMax", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nup2dRaMin.DataBindings.Add("Value", this.bnsViewerControl, "ImageRoiRaMin", true,
			DataSourceUpdateMode.OnPropertyChanged);

		// 2D Sum Image
		this.chkEnable2dSum.DataBindings.Add("Checked", this.bnsViewerControl, "Enable2DSumViewer", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nup2dSumMax.DataBindings.Add("Value", this.bnsViewerControl, "SumImageRangeMax", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nup2dSumMin.DataBindings.Add("Value", this.bnsViewerControl, "SumImageRangeMin", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nup2dSumCaMax.DataBindings.Add("Value", this.bnsViewerControl, "SumImageRoiCaMax", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nup2dSumCaMin.DataBindings.Add("Value", this.bnsViewerControl, "SumImageRoiCaMin", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nup2dSumRaMax.DataBindings.Add("Value", this.bnsViewerControl, "SumImageRoiRaMax", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nup2dSumRaMin.DataBindings.Add("Value", this.bnsViewerControl, "SumImageRoiRaMin", true,
			DataSourceUpdateMode.OnPropertyChanged);

		// ADU Threshold
		this.chkEnableAdu.DataBindings.Add("Checked", this.bnsViewerControl, "EnableAduThreshold", true,
			DataSourceUpdateMode.OnPropertyChanged);
		// The value bound here is compared with the model's current threshold in
		// btnRegenerate_Click to decide whether to warn the user.
		this.nupAduThre.DataBindings.Add("Value", this.bnsViewerControl, "AduThresholdValue", true,
			DataSourceUpdateMode.OnPropertyChanged);

		// Projection
		this.chkEnableProj.DataBindings.Add("Checked", this.bnsViewerControl, "EnableProjection", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nupProjXMax.DataBindings.Add("Value", this.bnsViewerControl, "ProjectionXRangeMax", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nupProjXMin.DataBindings.Add("Value", this.bnsViewerControl, "ProjectionXRangeMin", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nupProjYMax.DataBindings.Add("Value", this.bnsViewerControl, "ProjectionYRangeMax", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nupProjYMin.DataBindings.Add("Value", this.bnsViewerControl, "ProjectionYRangeMin", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nupProjCaMax.DataBindings.Add("Value", this.bnsViewerControl, "ProjectionRoiCaMax", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nupProjCaMin.DataBindings.Add("Value", this.bnsViewerControl, "ProjectionRoiCaMin", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nupProjRaMax.DataBindings.Add("Value", this.bnsViewerControl, "ProjectionRoiRaMax", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nupProjRaMin.DataBindings.Add("Value", this.bnsViewerControl, "ProjectionRoiRaMin", true,
			DataSourceUpdateMode.OnPropertyChanged);

		// Auto - Check
		this.chkAuto1DHistCountRange.DataBindings.Add("Checked", this.bnsViewerControl,
			"HistogramCountAutoRange", true,
			DataSourceUpdateMode.OnPropertyChanged);
		// The auto-range checkboxes are bound first so their properties already carry bindings
		// when the same property names are reused for the inverted Enabled bindings below.
		this.chkAuto2dRange.DataBindings.Add("Checked", this.bnsViewerControl, "ImageAutoRange", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.chkAuto2dSumRange.DataBindings.Add("Checked", this.bnsViewerControl, "SumImageAutoRange", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.chkAutoProjXRange.DataBindings.Add("Checked", this.bnsViewerControl, "ProjectionXAutoRange", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.chkAutoProjYRange.DataBindings.Add("Checked", this.bnsViewerControl, "ProjectionYAutoRange", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.chkAutoMARange.DataBindings.Add("Checked", this.bnsViewerControl, "MemoryAddressGraphAutoRange",
			true,
			DataSourceUpdateMode.OnPropertyChanged);

		// Auto - Enabled
		Utils.InvertBoolBind(this.nup1dCountMax, "Enabled", this.bnsViewerControl, "HistogramCountAutoRange",
			true);
		Utils.InvertBoolBind(this.nup1dCountMin, "Enabled", this.bnsViewerControl, "HistogramCountAutoRange",
			true);
		// Each min/max pair shares one auto-range property, so both inputs of a pair switch
		// together.
		Utils.InvertBoolBind(this.nup2dMax, "Enabled", this.bnsViewerControl, "ImageAutoRange", true);
		Utils.InvertBoolBind(this.nup2dMin, "Enabled", this.bnsViewerControl, "ImageAutoRange", true);
		Utils.InvertBoolBind(this.nup2dSumMax, "Enabled", this.bnsViewerControl, "SumImageAutoRange", true);
		Utils.InvertBoolBind(this.nup2dSumMin, "Enabled", this.bnsViewerControl, "SumImageAutoRange", true);
		Utils.InvertBoolBind(this.nupProjXMax, "Enabled", this.bnsViewerControl, "ProjectionXAutoRange", true);
		Utils.InvertBoolBind(this.nupProjXMin, "Enabled", this.bnsViewerControl, "ProjectionXAutoRange", true);
		Utils.InvertBoolBind(this.nupProjYMax, "Enabled", this.bnsViewerControl, "ProjectionYAutoRange", true);
		Utils.InvertBoolBind(this.nupProjYMin, "Enabled", this.bnsViewerControl, "ProjectionYAutoRange", true);
		Utils.InvertBoolBind(this.nupMAYMax, "Enabled", this.bnsViewerControl, "MemoryAddressGraphAutoRange",
			true);
		Utils.InvertBoolBind(this.nupMAYMin, "Enabled", this.bnsViewerControl, "MemoryAddressGraphAutoRange",
			true);

        // Memory Address Graph
		this.chkEnableMA.DataBindings.Add("Checked", this.bnsViewerControl, "EnableMemoryAddressGraph", true,
			DataSourceUpdateMode.OnPropertyChanged);
		// Column and row inputs pick the single address that the memory-address graph plots. Their
		// maxima were set at the top of this method.
		this.nupMAColAddress.DataBindings.Add("Value", this.bnsViewerControl, "MemoryAddressGraphColumnAddress",
			true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nupMARowAddress.DataBindings.Add("Value", this.bnsViewerControl, "MemoryAddressGraphRowAddress",
			true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nupMAYMax.DataBindings.Add("Value", this.bnsViewerControl, "MemoryAddressGraphRangeMax", true,
			DataSourceUpdateMode.OnPropertyChanged);
		this.nupMAYMin.DataBindings.Add("Value", this.bnsViewerControl, "MemoryAddressGraphRangeMin", true,
			DataSourceUpdateMode.OnPropertyChanged);

		// Sequential
		this.chkEnableSequential.DataBindings.Add("Checked", this.bnsViewerControl, "EnableSequential2DImage",
			true,
			DataSourceUpdateMode.OnPropertyChanged);
	}

	/// <summary>
	/// Save button handler. It picks a starting directory and base file name, then loops until
	/// SaveCurrentImages reports success or the dialog is cancelled.
	/// </summary>
	private void btnCapture_Click(object sender, EventArgs e)
	{
		try
		{
			// The configured output directory is used when neither a running nor a closed
			// measurement is available.
			string selectedDir = mainModel.GetOutputDirectory(); // standard save dir

			string selectedFile = "";
			if (mainModel.Measurement != null)
			{
				// Measurement in progress
				selectedDir = mainModel.Measurement.MeasDirectoryPath;
				// The base name becomes the suggested file name, so the saved images sit next to
				// the measurement data by default.
				selectedFile = mainModel.Measurement.BaseName;
			}
			else
			{
				// After measurement
				if (_latestMeasurement != null)
				{
					// _latestMeasurement is the last measurement that OnMeasurementClosed
					// recorded. It is null if none has closed yet or if the last one failed with
					// an existing-directory error.
					selectedDir = _latestMeasurement.MeasDirectoryPath;
					selectedFile = _latestMeasurement.BaseName;
				}
				else if(!Directory.Exists(selectedDir))
				{
					// selected dir is not found
					selectedDir = null;	// System automatically sets last used directory
				}
			}

			while (true)
			{
				using (SaveFileDialog d = new SaveFileDialog())
				{
					d.Title = "Select Output Image Directory";
					d.Filter = "All files (*.*)|*.*";
					d.InitialDirectory = selectedDir;
					d.FileName = selectedFile;
					// The overwrite prompt is off, so picking an existing name is not questioned
					// here. The chosen path goes straight to SaveCurrentImages.
					d.OverwritePrompt = false;

					if (d.ShowDialog() == DialogResult.OK)
					{
						selectedDir = Path.GetDirectoryName(d.FileName);
						selectedFile = Path.GetFileName(d.FileName);
						// If saving returns false, the loop shows the dialog again, prefilled with
						// the directory and name just chosen, so the user can correct only the
						// part that failed.
						if (mainModel.SaveCurrentImages(Path.Combine(selectedDir, selectedFile))) break;
					}
					else
					{
						// Cancelling ends the loop without saving anything.
						break;
					}
				}
			}
		}
		catch (Exception ex)
		{
			const string message = "Save Image Error. ";
			// The short message and the full exception text are logged separately, and only the
			// short form is shown to the user.
			Logger.Instance.Error(message + ex.Message);
			Logger.Instance.Error(ex.ToString());
			Utils.ShowErrorMessage(message + ex.Message);
		}
	}

	/// <summary>
	/// Records the measurement that just closed so the capture dialog can default to its folder and
	/// base name.
	/// </summary>
	private void OnMeasurementClosed(model.Measurement measurement)
	{
		// The field is updated inside the delegate passed to Utils.BeginInvokeIfRequired with this
		// control, not directly on the caller's thread.
		Utils.BeginInvokeIfRequired(this, () =>
		{
			// A measurement that failed because its directory already existed is not kept. Any
			// earlier recorded measurement is cleared as well, so capture falls back to the output
			// directory.
			if (measurement.Exception is MeasurementDirectoryAlreadyExistsException)
			{
				_latestMeasurement = null;
				return;
			}
			this._latestMeasurement = measurement;
		});
	}

	/// <summary>
	/// Redraws the images with the panel's current settings after they pass validation.
	/// </summary>
	private void btnRegenerate_Click(object sender, EventArgs e)
	{
		try
		{
			// On a failed check only errorMessage is shown, and the method returns before any
			// setting is applied.
			if (!mainModel.CheckCurrentVisualizationSetting(out string errorMessage, out string errorDetail))
			{
				Utils.ShowErrorMessage(errorMessage);
				return;
			}

			// Value is decimal and is cast to int, which truncates any fraction before the
			// comparison. A mismatch only triggers a notice; the rest of the settings are still
			// applied below.
			if (mainModel.GetAduThreshold() != (int)nupAduThre.Value)
			{
				Utils.ShowInfoMessage("The change to ADU Threshold Value will be applied from the next measurement.");
			}

			// Settings are applied first so the refresh raised next draws with them.
			mainModel.ApplyCurrentVisualizationSetting();
			mainModel.RaiseRefreshVisualization();
		}
		catch (Exception ex)
		{
			const string message = "Re-Generate Images Error. ";
			Logger.Instance.Error(message + ex.Message);
			Logger.Instance.Error(ex.ToString());
			Utils.ShowErrorMessage(message + ex.Message);
		}
	}

	private void nup1dAduMin_ValueChanged(object sender, EventArgs e)
	{
		// The label shows the range bound scaled by MemoryAddressCount. For example, a value of
		// 100 with a count of 4 shows 400. The other ValueChanged handlers below use the same
		// formula for their own label.
		lblMASum1dHistAduMinRangeValue.Text = (nup1dAduMin.Value * model.Params.MemoryAddressCount).ToString();
	}

	private void nup1dAduMax_ValueChanged(object sender, EventArgs e)
	{
		lblMASum1dHistAduMaxRangeValue.Text = (nup1dAduMax.Value * model.Params.MemoryAddressCount).ToString();
	}
	/// <summary>
	/// Updates the 2D image minimum label with the same scaling.
	/// </summary>
	private void nup2dMin_ValueChanged(object sender, EventArgs e)
	{
		lblMASum2dMinRangeValue.Text = (nup2dMin.Value * model.Params.MemoryAddressCount).ToString();
	}

	private void nup2dMax_ValueChanged(object sender, EventArgs e)
	{
		lblMASum2dMaxRangeValue.Text = (nup2dMax.Value * model.Params.MemoryAddressCount).ToString();
	}

	/// <summary>
	/// The sum-image labels use the same scaling as the 2D image labels.
	/// </summary>
	private void nup2dSumMin_ValueChanged(object sender, EventArgs e)
	{
		lblMASum2dSumMinRangeValue.Text = (nup2dSumMin.Value * model.Params.MemoryAddressCount).ToString();
	}

	private void nup2dSumMax_ValueChanged(object sender, EventArgs e)
	{
		lblMASum2dSumMaxRangeValue.Text = (nup2dSumMax.Value * model.Params.MemoryAddressCount).ToString();
	}

	/// <summary>
	/// The projection X and Y labels use the same scaling.
	/// </summary>
	private void nupProjXMin_ValueChanged(object sender, EventArgs e)
	{
		lblMASumProjXMinRangeValue.Text = (nupProjXMin.Value * model.Params.MemoryAddressCount).ToString();
	}

	private void nupProjXMax_ValueChanged(object sender, EventArgs e)
	{
		lblMASumProjXMaxRangeValue.Text = (nupProjXMax.Value * model.Params.MemoryAddressCount).ToString();
	}

	private void nupProjYMin_ValueChanged(object sender, EventArgs e)
	{
		lblMASumProjYMinRangeValue.Text = (nupProjYMin.Value * model.Params.MemoryAddressCount).ToString();
	}

	private void nupProjYMax_ValueChanged(object sender, EventArgs e)
	{
		lblMASumProjYMaxRangeValue.Text = (nupProjYMax.Value * model.Params.MemoryAddressCount).ToString();
	}

	/// <summary>
	/// While auto-range is on, both labels read "Auto". When it is turned off, they are recomputed
	/// from the current inputs with the same MemoryAddressCount scaling as the ValueChanged
	/// handlers.
	/// </summary>
	private void chkAuto2dRange_CheckedChanged(object sender, EventArgs e)
	{
		if (chkAuto2dRange.Checked)
		{
			lblMASum2dMaxRangeValue.Text = "Auto";
			lblMASum2dMinRangeValue.Text = "Auto";
		}
		else
		{
			lblMASum2dMaxRangeValue.Text =
				(nup2dMax.Value * model.Params.MemoryAddressCount).ToString();
			lblMASum2dMinRangeValue.Text =
				(nup2dMin.Value * model.Params.MemoryAddressCount).ToString();
		}
	}

	/// <summary>
	/// Same label switching as chkAuto2dRange_CheckedChanged, for the sum image.
	/// </summary>
	private void chkAuto2dSumRange_CheckedChanged(object sender, EventArgs e)
	{
		if (chkAuto2dSumRange.Checked)
		{
			lblMASum2dSumMaxRangeValue.Text = "Auto";
			lblMASum2dSumMinRangeValue.Text = "Auto";
		}
		else
		{
			lblMASum2dSumMaxRangeValue.Text =
				(nup2dSumMax.Value * model.Params.MemoryAddressCount).ToString();
			lblMASum2dSumMinRangeValue.Text =
				(nup2dSumMin.Value * model.Params.MemoryAddressCount).ToString();
		}
	}

	/// <summary>
	/// Same label switching, for the projection X range.
	/// </summary>
	private void chkAutoProjXRange_CheckedChanged(object sender, EventArgs e)
	{
		if (chkAutoProjXRange.Checked)
		{
			lblMASumProjXMaxRangeValue.Text = "Auto";
			lblMASumProjXMinRangeValue.Text = "Auto";
		}
		else
		{
			lblMASumProjXMaxRangeValue.Text =
				(nupProjXMax.Value * model.Params.MemoryAddressCount).ToString();
			lblMASumProjXMinRangeValue.Text =
				(nupProjXMin.Value * model.Params.MemoryAddressCount).ToString();
		}
	}

	/// <summary>
	/// Same label switching, for the projection Y range.
	/// </summary>
	private void chkAutoProjYRange_CheckedChanged(object sender, EventArgs e)
	{
		if (chkAutoProjYRange.Checked)
		{
			lblMASumProjYMaxRangeValue.Text = "Auto";
			lblMASumProjYMinRangeValue.Text = "Auto";
		}
		else
		{
			lblMASumProjYMaxRangeValue.Text =
				(nupProjYMax.Value * model.Params.MemoryAddressCount).ToString();
			lblMASumProjYMinRangeValue.Text =
				(nupProjYMin.Value * model.Params.MemoryAddressCount).ToString();
		}
	}

	/// <summary>
	/// CheckROIFromModel runs each time the control becomes visible, and never when it is hidden.
	/// </summary>
	private void ViewerControlUserControl_VisibleChanged(object sender, EventArgs e)
	{
		if(Visible)
		{
			CheckROIFromModel();
		}
	}

	/// <summary>
	/// The components container owned by this control is disposed only on an explicit dispose, not
	/// from a finalizer. base.Dispose runs last in both cases.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}
}
