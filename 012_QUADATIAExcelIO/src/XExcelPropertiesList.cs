/*
 * Writes rows of strings into a hidden Excel instance through COM interop and saves the result as
 * a workbook file. A Create method starts Excel, stores the save path and opens a workbook with
 * one sheet. CreateXExcel also writes a 26-column header on that sheet, while the other two Create
 * methods leave the sheet to CreateNewSheet or CreateNewLORDALIOSheet, which insert a new sheet
 * with an 8-column header. The Add methods then write one row each at lastRow, which each header
 * step resets to 2. A closing method saves to the stored path and ends Excel, either by quitting
 * and releasing the COM objects or by killing the process found from its window handle.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Excel = Microsoft.Office.Interop.Excel;

namespace QUADATIA.ExcelIO
{
    public class XExcelPropertiesList
    {
        /// <summary>
        /// COM objects kept between calls; each Add and closing method works on whatever workbook
        /// and sheet the last Create or sheet method left here.
        /// </summary>
        private Excel.Application myExcel;
        private Excel.Workbooks wbooks;
        private Excel.Workbook wbook;
        private Excel.Worksheet wSheet;
        private Excel.Range wRange;
        /// <summary>
        /// Set from the Excel window handle by CreateSQLServerXExcel and CreateWHJLXExcel but read
        /// nowhere in this class; KillTargetExcleProcess takes the handle afresh.
        /// </summary>
        public IntPtr NewExcelProcessHandle = IntPtr.Zero;
        /// <summary>
        /// Passed for optional COM parameters so Excel applies its defaults.
        /// </summary>
        private object missing = System.Reflection.Missing.Value;
        private string excelSavePath = "";
        /// <summary>
        /// Row the next Add call writes to; row 1 holds the header, so header-writing methods set
        /// it to 2 and each Add advances it by one.
        /// </summary>
        private int lastRow = 1;
       /// <summary>
       /// Returns the window's thread id and writes the owning process id to ID, which
       /// KillTargetExcleProcess uses to find the Excel process.
       /// </summary>
       [System.Runtime.InteropServices.DllImportAttribute("User32.dll", EntryPoint = "GetWindowThreadProcessId", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int GetWindowThreadProcessId(IntPtr hwnd, out int ID);
        public void CreateXExcel(string saveExcel)
        {
            excelSavePath = saveExcel;

            myExcel = new Excel.ApplicationClass();
            myExcel.Visible = false;
            myExcel.AlertBeforeOverwriting = false;
            wbooks = myExcel.Workbooks;
            // xlWBATWorksheet makes a workbook with one worksheet, which becomes sheet 1.
            wbook = wbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
            wSheet = (Excel.Worksheet)wbook.Worksheets[1];

            // 26 names, matching the 26 cells of the range below and the 26 values AddEntity
            // writes per row.
            string headString = "JSJDM,NSRMCC,DJZCLX_DM,DJZCLX_MC,HY_DM,HY_MC,FRDBMC,TDZSH,TDZL,TDMJ,MSMJ,YSMJ,ZSPM_DM,ZSPM_MC,DWSE,NYNSE,NYMSE,SWJG_DM,SWJG_MC,SWBM_DM,SWBM_MC,ZGY_DM,SWRYMC,TDQDSJ,CLRY,NCRQZRY";
            wRange = wSheet.get_Range(wSheet.Cells[1, 1], wSheet.Cells[1, 26]);
            // Assigning a string array to a one-row range fills its cells left to right.
            wRange.Value2 = headString.Split(',');

            //设置下一页起始行
            lastRow = 2;
        }

        /// <summary>
        /// Quits the application and releases the COM objects this class holds, even when saving
        /// fails.
        /// </summary>
        public void Close()
        {
            try
            {
                // Alerts off so SaveAs overwrites an existing file without a prompt.
                myExcel.DisplayAlerts = false;
                //工作簿的保存将会把wSheet中的数据写入Excel文件的
                wSheet.SaveAs(excelSavePath, missing, missing, missing,
                                                missing, missing, missing,
                                                missing, missing, missing);
                wbook.Save();
            }
            finally
            {
                // Runs even when SaveAs throws, so a failed save still closes the workbook without
                // saving and quits Excel.
                wbook.Close(false, missing, missing);
                myExcel.Quit();
                if (wRange != null && Marshal.IsComObject(wRange)) Marshal.ReleaseComObject(wRange);
                if (Marshal.IsComObject(wSheet)) Marshal.ReleaseComObject(wSheet);
                if (Marshal.IsComObject(wbook)) Marshal.ReleaseComObject(wbook);
                if (Marshal.IsComObject(wbooks)) Marshal.ReleaseComObject(wbooks);
                if (Marshal.IsComObject(myExcel)) Marshal.ReleaseComObject(myExcel);
                wRange = null;
                wSheet = null;
                wbook = null;
                wbooks = null;
                myExcel = null;
                // Collecting and waiting for finalizers clears remaining runtime wrappers so the
                // Excel process can exit after Quit.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Reorders a 26-value record into the header's column order, formats some values, and
        /// writes it as the next row. properties needs at least 26 elements, else indexing throws,
        /// and elements 2, 3 and 4 must parse as doubles under the current culture.
        /// </summary>
        public void AddEntity(string[] properties)
        {
            List<string> list = new List<string>();
            list.AddRange(properties);
            properties = list.ToArray();
            list.Clear();
            

            list.Add(properties[0]);
            list.Add(properties[1]);
            // Leading zeros pad to a fixed width, e.g. "7" becomes "007" here and "1234" becomes
            // "001234" two lines below; longer strings stay as they are.
            list.Add(properties[12].PadLeft(3, '0'));
            list.Add(properties[13]);
            list.Add(properties[14].PadLeft(6, '0'));
            list.Add(properties[15]);
            list.Add(properties[16]);
            list.Add(properties[17]);
            list.Add(properties[11]);
            // Parsed, then formatted with two decimals, e.g. "12.5" becomes "12.50"; these three
            // values land in columns 10 to 12.
            list.Add(double.Parse(properties[2]).ToString("f2"));
            list.Add(double.Parse(properties[3]).ToString("f2"));
            list.Add(double.Parse(properties[4]).ToString("f2"));
            list.Add(properties[18]);
            list.Add(properties[5]);
            list.Add(properties[6]);
            list.Add(properties[7]);
            list.Add(properties[8]);
            list.Add(properties[9]);
            list.Add(properties[10]);
            list.Add(properties[19]);
            list.Add(properties[20]);
            list.Add(properties[21]);
            list.Add(properties[22]);
            list.Add(properties[23]);
            list.Add(properties[24]);
            list.Add(properties[25]);
            
            wRange = wSheet.get_Range(wSheet.Cells[lastRow, 1], wSheet.Cells[lastRow, 26]);
            wRange.Value2 = list.ToArray();
           
            // Text format and width 30 cover the whole row first; the two ranges below then
            // override columns 10–12 and 15–17 with a two-decimal number format.
            wRange.NumberFormatLocal = "@";
            wRange.ColumnWidth = 30;

            wRange = wSheet.get_Range(wSheet.Cells[lastRow, 10], wSheet.Cells[lastRow, 12]);
            wRange.NumberFormatLocal = "0.00_ ";
            
            wRange = wSheet.get_Range(wSheet.Cells[lastRow, 15], wSheet.Cells[lastRow, 17]);
            wRange.NumberFormatLocal = "0.00_ ";

            lastRow++;
        }

        /// <summary>
        /// Starts Excel and opens a one-sheet workbook, but writes no header and does not set
        /// wSheet, so a sheet method must run before rows are added.
        /// </summary>
        public void CreateSQLServerXExcel(string saveExcel)
        {
            excelSavePath = saveExcel;

            myExcel = new Excel.ApplicationClass();
            NewExcelProcessHandle = new IntPtr(myExcel.Hwnd);
            myExcel.Visible = false;
            myExcel.AlertBeforeOverwriting = false;
            wbooks = myExcel.Workbooks;
            wbook = wbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
        }

        /// <summary>
        /// Same steps as CreateSQLServerXExcel.
        /// </summary>
        public void CreateWHJLXExcel(string saveExcel)
        {
            excelSavePath = saveExcel;

            myExcel = new Excel.ApplicationClass();
            NewExcelProcessHandle = new IntPtr(myExcel.Hwnd);
            myExcel.Visible = false;
            myExcel.AlertBeforeOverwriting = false;
            wbooks = myExcel.Workbooks;
            wbook = wbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
        }

        public void CreateNewLORDALIOSheet(string sheetName)
        {
            // With no Before or After argument Excel inserts the sheet before the active sheet and
            // makes it active, so repeated calls keep the workbook's original blank sheet in the
            // last position.
            wSheet =  (Excel.Worksheet)wbook.Worksheets.Add(missing, missing, 1, missing);
            wSheet.Name = sheetName;

            string headString = "DevType,ID,NAME,CoordX,CoordY,Direction,State,WirePoleNO";
            wRange = wSheet.get_Range(wSheet.Cells[1, 1], wSheet.Cells[1, 8]);
            wRange.Value2 = headString.Split(',');

            //设置下一页起始行
            lastRow = 2;
        }

        public void AddWHLJEntity(string[] properties)
        {

            // The range spans as many columns as the array has elements, so properties needs at
            // least one; e.g. 8 values fill columns 1 to 8.
            wRange = wSheet.get_Range(wSheet.Cells[lastRow, 1], wSheet.Cells[lastRow, properties.Length]);
            wRange.Value2 = properties;

            wRange.NumberFormatLocal = "@";
            wRange.ColumnWidth = 20;
    
            lastRow++;
        }

        public void CloseWHLJExcel()
        {
            // The last sheet is the blank one the workbook started with; it is deleted only when
            // another sheet remains, because a workbook cannot be left without a sheet.
            wSheet = (Excel.Worksheet)wbook.Worksheets[wbook.Worksheets.Count];
            wSheet.Visible = Excel.XlSheetVisibility.xlSheetVisible;

            // Also suppresses the confirmation that Delete would show.
            myExcel.DisplayAlerts = false;
            if (myExcel.Sheets.Count > 1)
            {
                wSheet.Delete();
            }

           
            // Sheet 1 is the most recently inserted sheet; SaveAs writes the whole workbook to
            // excelSavePath, and Save stores it again at that path.
            wSheet = (Excel.Worksheet)wbook.Worksheets[1];
            //工作簿的保存将会把wSheet中的数据写入Excel文件的
            wSheet.SaveAs(excelSavePath, missing, missing, missing,
                                            missing, missing, missing,
                                            missing, missing, missing);
            wbook.Save();


            // Ends Excel by killing its process instead of calling Quit; wbooks, wbook, wSheet and
            // wRange keep their references and are not released.
            KillTargetExcleProcess(myExcel);
            myExcel = null;
            GC.Collect();
        }

        /// <summary>
        /// 报表
        /// </summary>
        /// <param name="sheetName"></param>
        public void CreateNewSheet(string sheetName)
        {
            wSheet = (Excel.Worksheet)wbook.Worksheets.Add(missing, missing, 1, missing);
            wSheet.Name = sheetName;

            string headString = "计算机代码,纳税人名称,实际占用面积,免税面积,应税面积,应纳税额,免税税额,上传日期";
            wRange = wSheet.get_Range(wSheet.Cells[1, 1], wSheet.Cells[1, 8]);
            wRange.Value2 = headString.Split(',');

            //设置下一页起始行
            lastRow = 2;
        }

        public void AddSQLServerEntity(string[] properties)
        {
            List<string> list = new List<string>();
            list.AddRange(properties);
            // Drops the element at index 1, e.g. 9 values become 8 for the 8-column header of
            // CreateNewSheet; fewer than 2 elements makes RemoveAt throw.
            list.RemoveAt(1);
            properties = list.ToArray();

            wRange = wSheet.get_Range(wSheet.Cells[lastRow, 1], wSheet.Cells[lastRow, properties.Length]);
            wRange.Value2 = properties;
           
            wRange.NumberFormatLocal = "@";
            wRange.ColumnWidth = 30;

           
            lastRow++;
        }

        
        public void CloseSQLServer()
        {
            // Same delete, save and kill steps as CloseWHLJExcel.
            wSheet = (Excel.Worksheet)wbook.Worksheets[wbook.Worksheets.Count];
            wSheet.Visible = Excel.XlSheetVisibility.xlSheetVisible;

            myExcel.DisplayAlerts = false;
            if (myExcel.Sheets.Count > 1)
            {
                wSheet.Delete();
            }


            wSheet = (Excel.Worksheet)wbook.Worksheets[1];
            //工作簿的保存将会把wSheet中的数据写入Excel文件的
            wSheet.SaveAs(excelSavePath, missing, missing, missing,
                                            missing, missing, missing,
                                            missing, missing, missing);
            wbook.Save();


            KillTargetExcleProcess(myExcel);
            myExcel = null;
            GC.Collect();
        }

        /// <summary>
        /// Maps Excel's main window handle to its owning process id and terminates that process at
        /// once, so anything unsaved in that instance is lost.
        /// </summary>
        private void KillTargetExcleProcess(Excel.Application targetExcel)
        {
            int theID = 0;
            IntPtr s = new IntPtr(targetExcel.Hwnd);
            System.Diagnostics.Process KillPross;

            GetWindowThreadProcessId(s, out theID);
            KillPross = System.Diagnostics.Process.GetProcessById(theID);

            KillPross.Kill();
        }
    }
}
