/*
 * Lets the user tick layers and pick a folder, then writes each ticked layer through the shared
 * WriteText, using comma separators and PlaneText as the coordinate formatter. The caller must set
 * LiNeedExportVLs, DatumPar, TempPar and PrjDamPath before the form loads: the layer list fills
 * the check list in Load, and the two parameter sets are read by PlaneText for every point.
 * Success sets DialogResult to OK. Any exception stops the loop, leaves the files already written
 * in place, and keeps the dialog open.
 */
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
        /// <summary>
        /// Starts empty and is only replaced by a non-null list, so the Load handler and the export
        /// loop never see null.
        /// </summary>
        private List<VectorLayer> m_Layers = new List<VectorLayer>();
        private QUADATIADatumPar m_DatumPar;
        private QUADATIATempPar m_TempPar;
        private string m_PrjDamPath = "";

        private CheckedListBox clb_layers = new CheckedListBox();
        private TextBox tbox_folder = new TextBox();

        /// <param name="bAll">图层是否全部预先选中</param>
        public FrmExport(bool bAll)
        {
            FormLayout.SetUpDialog(this, "导出数据", 300, "导出", new EventHandler(btn_export_Click));
            FormLayout.AddLabel(this, "导出的图层:", 10, 10, 380);
            FormLayout.Add(this, clb_layers, 10, 30, 380, 180);
            clb_layers.CheckOnClick = true;
            FormLayout.AddLabel(this, "保存到文件夹:", 10, 220, 380);
            FormLayout.Add(this, tbox_folder, 10, 240, 300, 21);
            FormLayout.AddButton(this, "浏览...", 315, 239, new EventHandler(btn_browse_Click));

            // Items are added on Load so that layers set after construction still appear. Item i
            // of the check list is m_Layers[i], and the export loop depends on that index match.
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
            // Nothing is written unless at least one layer is ticked and the folder already
            // exists; the dialog stays open.
            if (clb_layers.CheckedIndices.Count == 0 || !Directory.Exists(folder))
            {
                MessageBox.Show("请选择要导出的图层和保存的文件夹", SyveTra.Properties.Resources.Str_MsgInfomation);
                return;
            }
            try
            {
                foreach (int i in clb_layers.CheckedIndices)
                    ExportProgressForm.WriteText(Path.Combine(folder, m_Layers[i].LayerName + ".csv"), m_Layers[i], ",", PlaneText);
                // The coordinate system file is copied only if it exists and lies outside the
                // target folder. When the export goes into the project's own folder, it is already
                // there.
                if (File.Exists(m_PrjDamPath) && Path.GetFullPath(Path.GetDirectoryName(m_PrjDamPath)) != Path.GetFullPath(folder))
                    File.Copy(m_PrjDamPath, Path.Combine(folder, Path.GetFileName(m_PrjDamPath)), true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(SyveTra.Properties.Resources.Msg_ConvertFail + "\n" + ex.Message, SyveTra.Properties.Resources.Str_MsgError);
                return;
            }
            MessageBox.Show(SyveTra.Properties.Resources.Msg_ConvertSuccess, SyveTra.Properties.Resources.Str_MsgInfomation);
            // A modal caller closes the dialog and reads OK from this value.
            DialogResult = DialogResult.OK;
        }

        //平面坐标 x（北）y（东）h
        string PlaneText(XCoord c)
        {
            // Converts a point's X, Y and elevation with the project datum and the extra
            // parameters into plane x, y and h.
            double x = 0, y = 0, h = 0;
            Coord.BLHtoxyh(m_DatumPar, m_TempPar, c.X, c.Y, c.Elevation, ref x, ref y, ref h);
            CultureInfo ci = CultureInfo.InvariantCulture;
            // Uses invariant culture so the decimal mark is always ".", never a "," that would
            // clash with the CSV separator. "0.###" keeps at most three decimals, so 1234.56789
            // becomes "1234.568" and 12.5 becomes "12.5".
            return x.ToString("0.###", ci) + " " + y.ToString("0.###", ci) + " " + h.ToString("0.###", ci);
        }
    }
}
