/*
 * Hosts a CoordSetCE control and keeps a byte snapshot of the accepted parameters. The constructor
 * points the control at the program folder and a parameter folder, optionally loads a parameter
 * file, and takes the first snapshot. OK commits the control values and takes a new snapshot. Any
 * other close reloads the snapshot if the name or the serialized parameters changed. DatumPar and
 * TempPar read straight from the control, so they can be used without showing the form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QUADATIA.CoordLib;

namespace QUADATIA.ComponentsForm
{
    /// <summary>
    /// 坐标系设置对话框：承载 CoordSetCE 控件与确定/取消。
    /// 构造后（不必显示）DatumPar、TempPar 即可用；damPath 为参数文件的全路径（扩展名不限），"" 为缺省参数
    /// </summary>
    public class ProjectionForm : Form
    {
        private CoordSetCE.CoordSetCE coordSet = new CoordSetCE.CoordSetCE();
        private Button btn_OK = new Button();
        private Button btn_Cancel = new Button();

        public ProjectionForm(string damPath)
        {
            this.Text = "坐标系统";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(420, 416);
            coordSet.Dock = DockStyle.Top;
            btn_OK.Name = "btn_OK";
            btn_OK.Text = "确定";
            btn_OK.Location = new Point(250, 386);
            btn_OK.Click += new EventHandler(btn_OK_Click);
            btn_Cancel.Text = "取消";
            btn_Cancel.Location = new Point(335, 386);
            btn_Cancel.DialogResult = DialogResult.Cancel;
            this.Controls.Add(coordSet);
            this.Controls.Add(btn_OK);
            this.Controls.Add(btn_Cancel);
            this.AcceptButton = btn_OK;
            this.CancelButton = btn_Cancel;

            //椭球表随程序放在程序所在文件夹（程序中即 Application.StartupPath）；参数文件夹为 damPath 所在文件夹，否则为程序文件夹下的 Datum
            string appPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
            // An empty or missing path loads no file, and the parameter folder becomes Datum under
            // the program folder.
            bool hasDam = damPath != "" && File.Exists(damPath);
            coordSet.SysPath = appPath;
            // Set before ShowDatum, whose grid-head reads use GeoPath.
            coordSet.GeoPath = hasDam ? Path.GetDirectoryName(Path.GetFullPath(damPath)) : Path.Combine(appPath, "Datum");
            coordSet.InitControl();
            if (hasDam)
            {
                //按全路径读（CoordSetCE.LoadDatum 只认 GeoPath 中的 .dam）
                using (StreamReader reader = new StreamReader(damPath))
                    ShowDatum(reader, Path.GetFileNameWithoutExtension(damPath));
            }
            // The starting parameters are the first snapshot, so cancelling the first showing
            // returns to them.
            Accept();
        }

        //确定（或构造）时的参数与名称，取消时恢复
        private byte[] m_AcceptedDam;
        private string m_AcceptedName;

        private void Accept()
        {
            m_AcceptedDam = DamBytes();
            m_AcceptedName = coordSet.DatumName;
        }

        private byte[] DamBytes()
        {
            // Serialized with the same DataTextOut writer call that SaveDam uses, so two snapshots
            // can be compared byte for byte.
            MemoryStream stream = new MemoryStream();
            DatumPar.DataTextOut(new StreamWriter(stream), null, true);
            return stream.ToArray();
        }

        private void ShowDatum(StreamReader reader, string datumName)
        {
            QUADATIADatumPar par = new QUADATIADatumPar();
            // DataTextOut with a reader and false fills par from the text. The three grid heads
            // are then read from GeoPath before the control shows par.
            par.DataTextOut(null, reader, false);
            DatumReader.GetXYGridHead(coordSet.GeoPath, ref par);
            DatumReader.GetXYGrid2Head(coordSet.GeoPath, ref par);
            DatumReader.GetHGridHead(coordSet.GeoPath, ref par);
            coordSet.datumPar = par;
            coordSet.DatumName = datumName;
            coordSet.ShowDatum();
        }

        //取消（或关闭）：改过的参数恢复为打开对话框前的
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Covers every close other than OK, including the title-bar button. The reload is
            // skipped when neither the name nor the serialized parameters differ from the
            // snapshot.
            if (DialogResult != DialogResult.OK && (coordSet.DatumName != m_AcceptedName || !DamBytes().SequenceEqual(m_AcceptedDam)))
                using (StreamReader reader = new StreamReader(new MemoryStream(m_AcceptedDam)))
                    ShowDatum(reader, m_AcceptedName);
            base.OnFormClosed(e);
        }

        /// <summary>坐标系参数（确定后为界面上的值，取消后为打开前的值）</summary>
        public QUADATIADatumPar DatumPar
        {
            get { return coordSet.datumPar; }
        }

        /// <summary>临时参数（椭球表）</summary>
        public QUADATIATempPar TempPar
        {
            get { return coordSet.tempPar; }
        }

        /// <summary>false：只能查看，不能编辑和保存</summary>
        public bool CanBeChange
        {
            set { SetEditable(coordSet, value); }
        }

        /// <summary>把参数写到 path</summary>
        public void SaveDam(string path)
        {
            // Overwrites path with the current DatumPar text.
            using (StreamWriter writer = new StreamWriter(path))
                DatumPar.DataTextOut(writer, null, true);
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            // EnterValue runs before the snapshot so the snapshot captures the values on screen.
            coordSet.EnterValue();
            Accept();
            DialogResult = DialogResult.OK;
        }

        //各页上的编辑控件可用与否，页本身仍可切换
        private static void SetEditable(Control parent, bool value)
        {
            foreach (Control c in parent.Controls)
            {
                // Containers are recursed into rather than disabled, since disabling a TabControl
                // or TabPage would also stop page switching. Every other control is enabled or
                // disabled directly.
                if (c is TabControl || c is TabPage || c is Panel) SetEditable(c, value);
                else c.Enabled = value;
            }
        }
    }
}
