/*
 * Exports each entity's properties from a ZenroLor vector layer into two Excel workbooks through
 * Excel COM automation: a site survey table with six records per sheet, then a registration table
 * with one sheet per record. CreateXExcel runs the two exports in sequence. Each export copies an
 * .xls template from AppPath to a temporary file and starts a hidden Excel instance. It then
 * clones the template sheet once per output sheet through CreateCardSheet and fills cells from the
 * layer's property arrays; Close saves under the output path, drops the template sheet, kills the
 * Excel process and deletes the temporary file. The Excel objects, output path and used sheet
 * names live in fields shared by these calls, so two exports on one instance must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Windows.Forms;
using ZenroLor;
using System.IO;
using Excel = Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
namespace ObriLor
{
    public class ObriLor
    {
        #region 变量
        /// <summary>
        /// Hidden Excel instance started by CreateKJB or CreateLQDJB; Close releases it, kills its
        /// process and sets the field to null, so each export starts a new one.
        /// </summary>
        private Excel.Application wExcel;
        private Excel.Workbooks wbooks;
        /// <summary>
        /// Blank workbook added beside the opened template copy; CreateGXLQDJB uses its sheet count
        /// to number unnamed sheets.
        /// </summary>
        private Excel.Workbook wbook;
        /// <summary>
        /// Sheet being filled; CreateCardSheet moves it to each newly cloned sheet and Close
        /// repoints it to the first sheet before saving.
        /// </summary>
        private Excel.Worksheet wSheet;
        /// <summary>
        /// First sheet of the opened template copy; every output sheet is cloned from it.
        /// </summary>
        private Excel.Worksheet tmpSheet;
        private Excel.Range wRange;
        private ZenroLor.VectorLayer m_LinquanVL;
        /// <summary>
        /// Passed for every optional COM argument so Excel applies its defaults.
        /// </summary>
        private object missing = System.Reflection.Missing.Value;
        /// <summary>
        /// Excel路径
        /// </summary>
        string excelSavePath = "";
        /// <summary>
        /// 是否是第一个表
        /// </summary>
        bool isFirstSheet = true;
        /// <summary>
        /// 最后表的名称
        /// </summary>
        string lastSheet = "";
        /// <summary>
        /// 工具在用户本地的工作目录
        /// </summary>
        public string AppPath = "";
        /// <summary>
        /// 执行状态
        /// </summary>
        ObriLor.CurrentState m_CurrentState = CurrentState.Normal;
        /// <summary>
        /// 已有表名
        /// </summary>
        List<string> m_ExistedSheetNames = new List<string>();
        /// <summary>
        /// 新建的Excel进程句柄
        /// </summary>
        public IntPtr NewExcelProcessHandle = IntPtr.Zero;
        #endregion
        #region 事件
        /// <summary>
        /// Receives a progress percentage from 10 to 100 and a status text.
        /// </summary>
        public delegate void UpdateStatedHandle(int state, string text);

        private UpdateStatedHandle updateStatedHandler;

        /// <summary>
        /// 更新进度状态
        /// </summary>
        public event UpdateStatedHandle UpdateStated
        {
            // Synchronized makes add and remove lock on the instance, so concurrent subscriptions
            // do not lose handlers.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.updateStatedHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.updateStatedHandler -= value;
            }
        }
        #endregion
        /// <summary>
        /// Only ByTemplete is assigned in this class; Close checks it to decide whether to delete
        /// the temporary template copy.
        /// </summary>
        enum CurrentState : byte
        {
            Normal = 1,
            ByMacro,
            ByTemplete,
        }
        /// <summary>
        /// 更新进度状态
        /// </summary>
        private void UpdateState(int state, string text)
        {
            // Handlers run synchronously on the exporting thread; with no subscribers the call
            // does nothing.
            if (this.updateStatedHandler != null)
            {
                this.updateStatedHandler(state, text);
            }
        }
        /// <summary>
        /// 创建林权相关属性表格
        /// </summary>
        /// <param name="savePath">导出路径</param>
        /// <param name="gzLinquanVL">林权图层</param>
        public void CreateXExcel(string savePath, ZenroLor.VectorLayer gzLinquanVL)
        {
            m_LinquanVL = gzLinquanVL;
            // Drops the last four characters, a .xls style extension, so table suffixes can be
            // appended: "proj.xls" becomes "proj", giving "proj_林权现场勘界表.xls" and
            // "proj_林权状况登记表.xls". A path shorter than four characters throws.
            savePath = savePath.Remove(savePath.Length-4);
            CreateKJB(savePath);
            // Sheet names are tracked per workbook; clearing here lets the second workbook reuse
            // names from the first without "_n" suffixes.
            m_ExistedSheetNames.Clear();
            CreateLQDJB(savePath);
            
        }

        private void CreateLQDJB(string savePath)
        {
            UpdateState(10, "正在创建林权登记表,请稍候...");
            // AppPath must be set before exporting, since both the template and the temporary copy
            // are resolved under it.
            string templetePath = AppPath + "\\CustomerFiles\\GXLQDJB.xls";
            FileInfo excelTemplete = new FileInfo(templetePath);
            // With no template the method returns before starting Excel, so this table is not
            // written.
            if (!excelTemplete.Exists)
            {
                MessageBox.Show("表格模板丢失，生成失败，请重新安装软件!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            excelTemplete.Attributes = FileAttributes.Normal;
            // Both exports share this temporary file; any leftover copy is deleted first, and
            // Close deletes it again because ByTemplete is set below.
            excelSavePath = AppPath + "\\ExcelTmp.xls";
            if (File.Exists(excelSavePath))
            { File.Delete(excelSavePath); }
            excelTemplete.CopyTo(excelSavePath, true);
            m_CurrentState = CurrentState.ByTemplete;
            //创建表
            wExcel = new Excel.ApplicationClass();
            NewExcelProcessHandle = new IntPtr(wExcel.Hwnd);
            wExcel.Visible = false;
            wExcel.AlertBeforeOverwriting = false;

            // The copy is opened rather than the template, so the template file itself is left as
            // is.
            wExcel.Workbooks.Open(excelSavePath, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            // wExcel.Sheets refers to the active workbook, here the opened copy, so this is the
            // template sheet.
            tmpSheet = (Excel.Worksheet)wExcel.Sheets[1];

            wbooks = wExcel.Workbooks;
            // xlWBATWorksheet creates a workbook holding a single worksheet.
            wbook = wbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);          
            wSheet = (Excel.Worksheet)wExcel.Workbooks[1].Sheets[1];
            UpdateState(20, "林权登记表创建完毕,正在导出林权信息...");
            // excelSavePath switches from the temporary copy to the output file that Close saves
            // to.
            excelSavePath = savePath + "_林权状况登记表.xls";
            try
            {
                CreateGXLQDJB();
                UpdateState(90, "导出林权登记信息完毕,正在保存...");
            }
            finally
            {
                // The finally block saves and shuts Excel down even if filling throws; the
                // exception still propagates, so the 100 percent state is then not reported.
                Close(true);
            }
            UpdateState(100, "保存林权登记信息表完成!");
        }

        /// <summary>
        /// Reads records until GetNextProperties returns null and writes each into its own cloned
        /// sheet. Progress runs from 20 to 90: with 7 records the third reports 20 + 3*70/7 = 50.
        /// </summary>
        private void CreateGXLQDJB()
        {
            m_LinquanVL.StartReadProperties();
            List<string> propList=new List<string>(33);
            string sheetName;
            int totalCounts = m_LinquanVL.EntitesCounts;
            int currentIndex = 0;
            while(true)
            {
                sheetName = "";
                string[] valueArr = m_LinquanVL.GetNextProperties(true);
                if (valueArr == null) { break; }
                // Sheet name is the record's field 1, or "无命名" plus wbook's current sheet count
                // when that field is empty; CreateCardSheet then sanitises and de-duplicates it.
                sheetName += valueArr[1] != "" ? valueArr[1] : "无命名" + wbook.Sheets.Count;
                CreateCardSheet(sheetName);
                propList.Clear();
                propList.AddRange(valueArr);
                // Removing field 0 shifts every index down by one, so valueArr[0] below is raw
                // field 1 and each index is one less than in the raw array.
                propList.RemoveAt(0);
                valueArr = propList.ToArray();

                //3横排 
                wSheet.Cells[3, 2] = valueArr[0];
                wSheet.Cells[3, 5] = valueArr[23];
                //4横排
                wSheet.Cells[4, 2] = valueArr[24];
                wSheet.Cells[4, 5] = valueArr[25];
                //5横排
                wSheet.Cells[5, 2] = valueArr[26];
                //6横排
                wSheet.Cells[6, 2] = valueArr[9];
                wSheet.Cells[6, 4] = valueArr[27];
                wSheet.Cells[6, 6] = valueArr[28];
                //7横排
                wSheet.Cells[7, 2] = (double.Parse(valueArr[valueArr.Length - 1]) / 666.66) + "";
                wSheet.Cells[7, 5] = valueArr[12];
                //9横排
                wSheet.Cells[8, 2] =valueArr[13];
                wSheet.Cells[8, 5] = valueArr[11];
                //10横排
                wSheet.Cells[9, 2] = valueArr[16]+"  年";
                wSheet.Cells[9, 5] = valueArr[17];
                //11横排
                if (valueArr[18] == "")
                {
                    wSheet.Cells[10, 1] = "";
                }
                else
                {
                    wSheet.Cells[10, 2] = valueArr[18];
                }
                //12横排
                if (valueArr[19] == "")
                {
                    wSheet.Cells[11, 1] = "";
                }
                else
                {
                    wSheet.Cells[11, 2] = valueArr[19];
                }
                //13横排
                if (valueArr[20] == "")
                {
                    wSheet.Cells[12, 1] = "";
                }
                else
                {
                    wSheet.Cells[12, 2] = valueArr[20];
                }
                //14横排
                if (valueArr[21] == "")
                {
                    wSheet.Cells[13, 1] = "";
                }
                else
                {
                    wSheet.Cells[13, 2] = valueArr[21];
                }
                //16横排
                wSheet.Cells[14, 1] = "注记: " + valueArr[29];
                currentIndex++;
                UpdateState((int)((currentIndex * 70.0) / (double)totalCounts) + 20, "已导出林权登记信息:" + currentIndex);
            }
            m_LinquanVL.EndReadProperties();

        }
        /// <summary>
        /// While the active workbook still has only one sheet, the clone goes after tmpSheet; later
        /// clones go after the previous output sheet, keeping record order. An error from the first
        /// copy is swallowed and wSheet stays unchanged.
        /// </summary>
        private void CreateCardSheet(string sheetName)
        {
            if (wExcel.Sheets.Count == 1)
            {
                try
                {
                    tmpSheet.Copy(missing, tmpSheet);
                    wSheet = (Excel.Worksheet)tmpSheet.Next;
                }
                catch (Exception) { }
            }
            else
            {
                tmpSheet.Copy(missing, wSheet);
                wSheet = (Excel.Worksheet)wSheet.Next;
            }
            #region 判断是否重名
            sheetName = MakeValidSheetName(sheetName, "");
            // Counts earlier names equal to this one ignoring case, as Excel compares sheet names.
            // The unsuffixed name is always recorded, so three records named "A" become "A", "A_1"
            // and "A_2".
            int repeatedCount = 0;
            foreach (string oneName in m_ExistedSheetNames)
            {
                if (string.Equals(oneName, sheetName, StringComparison.OrdinalIgnoreCase)) { ++repeatedCount; }
            }
            if (repeatedCount > 0)
            {
                wSheet.Name = MakeValidSheetName(sheetName, "_" + repeatedCount);
            }
            else
            {
                wSheet.Name = sheetName;
            }
            m_ExistedSheetNames.Add(sheetName);
            #endregion
        }
        /// <summary>
        /// Replaces the seven characters Excel rejects in sheet names with "_" and trims so name
        /// plus suffix fit Excel's 31-character limit: a 40-character name with suffix "_2" keeps
        /// 29 characters and returns 31.
        /// </summary>
        private static string MakeValidSheetName(string name, string suffix)
        {
            foreach (char c in new char[] { ':', '\\', '/', '?', '*', '[', ']' })
                name = name.Replace(c, '_');
            int maxLength = 31 - suffix.Length;
            if (name.Length > maxLength) name = name.Substring(0, maxLength);
            return name + suffix;
        }
        /// <summary>
        /// With needDelete the first sheet, the template, is selected and its workbook is saved
        /// under excelSavePath. The sheet is then deleted and the workbook saved again, leaving
        /// only filled sheets; if no other sheet exists, the user is told instead. Any error is
        /// shown in a message box and not rethrown.
        /// </summary>
        private void Close(bool needDelete)
        {
            try
            {
                if (needDelete)
                    wSheet = (Excel.Worksheet)wExcel.Sheets[1];
                // DisplayAlerts off suppresses Excel's overwrite prompt on SaveAs and its
                // confirmation prompt on Delete.
                wExcel.DisplayAlerts = false;
                wSheet.SaveAs(excelSavePath, missing, missing, missing, missing, missing, missing, missing, missing, missing);
                wSheet.Visible = Excel.XlSheetVisibility.xlSheetVisible;
                wExcel.DisplayAlerts = false;
                if (needDelete)
                {
                    if (wExcel.Sheets.Count > 1)
                        wSheet.Delete();
                    else
                        System.Windows.Forms.MessageBox.Show("该项目不包含有任何坐标数据,导出失败!");
                    wExcel.Workbooks[1].Save();
                }
                wExcel.Workbooks.Close();
                // Ends the hidden Excel process directly instead of depending on every COM
                // reference being released.
                KillTargetExcleProcess(wExcel);
                if (Marshal.IsComObject(wExcel)) Marshal.ReleaseComObject(wExcel);
                wExcel = null;
                GC.Collect();
                if (this.m_CurrentState == CurrentState.ByTemplete)
                {
                    System.IO.File.Delete(AppPath + "\\ExcelTmp.xls");
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.StackTrace + ex.Message);
            }
        }

        /// <summary>
        /// Maps Excel's main window handle to its process id with GetWindowThreadProcessId and
        /// kills that process.
        /// </summary>
        private void KillTargetExcleProcess(Excel.Application targetExcel)
        {
            int id = 0;
            IntPtr intptr = new IntPtr(targetExcel.Hwnd);
            GetWindowThreadProcessId(intptr, out id);
            System.Diagnostics.Process excelprocess = System.Diagnostics.Process.GetProcessById(id);
            if (excelprocess.Handle != IntPtr.Zero)
                excelprocess.Kill();

        }

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowThreadProcessId(IntPtr hwnd, out int ID);

        /// <summary>
        /// 创建现场勘界表
        /// </summary>
        /// <param name="savePath"></param>
        private void CreateKJB(string savePath)
        {
            UpdateState(10, "正在创建林权现场勘界表,请稍候...");
            string templetePath = AppPath + "\\CustomerFiles\\GXLQkjb.xls";
            FileInfo excelTemplete = new FileInfo(templetePath);
            if (!excelTemplete.Exists)
            {
                MessageBox.Show("表格模板丢失，生成失败，请重新安装软件!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            excelTemplete.Attributes = FileAttributes.Normal;
            excelSavePath = AppPath + "\\ExcelTmp.xls";
            if (File.Exists(excelSavePath))
            { File.Delete(excelSavePath); }
            excelTemplete.CopyTo(excelSavePath, true);
            m_CurrentState = CurrentState.ByTemplete;
            //创建表
            wExcel = new Excel.ApplicationClass();
            NewExcelProcessHandle = new IntPtr(wExcel.Hwnd);
            wExcel.Visible = false;
            wExcel.AlertBeforeOverwriting = false;

            wExcel.Workbooks.Open(excelSavePath, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            tmpSheet = (Excel.Worksheet)wExcel.Sheets[1];

            wbooks = wExcel.Workbooks;
            wbook = wbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
            wSheet = (Excel.Worksheet)wExcel.Workbooks[1].Sheets[1];

            excelSavePath = savePath + "_林权现场勘界表.xls";
            UpdateState(20, "林权现场勘界表创建完毕,正在导出现场勘界信息...");

            try
            {
                CreateGXLQKJB();
                UpdateState(90, "林权现场勘界信息导出完毕,正在保存...");
            }
            finally
            {
                Close(true);
            }
            UpdateState(100, "保存林权现场勘界信息表完成!");

        }

        /// <summary>
        /// 创建林权现场勘界表
        /// </summary>
        private void CreateGXLQKJB()
        {
            m_LinquanVL.StartReadProperties();
            // Row buffer for one record, written to the sheet in a single range assignment.
            string[] curArr = new string[20];
            int lastLine=9;
            for (int i = 0; i < m_LinquanVL.EntitesCounts; ++i)
            {
                // Six records per sheet: records 0 to 5 go to "林权1" rows 9 to 14, and record 6
                // starts "林权2" back at row 9.
                if (i % 6 == 0)
                {
                    CreateCardSheet("林权" + (i / 6 + 1));
                    lastLine = 9;
                }
                string[] valueArr = m_LinquanVL.GetNextProperties(true);
                if (valueArr == null) { break; }
                // Field 0 is kept here, unlike the registration table; curArr[k] maps to column
                // k+1, so raw fields 1 to 10 fill columns 1 to 10 and the converted last field
                // fills column 11.
                curArr[0] = valueArr[1];
                curArr[1] = valueArr[2];
                curArr[2] = valueArr[3];
                curArr[3] = valueArr[4];
                curArr[4] = valueArr[5];
                curArr[5] = valueArr[6];
                curArr[6] = valueArr[7];
                curArr[7] = valueArr[8];
                curArr[8] = valueArr[9];
                curArr[9] = valueArr[10];
                curArr[10] = (double.Parse(valueArr[valueArr.Length - 1]) / 666.66)+"";
                curArr[11] = valueArr[11];
                curArr[12] = valueArr[12];
                curArr[13] = valueArr[13];
                curArr[14] = valueArr[14];
                curArr[15] = valueArr[15];
                curArr[16] = valueArr[16];
                curArr[17] = valueArr[17];
                curArr[18] = valueArr[18];
                curArr[19] = valueArr[19];
                // One Value2 assignment writes the buffer across columns 1 to 19 of the current
                // row in a single COM call instead of one call per cell.
                wRange = (Excel.Range)wSheet.get_Range(wSheet.Cells[lastLine, 1], wSheet.Cells[lastLine, 19]);
                wRange.Value2 = curArr;
                // Column 20 joins raw fields 19 to 22 as four lines prefixed 东, 南, 西, 北; column 25
                // takes field 23.
                wSheet.Cells[lastLine,20] = "东:" + valueArr[19]+"\r\n南:"+ valueArr[20]+"\r\n西:"+ valueArr[21]+"\r\n北:"+ valueArr[22];
                wSheet.Cells[lastLine, 25] = valueArr[23];
                ++lastLine;
                // Progress uses i before it is incremented: with 12 records the last reports 20 +
                // (int)(11*70/12) = 84, and CreateKJB then reports 90.
                UpdateState((int)((i * 70.0) / m_LinquanVL.EntitesCounts) + 20, "已导出现场勘界信息:" + i);
            }
            m_LinquanVL.EndReadProperties();

        }
    }
}
