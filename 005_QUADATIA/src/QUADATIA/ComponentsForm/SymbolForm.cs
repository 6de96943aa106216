/*
 * Builds a dialog whose rows depend on the shape type: point, polyline, or any other type treated
 * as an area. It edits a new XSign built from the passed one, not the passed object. Each control
 * writes straight into that XSign and calls Changed, which repaints the preview panel through
 * DrawSymbol. AddRow stacks the rows using the running m_Top offset. The buttons are placed once
 * all rows exist, below the last row or the preview, whichever is lower. The caller reads Sign
 * after an OK result.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using QUADATIA.GIS;

namespace QUADATIA.ComponentsForm
{
    /// <summary>
    /// 按图形类型编辑符号（点：字体、字符、大小、颜色；线：线宽、颜色、线型；面：边线与填充），
    /// 编辑的是传入符号的副本，确定后 Sign 为新符号
    /// </summary>
    public class SymbolForm : Form
    {
        private XSign m_Sign;
        private ZenroLor.ShapeType m_ShapeType;
        private Panel pn_Preview = new Panel();
        private Button btn_OK = new Button();
        private Button btn_Cancel = new Button();
        /// <summary>
        /// Top of the next row; AddRow moves it down 32 per row, so after three rows it is 15 + 3 *
        /// 32 = 111.
        /// </summary>
        private int m_Top = 15;

        //线型：下拉框中的顺序
        private static readonly DashStyle[] Styles = { DashStyle.Solid, DashStyle.Dash, DashStyle.Dot, DashStyle.DashDot, DashStyle.DashDotDot };
        /// <summary>
        /// Must match Styles one to one, because StyleBox maps a combo index straight into Styles.
        /// </summary>
        private static readonly string[] StyleNames = { "实线", "虚线", "点线", "点划线", "双点划线" };

        public SymbolForm(XSign sign, ZenroLor.ShapeType shapeType)
        {
            // Edits go into this new object, so they reach the caller only through Sign.
            m_Sign = new XSign(sign);
            m_ShapeType = shapeType;
            this.Text = "符号";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;

            if (shapeType == ZenroLor.ShapeType.Point)
            {
                ComboBox cbox_Font = new ComboBox();
                cbox_Font.Name = "cbox_Font";
                cbox_Font.DropDownStyle = ComboBoxStyle.DropDownList;
                foreach (FontFamily ff in FontFamily.Families) cbox_Font.Items.Add(ff.Name);
                // A font name missing from this machine is appended so the stored value can still
                // be selected and is kept.
                if (!cbox_Font.Items.Contains(m_Sign.SymbolFile)) cbox_Font.Items.Add(m_Sign.SymbolFile);
                cbox_Font.SelectedItem = m_Sign.SymbolFile;
                // The handler is attached after the initial selection, so setting that selection
                // does not count as a change.
                cbox_Font.SelectedIndexChanged += delegate { m_Sign.SymbolFile = (string)cbox_Font.SelectedItem; Changed(); };
                AddRow("字体", cbox_Font);
                // Character code edited in hexadecimal between 32 and 0xFFFF. Number clamps only
                // what is shown, e.g. a stored 10 displays as 0x20. The sign keeps its value until
                // the user changes the box.
                NumericUpDown num_Index = Number("num_Index", 32, 0xFFFF, m_Sign.SymbolIndex, 0);
                num_Index.Hexadecimal = true;
                num_Index.ValueChanged += delegate { m_Sign.SymbolIndex = (int)num_Index.Value; Changed(); };
                AddRow("字符编码", num_Index);
                NumericUpDown num_Size = Number("num_Size", 1, 100, m_Sign.SymbolSize, 0);
                num_Size.ValueChanged += delegate { m_Sign.SymbolSize = (int)num_Size.Value; Changed(); };
                AddRow("大小", num_Size);
                // The colour delegate only stores the colour; ColorButton itself calls Changed
                // afterwards.
                AddRow("颜色", ColorButton("btn_SymbolColor", m_Sign.SymbolColor, delegate(Color c) { m_Sign.SymbolColor = c; }));
            }
            else if (shapeType == ZenroLor.ShapeType.PolyLine)
            {
                // Width from 0.5 to 20 with one decimal; Number gives decimal boxes a step of 0.5.
                NumericUpDown num_Width = Number("num_LineWidth", 0.5m, 20, (decimal)m_Sign.LineWidth, 1);
                num_Width.ValueChanged += delegate { m_Sign.LineWidth = (float)num_Width.Value; Changed(); };
                AddRow("线宽", num_Width);
                AddRow("颜色", ColorButton("btn_LineColor", m_Sign.LineColor, delegate(Color c) { m_Sign.LineColor = c; }));
                AddRow("线型", StyleBox("cbox_LineStyle", m_Sign.LineStyle, delegate(DashStyle s) { m_Sign.LineStyle = s; }));
            }
            else
            {
                // Every shape type other than Point and PolyLine gets these area rows.
                NumericUpDown num_Width = Number("num_OutLineWidth", 0.5m, 20, (decimal)m_Sign.AreaOutLineWidth, 1);
                num_Width.ValueChanged += delegate { m_Sign.AreaOutLineWidth = (float)num_Width.Value; Changed(); };
                AddRow("边线宽", num_Width);
                AddRow("边线颜色", ColorButton("btn_OutLineColor", m_Sign.AraeOutLineColor, delegate(Color c) { m_Sign.AraeOutLineColor = c; }));
                AddRow("边线线型", StyleBox("cbox_OutLineStyle", m_Sign.AreaOutLineStyle, delegate(DashStyle s) { m_Sign.AreaOutLineStyle = s; }));
                CheckBox chBox_Fill = new CheckBox();
                chBox_Fill.Name = "chBox_Fill";
                chBox_Fill.Text = "填充";
                // Only fill style 1 counts as filled; toggling writes 1 or 0, so any other stored
                // value becomes 0 once the box is unchecked.
                chBox_Fill.Checked = m_Sign.AreaFillStyle == 1;
                chBox_Fill.CheckedChanged += delegate { m_Sign.AreaFillStyle = (byte)(chBox_Fill.Checked ? 1 : 0); Changed(); };
                AddRow("", chBox_Fill);
                AddRow("填充颜色", ColorButton("btn_FillColor", m_Sign.AreaFillColor, delegate(Color c) { m_Sign.AreaFillColor = c; }));
            }

            //预览在右边，按钮在下面
            pn_Preview.BorderStyle = BorderStyle.FixedSingle;
            pn_Preview.BackColor = Color.White;
            pn_Preview.SetBounds(250, 15, 100, 100);
            pn_Preview.Paint += new PaintEventHandler(pn_Preview_Paint);
            // Buttons go below both the rows and the preview, which runs from 15 to 115. The point
            // layout ends at m_Top 143, the line layout at 111, which is raised to 125, and the
            // area layout ends at 207.
            int bottom = Math.Max(m_Top, 125);
            btn_OK.Text = "确定";
            btn_OK.SetBounds(194, bottom, 75, 25);
            btn_OK.DialogResult = DialogResult.OK;
            btn_Cancel.Text = "取消";
            btn_Cancel.SetBounds(275, bottom, 75, 25);
            btn_Cancel.DialogResult = DialogResult.Cancel;
            this.Controls.AddRange(new Control[] { pn_Preview, btn_OK, btn_Cancel });
            this.AcceptButton = btn_OK;
            this.CancelButton = btn_Cancel;
            // Leaves 40 below the buttons' top, room for their height of 25 plus a margin.
            this.ClientSize = new Size(365, bottom + 40);
        }

        /// <summary>编辑后的符号</summary>
        public XSign Sign
        {
            get { return m_Sign; }
        }

        /// <summary>
        /// Puts a label at the left and the control at the right of the current row, then moves
        /// m_Top down one row. The label sits 3 lower so its text lines up with the control's text.
        /// </summary>
        private void AddRow(string text, Control control)
        {
            Label label = new Label();
            label.Text = text;
            label.SetBounds(15, m_Top + 3, 70, 20);
            control.SetBounds(90, m_Top, 140, 23);
            this.Controls.Add(label);
            this.Controls.Add(control);
            m_Top += 32;
        }

        /// <summary>
        /// Minimum and Maximum are set before Value, and the value is clamped into that range,
        /// because NumericUpDown throws when Value lies outside it. Whole-number boxes step by 1,
        /// decimal ones by 0.5.
        /// </summary>
        private static NumericUpDown Number(string name, decimal min, decimal max, decimal value, int decimals)
        {
            NumericUpDown num = new NumericUpDown();
            num.Name = name;
            num.DecimalPlaces = decimals;
            num.Increment = decimals == 0 ? 1 : 0.5m;
            num.Minimum = min;
            num.Maximum = max;
            num.Value = Math.Max(min, Math.Min(max, value));
            return num;
        }

        //颜色按钮：背景即当前颜色，按下选色
        private Button ColorButton(string name, Color color, Action<Color> setColor)
        {
            Button btn = new Button();
            btn.Name = name;
            btn.BackColor = color;
            btn.Click += delegate
            {
                ColorDialog dlg = new ColorDialog();
                // The dialog starts from the button's current colour, and the button keeps showing
                // the last chosen one; a cancelled dialog changes nothing.
                dlg.Color = btn.BackColor;
                if (dlg.ShowDialog() != DialogResult.OK) return;
                btn.BackColor = dlg.Color;
                setColor(dlg.Color);
                Changed();
            };
            return btn;
        }

        private ComboBox StyleBox(string name, DashStyle style, Action<DashStyle> setStyle)
        {
            ComboBox cbox = new ComboBox();
            cbox.Name = name;
            cbox.DropDownStyle = ComboBoxStyle.DropDownList;
            cbox.Items.AddRange(StyleNames);
            // A style not found in Styles (IndexOf gives -1) shows as the first entry, Solid,
            // without writing that back to the sign.
            cbox.SelectedIndex = Math.Max(0, Array.IndexOf(Styles, style));
            cbox.SelectedIndexChanged += delegate { setStyle(Styles[cbox.SelectedIndex]); Changed(); };
            return cbox;
        }

        private void Changed()
        {
            // Invalidate only schedules a repaint; pn_Preview_Paint reads the current m_Sign when
            // it runs.
            pn_Preview.Invalidate();
        }

        //画法与图层控制、字典窗口的预览相同
        private void pn_Preview_Paint(object sender, PaintEventArgs e)
        {
            Rectangle r = pn_Preview.ClientRectangle;
            // Uses the same three-way split on shape type as the constructor, so the preview
            // matches the rows shown.
            if (m_ShapeType == ZenroLor.ShapeType.Point) DrawSymbol.ShowPointSymbol(e.Graphics, m_Sign, r);
            else if (m_ShapeType == ZenroLor.ShapeType.PolyLine) DrawSymbol.ShowLineStyle(e.Graphics, m_Sign, r);
            else DrawSymbol.ShowAreaStyle(e.Graphics, m_Sign, r);
        }
    }
}
