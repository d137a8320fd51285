/*
 * Draws a horizontal selector with one labelled position for each integer from Minimum to Maximum,
 * with the last position labelled LastLabelText. A green thumb sits over the selected value. Mouse
 * clicks and drags and the Left/Right keys all go through the Value setter, which clamps, repaints
 * and raises ValueChanged. GetCenterXForValue maps values to pixels with a 10-pixel inset on each
 * side; painting and labels use it, and mouse handling inverts it. Changing a bound, the last
 * label text or the size rebuilds the labels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace evberix.UserControls;

public partial class MemoryAddressSlider : UserControl
{
    // 規定値
    int _min = 0;
    /// <summary>
    /// The default range 0..7 gives eight positions.
    /// </summary>
    int _max = 7;

    // 選択値
    int _value = 0;

    // 最後の all-sum ラベルの文字（「Sum」など）
    string _lastLabelText = "Sum";

    // マウスドラッグ中か
    bool dragging = false;

    /// <summary>
    /// Raised on every Value assignment, even when clamping leaves the stored value unchanged.
    /// </summary>
    public event EventHandler? ValueChanged;

    public int Minimum
    {
        get => _min;
        set
        {
            // Changing a bound changes how many positions exist, so the labels are rebuilt.
            _min = value;
            Invalidate();
            CreateLabels();
        }
    }
    public int Maximum
    {
        get => _max;
        set
        {
            _max = value;
            Invalidate();
            CreateLabels();
        }
    }
    public int Value
    {
        get => _value;
        set
        {
            // With range 0..8, assigning 9 stores 8 and assigning -1 stores 0.
            if (value < _min) value = _min;
            if (value > _max) value = _max;
            _value = value;
            this.Invalidate();
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public string LastLabelText
    {
        get => _lastLabelText;
        set
        {
            _lastLabelText = value;
            CreateLabels();
        }
    }

    Label[] labels = new Label[0]; // 初期化

    public MemoryAddressSlider()
    {
        DoubleBuffered = true;
        Height = 50;

        MouseDown += OnMouseDown;
        MouseMove += OnMouseMove;
        KeyDown += OnKeyDown;

        this.TabStop = true;

        CreateLabels();
    }

    // 左右キーを入力キーとして扱う
    protected override bool IsInputKey(Keys keyData)
    {
        // Without this, Left and Right would move focus away instead of reaching OnKeyDown.
        if (keyData == Keys.Left || keyData == Keys.Right)
            return true;
        return base.IsInputKey(keyData);
    }

    private void OnKeyDown(object? sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Left)
        {
            // At the minimum, Value-- is clamped back to the same value, but ValueChanged is still
            // raised.
            Value--;
        }
        if (e.KeyCode == Keys.Right)
        {
            Value++;
        }
    }

    private void OnMouseDown(object? sender, MouseEventArgs e)
    {
        // Taking focus lets later arrow keys reach this control.
        Focus();
        dragging = true;
        MoveThumbByMouse(e.X);
    }

    private void OnMouseMove(object? sender, MouseEventArgs e)
    {
        if (dragging && e.Button == MouseButtons.Left)
        {
            MoveThumbByMouse(e.X);
        }
        else if (dragging && e.Button != MouseButtons.Left)
        {
            // The drag ends on the first move without the left button held, since no MouseUp
            // handler resets the flag.
            dragging = false;
        }
    }

    /// <summary>
    /// mouseX はマウスの X 座標（コントロール内座標）
    /// </summary>
    private void MoveThumbByMouse(int mouseX)
    {
        // These insets match GetCenterXForValue, so a click maps to the same positions that are
        // drawn.
        int sliderStart = 10;
        int sliderEnd = Width - 10;

        // 範囲外クリップ
        if (mouseX < sliderStart) mouseX = sliderStart;
        if (mouseX > sliderEnd) mouseX = sliderEnd;

        // 値の幅
        int divNum = _max - _min;
        // A range of zero or less has no positions to map, so the click is ignored.
        if (divNum <= 0) return;

        // 比率
        float ratio = (float)(mouseX - sliderStart) / (sliderEnd - sliderStart);

        // 値計算（四捨五入）
        int newValue = _min + (int)Math.Round(ratio * divNum);

        // Example: Width 200 and range 0..8 give sliderEnd 190. With mouseX 105, ratio is 95/180 ≈
        // 0.528, times 8 is ≈ 4.22, which rounds to 4.
        Value = newValue;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        // The track and thumb fill y 20..40, below the labels placed at y 5.
        int top = 20;
        int thumbH = 20;

        int startX = GetCenterXForValue(_min);
        int endX = GetCenterXForValue(_max);
        int divNum = _max - _min;
        if (divNum <= 0) return;

        // 各区画の幅
        float cellWidth = (float)(endX - startX) / divNum;

        // トラック（背景）
        float left = startX - (cellWidth / 2);
        // The track extends half a cell past the first and last centers. Example: Width 200 and
        // range 0..8 give cells 22.5 wide, so the track runs from -1.25 to 201.25, rounded to -1
        // and 201.
        float right = endX + (cellWidth / 2);

        int leftInt = (int)Math.Round(left);
        int widthInt = (int)Math.Round(right) - leftInt;

        using (var trackBrush = new SolidBrush(Color.FromArgb(200, 220, 240)))
            e.Graphics.FillRectangle(
                trackBrush,
                leftInt, top,
                widthInt,
                thumbH
            );

        // サム
        int thumbW = 20;
        // The thumb is 20 pixels wide, centered on the selected value's position.
        int thumbX = GetCenterXForValue(_value) - thumbW / 2;
        e.Graphics.FillRectangle(
            Brushes.Green,
            thumbX, top,
            thumbW,
            thumbH
        );
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);

        // リサイズ時にラベルの位置更新（CreateLabels が中央基準なので一緒に呼ぶ）
        CreateLabels();
        // All positions depend on Width, so both the labels and the drawing are redone.
        Invalidate();
    }

    /// <summary>
    /// ラベルを作成・配置するメソッド。最後の位置には _lastLabelText を使用する。
    /// </summary>
    private void CreateLabels()
    {
        // 既存のラベルを削除
        var oldLabels = new List<Control>();
        foreach (Control c in this.Controls)
        {
            // Only labels tagged "addrLabel" are removed, so any other child controls stay.
            if (c is Label lbl && lbl.Tag is string tag && tag == "addrLabel")
                oldLabels.Add(lbl);
        }
        foreach (Control c in oldLabels)
        {
            this.Controls.Remove(c);
            // Removing a control does not dispose it, so each old label is disposed here.
            c.Dispose();
        }

        // Both ends are included, so range 0..8 yields 9 labels, with the ninth showing
        // LastLabelText.
        int count = _max - _min + 1;
        if (count <= 0) return;

        // 新しいラベル配列を作成
        labels = new Label[count];

        // 各ラベルを再配置
        int top = 5;
        for (int i = 0; i < count; i++)
        {
            int value = _min + i;

            Label lbl = new Label
            {
                AutoSize = true,
                Tag = "addrLabel"
            };

            // 最後の区画（all sum）の場合は指定テキストを使用
            if (i == count - 1 && !string.IsNullOrEmpty(_lastLabelText))
            {
                // An empty or null LastLabelText makes the last position show its number instead.
                lbl.Text = _lastLabelText;
            }
            else
            {
                lbl.Text = value.ToString();
            }

            // 中央位置に配置（ラベルの中心を区画の中央に合わせる）
            int centerX = GetCenterXForValue(value);
            // PreferredWidth of the AutoSize label centers its text on the position.
            lbl.Location = new Point(centerX - lbl.PreferredWidth / 2, top);

            Controls.Add(lbl);
            labels[i] = lbl;
        }
    }

    private int GetCenterXForValue(int value)
    {
        int startX = 10;
        int trackEnd = Width - 10;
        int divNum = _max - _min;
        // With no span, every value maps to the left inset.
        if (divNum <= 0) return startX;

        float ratio = (float)(value - _min) / divNum;
        // Example: Width 200, range 0..8 and value 4 give ratio 0.5, and 0.5 × 180 = 90, so x is
        // 100.
        return startX + (int)Math.Round(ratio * (trackEnd - startX));
    }
}
