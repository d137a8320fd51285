using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Windows.Forms;
using evberix.model;

namespace evberix.util;

public static class Utils
{
    /// <summary>
    /// Get Enum values that has [Description("")] attribute.
    /// </summary>
    public static string GetEnumDescription(Enum value)
    {
        // Falls back to the enum name when no Description attribute exists.
        var fi = value.GetType().GetField(value.ToString());
        var attributes =
            (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

        if (attributes.Length == 0)
            return value.ToString();
        return attributes[0].Description;
    }

    /// <summary>
    /// set Enum Values to ComboBox
    /// </summary>
    public static void SetEnumToComboBox<T>(ComboBox cmb) where T : Enum
    {
        // Anonymous items expose Value and Text, matched by the member names set next.
        cmb.DataSource = Enum.GetValues(typeof(T))
            .Cast<T>()
            .Select(e => new { Value = e, Text = GetEnumDescription(e) })
            .ToList();

        cmb.DisplayMember = "Text";
        cmb.ValueMember = "Value";
    }

    /// <summary>
    /// NumericUpDown value snap to closed valid value.
    /// </summary>
    public static void AttachRoundingHandler(NumericUpDown nup)
    {
        // Step and minimum are captured once; later changes to the control are not seen by the
        // handler.
        var step = nup.Increment;
        var min = nup.Minimum;

        nup.Validated += (s, e) =>
        {
            decimal current = nup.Value;

            // snap to nearest valid step
            decimal snapped = min + Math.Round((current - min) / step) * step;

            // boundary clamp
            if (snapped < nup.Minimum) snapped = nup.Minimum;
            if (snapped > nup.Maximum) snapped = nup.Maximum;

            if (nup.Value != snapped)
            {
                // Setting Value can throw in unusual states; the snapped value is then dropped and
                // the old one kept.
                try { nup.Value = snapped; }
                catch { }
            }
        };
    }

    /// <summary>
    /// NumericUpDown empty text is converted to zero or the minimum value, and typed text is
    /// taken when the control is left.
    /// </summary>
    public static void AttachEmptyConvertHandler(NumericUpDown nup)
    {
        // Mono's NumericUpDown ignores the first text change after it writes its own text
        // unchanged, as it does after each taken edit, so a single typed key is shown but not
        // parsed. A text that is not the value yet is parsed here, before the Validated handlers.
        nup.Validating += (s, e) =>
        {
            if (!decimal.TryParse(nup.Text, out decimal typed) || typed == nup.Value) return;
            decimal value = Math.Max(nup.Minimum, Math.Min(nup.Maximum, typed));
            // As below, an equal Value does not refresh the text, so Text is written directly.
            if (nup.Value == value)
                nup.Text = value.ToString("F" + nup.DecimalPlaces);
            else
                nup.Value = value;
        };

        nup.Validated += (s, e) =>
        {

            // An emptied text box leaves Value unchanged, so the text is restored explicitly.
            if (String.IsNullOrEmpty(nup.Text))
            {
                decimal value = 0m;
                if (nup.Minimum > 0m)
                    value = nup.Minimum;

                // Assigning an equal Value does not refresh the text, so Text is written directly
                // in that case.
                if (nup.Value == value)
                {
                    nup.Text = value.ToString();
                }
                else
                {
                    nup.Value = value;
                }
            }

        };
    }

    public static void AttachDisableScrollHandler(NumericUpDown nup)
    {
        nup.MouseWheel += (s, e) =>
         {
             // Marking the wheel event handled stops the value from changing while the user
             // scrolls the form.
             if (e is HandledMouseEventArgs hme)
                 hme.Handled = true;
         };
    }

    /// <summary>
    /// Applies empty value conversion and disables mouse wheel
    /// for all NumericUpDown controls under the parent (recursive).
    /// </summary>
    public static void ApplyNumericUpDownRules(Control parent)
    {
        // Handlers are added each call; calling twice on the same tree attaches them twice.
        foreach (Control c in parent.Controls)
        {
            if (c is NumericUpDown nup)
            {
                AttachEmptyConvertHandler(nup);
                AttachDisableScrollHandler(nup);
            }

            // recursive
            if (c.HasChildren)
                ApplyNumericUpDownRules(c);
        }
    }

    public static void InvokeIfRequired(this Control control, Action action)
    {
        if (control.InvokeRequired)
        {
            // Blocks the worker until the UI thread has run the action.
            control.Invoke(action);
            return;
        }
        action();
    }

    /// <summary>
    /// Runs the action on the UI thread without waiting.
    /// Exceptions are logged and shown as an error message.
    /// </summary>
    public static void BeginInvokeIfRequired(this Control control, Action action)
    {
        // Exceptions are caught here since, with BeginInvoke, none would reach the caller.
        Action wrapped = () => { 
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex.ToString());
                ShowErrorMessage(ex.Message);
            }
        };

        // Invoke may be caused cross-thread exception in .net standard.
        if (control.InvokeRequired)
        {
            control.BeginInvoke(wrapped);
            return;
        }

        // On the UI thread the action runs synchronously, so it completes before this returns.
        wrapped();
    }

    /// <summary>
    /// get dll abs. path using dll filename...
    /// </summary>
    public static string InstallDirFilePath(string fileName)
    {
        return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
    }

    public static void ShowInfoMessage(string message)
    {
        MessageBox.Show(message, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    public static void ShowErrorMessage(string message)
    {
        MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    /// <summary>
    // update user control tooltip using json defined like this:
    // {
    //      "grpFirInit" : {
    //          "cmbPllMultiplication" : "PLL multiplication ratio."
    //      },
    //      "xxx" : {
    //          "cmbPllMultiplication2" : ...
    //      }
    // }
    /// </summary>
    public static void UpdateTooltip(UserControl userControl, string jsonFilePath)
    {
        try
        {
            var tt = new ToolTip();

            var json = File.ReadAllText(jsonFilePath);

            using var doc = JsonDocument.Parse(json);

            // Throws KeyNotFoundException when the JSON has no entry named after the control.
            var filterJson = doc.RootElement.GetProperty(userControl.Name);

            foreach (var item in filterJson.EnumerateObject())
            {
                string ctrlName = item.Name;
                string ctrlTips = item.Value.GetString();

                var result = userControl.Controls.Find(ctrlName, true);

                // Exactly one match is required; zero or several matches throw and stop the
                // remaining tooltips.
                if (result.Length == 1)
                {
                    foreach (var ctrl in result)
                    {
                        tt.SetToolTip(ctrl, ctrlTips);
                    }
                }

                else if (result.Length != 1)
                {
                    throw new Exception($"Unable to set tooltip: control not found or multiple controls match. Name={ctrlName}");
                }
            }
        }
        catch (Exception ex)
        {
            Logger.Instance.Error($"Failed to update {userControl.Name} tooltip.");
            Logger.Instance.Error(ex.ToString());
            // Rethrown after logging so the caller still sees the failure.
            throw;
        }
    }

    /// <summary>
    /// update all properties of instance
    /// </summary>
    public static void CopyPropertiesTo<T>(this T source, T destination)
    {
        if (source == null || destination == null) throw new ArgumentNullException();

        var srcType = source.GetType();
        var dstType = destination.GetType();

        foreach (var propSrc in srcType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            if (!propSrc.CanRead) continue;

            var propDst = dstType.GetProperty(propSrc.Name);
            // Only same-named properties of identical type are copied; values are assigned, not
            // cloned.
            if (propDst == null || !propDst.CanWrite || propDst.PropertyType != propSrc.PropertyType) continue;

            var value = propSrc.GetValue(source);
            propDst.SetValue(destination, value);
        }
    }

    /// <summary>
    // min<max
    // min<=max
    /// </summary>
    public static bool CheckMinMax<T>(T min, T max, bool AllowEqual = false) where T : IComparable<T>
    {
        if (AllowEqual)
            return Comparer<T>.Default.Compare(min, max) <= 0; // minimum <= maximum;
        else
            return Comparer<T>.Default.Compare(min, max) < 0; // minimum < maximum;
    }

    public static string CreateSuffixFileName(string FileNameFormat, string memoryAddress)
    {
        var memoryAddressSuffix = "";

        // With the flag off the suffix is empty, so "data{0}.bin" becomes "data.bin"; with 3 it
        // becomes "data_MA3.bin".
        if(Params.EnableMemoryAddress)
            memoryAddressSuffix = $"_MA{memoryAddress}";

        return string.Format(FileNameFormat, memoryAddressSuffix);
    }
    
    public static string CreateSuffixFileName(string fileNameFormat, int memoryAddress)
    {
        return CreateSuffixFileName(fileNameFormat, memoryAddress.ToString());
    }

    public static void InvertBoolBind(Control control, string controlProperty, 
        object source, string sourceProperty, bool invert = false)
    {
        var b = new Binding(
            controlProperty,
            source,
            sourceProperty,
            true,
            // The control only shows the source. A control property such as Enabled also changes
            // with its parent, as when Mono disables the window under a dialog, and must not write
            // that into the setting.
            DataSourceUpdateMode.Never
        );

        // Format negates toward the control and Parse negates back, so the source keeps its own
        // meaning.
        if (invert)
        {
            b.Format += (_, e) =>
            {
                if (e.Value is bool v)
                    e.Value = !v;
            };
            b.Parse += (_, e) =>
            {
                if (e.Value is bool v)
                    e.Value = !v;
            };
        }

        control.DataBindings.Add(b);

        // A sibling binding that writes the same property does not tell this one under Mono, so
        // the control is read again after each write.
        if (source is BindingSource bindingSource)
            AttachItemPropertyChangedHandler(bindingSource, (_, _) => b.ReadValue());
    }

    /// <summary>
    /// Calls the handler after a binding writes a property of the binding source's current item.
    /// .NET's BindingSource follows these writes and refreshes its bindings and raises
    /// CurrentItemChanged; Mono's does neither, so a control that depends on a sibling's value
    /// is not updated there. A PropertyDescriptor raises ValueChanged for each write a binding
    /// makes, and the handler is moved to each new current item.
    /// </summary>
    public static void AttachItemPropertyChangedHandler(BindingSource bindingSource, EventHandler handler)
    {
        EventHandler hook = (_, _) =>
        {
            // An empty source has no current item.
            if (bindingSource.Count == 0) return;
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(bindingSource.Current))
            {
                pd.RemoveValueChanged(bindingSource.Current, handler);
                pd.AddValueChanged(bindingSource.Current, handler);
            }
        };
        bindingSource.CurrentChanged += hook;
        hook(bindingSource, EventArgs.Empty);
    }
}
