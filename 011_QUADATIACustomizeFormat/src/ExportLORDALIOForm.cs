/*
 * Lays out its controls in code and works in steps driven by buttons. Picking a project opens it
 * with MyProject, lists its layers and suggests a save path, which the save button may change.
 * Export needs m_Project, at least one checked layer and a path. It creates the workbook, and for
 * each checked layer opens the vector file and starts a sheet named after it. For each entity that
 * is an XPoint, it reads the entity's properties and converts the coordinate with Coord.BLHtoxyh
 * using the project's ProjectionForm parameters before adding a row. The workbook is closed after
 * all layers.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using QUADATIA.ComponentsForm;
using QUADATIA.CoordLib;
using QUADATIA.ExcelIO;
using QUADATIA.GIS;
using ZenroLor;

namespace QUADATIA.CustomizeFormat
{
    /// <summary>
    /// 导出武汉巡检数据：把一个项目所选的点图层写到一个 Excel 文件，每个图层一页（页名为图层名），
    /// 每个实体一行 DevType,ID,NAME,CoordX,CoordY,Direction,State,WirePoleNO（与导入的 XML 字段相同，坐标换回项目 .dam 的平面坐标）
    /// </summary>
    public class ExportLORDALIOForm : Form
    {
        private TextBox tbox_prj = new TextBox();
        private CheckedListBox clb_layers = new CheckedListBox();
        private TextBox tbox_save = new TextBox();
        /// <summary>
        /// Set only when a project opens successfully; Export checks it for null.
        /// </summary>
        private MyProject m_Project;

        public ExportLORDALIOForm()
        {
            this.Text = "导出武汉巡检数据";
            this.ClientSize = new Size(420, 300);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            AddLabel("项目文件:", 12);
            tbox_prj.Location = new Point(80, 10);
            tbox_prj.Size = new Size(290, 21);
            tbox_prj.ReadOnly = true;
            AddButton("...", new Point(376, 9), new Size(32, 23)).Click += new EventHandler(btn_prj_Click);
            AddLabel("图层:", 42);
            clb_layers.Location = new Point(80, 40);
            clb_layers.Size = new Size(328, 160);
            clb_layers.CheckOnClick = true;
            AddLabel("保存为:", 214);
            tbox_save.Location = new Point(80, 212);
            tbox_save.Size = new Size(290, 21);
            AddButton("...", new Point(376, 211), new Size(32, 23)).Click += new EventHandler(btn_save_Click);
            AddButton("导 出", new Point(236, 260), new Size(80, 27)).Click += new EventHandler(btn_export_Click);
            AddButton("关 闭", new Point(328, 260), new Size(80, 27)).Click += delegate { Close(); };
            this.Controls.AddRange(new Control[] { tbox_prj, clb_layers, tbox_save });
        }

        private void AddLabel(string text, int y)
        {
            Label lb = new Label();
            lb.Text = text;
            lb.AutoSize = true;
            lb.Location = new Point(12, y + 3);
            this.Controls.Add(lb);
        }

        private Button AddButton(string text, Point location, Size size)
        {
            Button btn = new Button();
            btn.Text = text;
            btn.Location = location;
            btn.Size = size;
            this.Controls.Add(btn);
            return btn;
        }

        /// <summary>
        /// 选项目：列出其矢量图层（全选），保存文件默认为项目旁的 项目名.xls
        /// </summary>
        private void btn_prj_Click(object sender, EventArgs e)
        {
            OpenFileDialog opf = new OpenFileDialog();
            opf.Filter = "项目文件(*.prj;*.xprj)|*.prj;*.xprj";
            // Cancelling leaves the current project, list and paths unchanged.
            if (opf.ShowDialog() == DialogResult.Cancel) return;
            MyProject prj = new MyProject();
            // On failure the previous project, its path text and its layer list are all kept.
            if (!prj.Open(opf.FileName))
            {
                MessageBox.Show("项目文件打不开: " + opf.FileName, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            m_Project = prj;
            tbox_prj.Text = opf.FileName;
            clb_layers.Items.Clear();
            // Each listed name is later joined to PrjPath to open the layer and to name its sheet.
            foreach (ProjectFileState pfs in prj.VectoLayers) clb_layers.Items.Add(pfs.FileName, true);
            // The suggested path only swaps the extension, so proj/site.xprj becomes
            // proj/site.xls.
            tbox_save.Text = Path.ChangeExtension(opf.FileName, ".xls");
        }

        private void btn_save_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "Excel文件(*.xls)|*.xls";
            sfd.FileName = tbox_save.Text;
            if (sfd.ShowDialog() == DialogResult.Cancel) return;
            tbox_save.Text = sfd.FileName;
        }

        private void btn_export_Click(object sender, EventArgs e)
        {
            // Only an empty save path is rejected; a path typed by hand is used as it stands.
            if (m_Project == null || clb_layers.CheckedItems.Count == 0 || tbox_save.Text == "")
            {
                MessageBox.Show("请选择项目、图层和保存文件", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            Cursor = Cursors.WaitCursor;
            // Datum and projection parameters are read from the project's .dam file and feed every
            // conversion below.
            ProjectionForm proj = new ProjectionForm(Path.Combine(m_Project.PrjPath, m_Project.DamName));
            XExcelPropertiesList excel = new XExcelPropertiesList();
            excel.CreateWHJLXExcel(tbox_save.Text);
            foreach (string layer in clb_layers.CheckedItems)
            {
                VectorLayer vl = new VectorLayer();
                vl.OpenFile(Path.Combine(m_Project.PrjPath, layer));
                // The sheet takes the layer's file name without folder or extension: sub/poles.lyr
                // gives poles.
                excel.CreateNewLORDALIOSheet(Path.GetFileNameWithoutExtension(layer));
                for (int i = 0; i < vl.EntitesCounts; i++)
                {
                    // The as cast gives null for lines and areas, which are skipped.
                    XPoint point = vl.GetCoord(i) as XPoint;
                    if (point == null) continue;
                    //属性为导入时的 ID, DevType, NAME, Direction, State, WirePoleNO；CoordX 为东，CoordY 为北
                    string[] a = vl.GetPropertyFormID(i, false);
                    double x = 0, y = 0, h = 0;
                    // The stored X, Y and Elevation are taken as B, L, H; x comes out north and y
                    // east, and h is not written.
                    Coord.BLHtoxyh(proj.DatumPar, proj.TempPar, point.Coord.X, point.Coord.Y, point.Coord.Elevation, ref x, ref y, ref h);
                    // a[1] is DevType and a[0] is ID, so the first two properties swap places, and
                    // east y goes to CoordX, north x to CoordY. InvariantCulture writes a dot as
                    // the decimal point whatever the system locale. The property array needs at
                    // least six entries.
                    excel.AddWHLJEntity(new string[] { a[1], a[0], a[2], y.ToString(CultureInfo.InvariantCulture),
                        x.ToString(CultureInfo.InvariantCulture), a[3], a[4], a[5] });
                }
                // Each layer is closed before the next one opens.
                vl.Close();
            }
            excel.CloseWHLJExcel();
            // The projection form is released only after the workbook is closed.
            proj.Dispose();
            Cursor = Cursors.Default;
            MessageBox.Show("导出完毕!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
    }
}
