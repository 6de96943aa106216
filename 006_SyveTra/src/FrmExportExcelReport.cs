/*
 * Exports each given layer to its own Excel workbook through COM automation. For each layer it
 * builds rows with the shared Rows and Header, writes them row by row into the first sheet, saves
 * as "layer name.xls" in the folder, and closes the workbook. Progress is reported before each
 * layer. Excel is quit even when a layer throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenroLor;
using Excel = Microsoft.Office.Interop.Excel;

namespace SyveTra
{
    /// <summary>
    /// 导出 Excel 成果表：每个图层一个“图层名.xls”，写入 folder；首行为表头（ID、各字段、坐标），
    /// 每个实体一行，坐标为各点“纬度 经度 高程”（度）
    /// </summary>
    public class FrmExportExcelReport : ExportProgressForm
    {
        private VectorLayer[] m_Layers;
        private string m_Folder;

        public FrmExportExcelReport(VectorLayer[] layers, string folder)
            : base("导出Excel成果表")
        {
            m_Layers = layers;
            m_Folder = folder;
            //调用者不报告结果
            m_ShowResult = true;
        }

        protected override void Export()
        {
            Excel.ApplicationClass excel = new Excel.ApplicationClass();
            excel.Visible = false;
            // Without alerts, SaveAs replaces an existing file instead of asking.
            excel.DisplayAlerts = false;
            try
            {
                for (int i = 0; i < m_Layers.Length; i++)
                {
                    VectorLayer vl = m_Layers[i];
                    // Progress is reported before the layer is done; with 4 layers, the second one
                    // shows 25.
                    UpdateState(i * 100 / m_Layers.Length, "正在导出图层:" + vl.LayerName);
                    List<string[]> rows = Rows(vl, Degrees);
                    // The header goes in as row 1, ahead of the data rows.
                    rows.Insert(0, Header(vl).ToArray());

                    Excel.Workbook book = excel.Workbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
                    Excel.Worksheet sheet = (Excel.Worksheet)book.Sheets[1];
                    for (int r = 0; r < rows.Count; r++)
                        sheet.get_Range(sheet.Cells[r + 1, 1], sheet.Cells[r + 1, rows[r].Length]).Value2 = rows[r];
                    sheet.SaveAs(Path.Combine(m_Folder, vl.LayerName + ".xls"));
                    // Passing false discards changes; the file has already been saved.
                    book.Close(false, Type.Missing, Type.Missing);
                }
            }
            finally
            {
                // Without Quit, the hidden Excel process would stay running after an error.
                excel.Quit();
            }
        }
    }
}
