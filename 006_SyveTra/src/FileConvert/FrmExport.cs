using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using QUADATIA.CoordLib;
using QUADATIA.GIS;
using SyveTra;
using ZenroLor;

namespace SyveTra_FileConvert
{
    /// <summary>
    /// 导出图层数据：所选图层各写成“图层名.csv”（逗号分隔，首行为 ID、各字段、坐标；每个实体一行，
    /// 坐标为各点按工程坐标系换算的平面“x y h”，点间“;”），并把工程的坐标系文件复制到同一文件夹
    /// </summary>
    public class FrmExport : Form
    {
        private List<VectorLayer> m_Layers = new List<VectorLayer>();
        private QUADATIADatumPar m_DatumPar;
        private QUADATIATempPar m_TempPar;
        private string m_PrjDamPath = "";

        private CheckedListBox clb_layers = new CheckedListBox();
        private TextBox tbox_folder = new TextBox();

        /// <param name="bAll">图层是否全部预先选中</param>
        public FrmExport(bool bAll)
        {
            this.Text = "导出数据";
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = this.MinimizeBox = false;
            this.ClientSize = new System.Drawing.Size(400, 300);

            Label lb_layers = new Label();
            lb_layers.Text = "导出的图层:";
            lb_layers.SetBounds(10, 10, 380, 16);
            clb_layers.SetBounds(10, 30, 380, 180);
            clb_layers.CheckOnClick = true;
            Label lb_folder = new Label();
            lb_folder.Text = "保存到文件夹:";
            lb_folder.SetBounds(10, 220, 380, 16);
            tbox_folder.SetBounds(10, 240, 300, 21);
            Button btn_browse = new Button();
            btn_browse.Text = "浏览...";
            btn_browse.SetBounds(315, 239, 75, 23);
            btn_browse.Click += new EventHandler(btn_browse_Click);
            Button btn_export = new Button();
            btn_export.Text = "导出";
            btn_export.SetBounds(235, 270, 75, 23);
            btn_export.Click += new EventHandler(btn_export_Click);
            Button btn_cancel = new Button();
            btn_cancel.Text = "取消";
            btn_cancel.DialogResult = DialogResult.Cancel;
            btn_cancel.SetBounds(315, 270, 75, 23);
            this.Controls.AddRange(new Control[] { lb_layers, clb_layers, lb_folder, tbox_folder, btn_browse, btn_export, btn_cancel });
            this.AcceptButton = btn_export;
            this.CancelButton = btn_cancel;

            this.Load += delegate
            {
                foreach (VectorLayer vl in m_Layers) clb_layers.Items.Add(vl.LayerName, bAll);
            };
        }

        /// <summary>要导出的要素</summary>
        public List<XEssential> LiNeedExportEss { private get; set; }

        /// <summary>要导出的图层</summary>
        public List<VectorLayer> LiNeedExportVLs { set { if (value != null) m_Layers = value; } }

        public QUADATIADatumPar DatumPar { set { m_DatumPar = value; } }

        public QUADATIATempPar TempPar { set { m_TempPar = value; } }

        /// <summary>工程的坐标系文件</summary>
        public string PrjDamPath { set { m_PrjDamPath = value; } }

        void btn_browse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.SelectedPath = tbox_folder.Text;
            if (fbd.ShowDialog() != DialogResult.Cancel) tbox_folder.Text = fbd.SelectedPath;
        }

        void btn_export_Click(object sender, EventArgs e)
        {
            string folder = tbox_folder.Text;
            if (clb_layers.CheckedIndices.Count == 0 || !Directory.Exists(folder))
            {
                MessageBox.Show("请选择要导出的图层和保存的文件夹", SyveTra.Properties.Resources.Str_MsgInfomation);
                return;
            }
            try
            {
                foreach (int i in clb_layers.CheckedIndices)
                    ExportProgressForm.WriteText(Path.Combine(folder, m_Layers[i].LayerName + ".csv"), m_Layers[i], ",", PlaneText);
                if (File.Exists(m_PrjDamPath) && Path.GetFullPath(Path.GetDirectoryName(m_PrjDamPath)) != Path.GetFullPath(folder))
                    File.Copy(m_PrjDamPath, Path.Combine(folder, Path.GetFileName(m_PrjDamPath)), true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(SyveTra.Properties.Resources.Msg_ConvertFail + "\n" + ex.Message, SyveTra.Properties.Resources.Str_MsgError);
                return;
            }
            MessageBox.Show(SyveTra.Properties.Resources.Msg_ConvertSuccess, SyveTra.Properties.Resources.Str_MsgInfomation);
            DialogResult = DialogResult.OK;
        }

        //平面坐标 x（北）y（东）h
        string PlaneText(XCoord c)
        {
            double x = 0, y = 0, h = 0;
            Coord.BLHtoxyh(m_DatumPar, m_TempPar, c.X, c.Y, c.Elevation, ref x, ref y, ref h);
            CultureInfo ci = CultureInfo.InvariantCulture;
            return x.ToString("0.###", ci) + " " + y.ToString("0.###", ci) + " " + h.ToString("0.###", ci);
        }
    }
}
