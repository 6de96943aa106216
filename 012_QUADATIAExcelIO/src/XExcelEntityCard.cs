/*
 * Writes entity cards into an Excel workbook through COM interop, one worksheet per entity.
 * CreateXExcel must run first: if the template workbook exists under AppPath, it is copied to a
 * temporary file and opened, and its first sheet is kept as the pattern; otherwise a blank
 * workbook is started for the cell-by-cell mode. AddEntity is then called once per entity and
 * routes to the writer for the chosen mode, which fills fixed cells from the properties array and
 * adds a picture and coordinate text. Close saves to the path given to CreateXExcel, kills the
 * Excel process found from its window handle and removes the temporary copy.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Excel;
using System.Reflection;

namespace QUADATIA.ExcelIO
{
    public class XExcelEntityCard
    {
        /// <summary>
        /// Passed for every optional COM parameter so Excel applies its own default for that
        /// argument.
        /// </summary>
        private object missing = System.Reflection.Missing.Value;
        private Excel.Application wExcel;
        private Excel.Workbooks wbooks;
        private Excel.Workbook wbook;
        /// <summary>
        /// The sheet being filled; in template mode it is also the sheet after which the next copy
        /// of the pattern is inserted.
        /// </summary>
        private Excel.Worksheet wSheet;
        /// <summary>
        /// First sheet of the opened template copy; each entity in template mode gets a copy of it,
        /// and Close deletes it when other sheets exist.
        /// </summary>
        private Excel.Worksheet tmpSheet;
        private Excel.Range wRange;
        /// <summary>
        /// Holds the final target path, except between the template copy and the open in
        /// CreateXExcel, where it briefly holds the temporary copy's path.
        /// </summary>
        private string excelSavePath = "";
        /// <summary>
        /// The cell-by-cell mode fills the blank workbook's existing first sheet for the first
        /// entity and adds new sheets only after that.
        /// </summary>
        private bool isFirstSheet = true;
        /// <summary>
        /// Name of the sheet most recently added by the macro-layout and cell-by-cell writers.
        /// </summary>
        private string lastSheet = "";
        /// <summary>
        /// 该程序的运行目录
        /// </summary>
        public string AppPath = "";

        /// <summary>
        /// Set from Application.Hwnd, so it carries Excel's main window handle rather than a
        /// process handle.
        /// </summary>
        public IntPtr NewExcelProcessHandle = IntPtr.Zero;

        /// <summary>
        /// Replaced by CreateXExcel; AddEntity and Close both branch on it, so it must not change
        /// between those calls.
        /// </summary>
        private CurrentState m_CurrentState = CurrentState.Normal;
        private enum CurrentState : byte
        {
            /// <summary>
            /// 逐级检查
            /// </summary>
            Normal= 1,
            /// <summary>
            /// 通过宏方式
            /// </summary>
            ByMacro = 2,
            /// <summary>
            /// 通过复制模板方式
            /// </summary>
            ByTemplete =3
        }

        /// <summary>
        /// Every code used for a sheet name so far, duplicates included, so NameSheetByCode can
        /// count earlier uses.
        /// </summary>
        List<string> m_ExistedSheetNames = new List<string>();

        /// <summary>
        /// Win32 call that returns the id of the process owning a window; KillTargetExcleProcess
        /// uses it to get from Excel's Hwnd to its process.
        /// </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowThreadProcessId(IntPtr hwnd, out int ID);

        /// <summary> 
        /// 指定Excel文件存储路径后，创建Excel
        /// </summary>
        public void CreateXExcel(string saveExcel)
        {
            string path;
            // The template's location is fixed relative to AppPath, so AppPath must be set before
            // this call.
            path = AppPath + "\\CustomerFiles\\CZDS.xls";
            FileInfo file = new FileInfo(path);
            if (file.Exists)
            {
                // Attributes such as read-only are cleared on the template before it is copied.
                file.Attributes = FileAttributes.Normal;
            }
            // Target path is stored now; the template branch overwrites it below and restores it
            // after opening the copy.
            excelSavePath = saveExcel;
            if (!file.Exists)
            {
                // Without the template the export falls back to writing and formatting every cell
                // one by one.
                System.Windows.Forms.MessageBox.Show("模板文件丢失,导出表格时间将比较缓慢!修改程序或联系软件开发商可解决此问题!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                //宏模式已停用
                this.m_CurrentState = CurrentState.Normal;
            }
            else
            {
                // A fresh copy is made on each run: any earlier temp file is deleted, then the
                // copy is written with overwrite allowed.
                excelSavePath = AppPath + "\\ExcelTmp.xls";
                if (System.IO.File.Exists(excelSavePath))
                {
                    System.IO.File.Delete(excelSavePath);
                }
                file.CopyTo(excelSavePath, true);
                this.m_CurrentState = CurrentState.ByTemplete;
            }

            // A new Excel instance is started for this export; its window handle is kept for the
            // later process kill.
            wExcel = new Excel.ApplicationClass();
            NewExcelProcessHandle = (IntPtr)wExcel.Hwnd;

            wExcel.Visible = false;
            wExcel.AlertBeforeOverwriting = false;
            // Alerts and overwrite prompts are turned off so SaveAs can replace an existing target
            // file without a dialog.
            wExcel.DisplayAlerts = false;

            if (this.m_CurrentState == CurrentState.ByTemplete)
            {
                wExcel.Workbooks.Open(excelSavePath, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
                // Sheet 1 of the template is kept as the pattern for every card.
                tmpSheet = (Excel.Worksheet)wExcel.Sheets.get_Item(1);
                excelSavePath = saveExcel;
                return;
            }
            else if (this.m_CurrentState == CurrentState.Normal)
            {
                // Workbook with a single worksheet, which AddEntitySlow uses for the first entity.
                wbooks = wExcel.Workbooks;
                wbook = wbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
                return;
            }
        }

        /// <summary> 
        /// 保存Excel
        /// </summary>
        public void Close()
        {
            // Any failure is shown in a message box and swallowed, and the steps after the failing
            // one, including the process kill and temp file removal, are then skipped.
            try
            {
                if (this.m_CurrentState == CurrentState.Normal)
                {
                    // SaveAs on the last filled sheet writes the whole workbook to the target
                    // path.
                    wSheet.SaveAs(excelSavePath, missing, missing, missing, missing,
              missing, missing, missing, missing, missing);

                }
                else if (this.m_CurrentState == CurrentState.ByMacro)
                {
                    wExcel.Workbooks[1].Save();
                }
                else if (this.m_CurrentState == CurrentState.ByTemplete)
                {
                    // Sheet 1 is still the pattern, because every copy was inserted after it.
                    wSheet = (Excel.Worksheet)wExcel.Sheets.get_Item(1);
                    wExcel.DisplayAlerts = false;
                    // SaveAs first moves the workbook to the target path, so the Save after
                    // deleting the pattern writes the final file there and not to the temporary
                    // copy.
                    wSheet.SaveAs(excelSavePath, missing, missing, missing, missing,
              missing, missing, missing, missing, missing);
                    wSheet.Visible = Excel.XlSheetVisibility.xlSheetVisible;
                    wExcel.DisplayAlerts = false;
                    // More than one sheet means at least one entity card was copied; with only the
                    // pattern present it stays in the file and a message reports that there was no
                    // coordinate data.
                    if (wExcel.Sheets.Count > 1)
                    {
                        wSheet.Delete();
                    }
                    else
                    {
                        MessageBox.Show("该项目不包含有任何坐标数据,导出失败!");
                    }
                    wExcel.Workbooks[1].Save();
                }

                // Hwnd is read inside KillTargetExcleProcess, so the kill has to come before the
                // COM object is released and cleared.
                wExcel.Workbooks.Close();
                //关闭Excel
                this.KillTargetExcleProcess(wExcel);

                // The runtime wrapper is released and a collection forced so no COM reference to
                // the killed instance is kept alive.
                if (Marshal.IsComObject(wExcel))
                    System.Runtime.InteropServices.Marshal.ReleaseComObject
                          (wExcel);
                wExcel = null;
                System.GC.Collect();

                if (this.m_CurrentState == CurrentState.ByMacro)
                {
                    object rtn = new object();
                    // The macro runs in a new Excel instance on the file that was just saved.
                    this.RunExcelMacro(excelSavePath, "CZDS_EntityCard", out rtn);
                }
                else if (this.m_CurrentState == CurrentState.ByTemplete)
                {
                    // The temporary copy is no longer open, because the workbook was saved under
                    // the target path and the process killed.
                    System.IO.File.Delete(AppPath + "\\ExcelTmp.xls");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.StackTrace + ex.Message);
            }
        }

        /// <summary>
        /// Names the current sheet after the parcel code. Repeated codes get the number of earlier
        /// uses as a suffix. Example: the third "A1" becomes "A1_2", after "A1" and "A1_1". A
        /// suffixed name can still clash with a real code that already contains it.
        /// </summary>
        private void NameSheetByCode(string code)
        {
            // The suffix is the number of earlier entries equal to the raw code, not to any
            // suffixed name.
            if (m_ExistedSheetNames.Contains(code))
            {
                int count = 0;
                foreach (string item in m_ExistedSheetNames) 
                {
                    if (item == code)
                    {
                        count++;
                    }
                }
                wSheet.Name = code + "_" + count;
            }
            else
            {
                wSheet.Name = code;
            }
            // The raw code is recorded, not the final sheet name, so later counts keep growing for
            // that code.
            m_ExistedSheetNames.Add(code);
        }

        /// <summary>
        /// 关闭指定进程
        /// </summary>
        /// <param name="targetExcel"></param>
        void KillTargetExcleProcess(Excel.Application targetExcel)
        {
            // Resolves the process that owns Excel's main window and kills it, ending the instance
            // started in CreateXExcel.
            int ID = 0;
            IntPtr hwnd = (IntPtr)targetExcel.Hwnd;

            GetWindowThreadProcessId(hwnd, out ID);
            // Process.GetProcessById throws when no process with that id is running.
            Process excelProcess = Process.GetProcessById(ID);

            if (excelProcess.Handle != IntPtr.Zero)
                excelProcess.Kill();
        }
        /// <summary>
        /// Routes one entity to the writer for the current mode. Indexes 0, 2 to 9, 12, 14, 16 to
        /// 18 and 24 of properties are read, so the array needs at least 25 entries. An empty
        /// picPath means no picture was captured, and theArea may be null.
        /// </summary>
        public void AddEntity(string[] properties,ZenroLor.XArea theArea, string picPath)
        {
            if (this.m_CurrentState == CurrentState.ByTemplete)
            {
                this.AddEntityByTemplete(properties,theArea, picPath);
                return;

            }
            else if (this.m_CurrentState == CurrentState.ByMacro)
            {
                this.AddEntityFash(properties, picPath);
                return;
            }
            else if (this.m_CurrentState == CurrentState.Normal)
            {
                this.AddEntitySlow(properties, theArea, picPath);
                return;
            }
        }
        /// <summary>
        /// Writes the full card layout, labels included, in a single range assignment.
        /// </summary>
        private void AddEntityFash(string[] properties, string picPath)
        {
            //插入Sheet
            wSheet = (Excel.Worksheet)wExcel.Sheets.Add(missing, missing, 1, missing);
            // Here the raw code becomes the sheet name with no duplicate handling, unlike the
            // other two writers.
            wSheet.Name = properties[0];//导出点属性表时使用MJDH
            lastSheet = wSheet.Name;

            //得到字段值数组，按行、列写入 

            string[,] datas = new string[13, 6];
            datas[0, 0] = "计算机代码";
            datas[0, 1] = properties[0];
            datas[0, 2] = "纳税人名称";
            datas[0, 3] = properties[2];
            datas[0, 4] = "登记注册类型";
            datas[0, 5] = properties[14];

            datas[3, 0] = "行业门类";
            datas[3, 1] = properties[16];
            datas[3, 2] = "法人代表";
            datas[3, 3] = properties[17];
            datas[3, 4] = "土地证号";
            datas[3, 5] = properties[18];

            datas[6, 0] = "土地坐标地";
            datas[6, 1] = properties[12];
            datas[6, 2] = "实地占用土地面积";
            datas[6, 3] = properties[3];
            datas[6, 4] = "免税土地面积";
            datas[6, 5] = properties[4];

            datas[9, 0] = "应税土地面积";
            datas[9, 1] = properties[5];
            datas[9, 2] = "所属地段等级";
            datas[9, 3] = properties[6];
            datas[9, 4] = "单位税额";
            datas[9, 5] = properties[7];

            datas[12, 0] = "年应纳税额";
            datas[12, 1] = properties[8];
            datas[12, 2] = "年应免税额";
            datas[12, 3] = properties[9];
            datas[12, 4] = "土地取得时间";
            datas[12, 5] = properties[24];

            // The 13×6 array and the range A6:F18 must have the same shape for Value2 to place
            // each element in its own cell.
            wRange = wSheet.get_Range(wSheet.Cells[6, 1], wSheet.Cells[18, 6]);
            wRange.Value2 = datas;

            #region 插入图片
            // A placeholder text marks the picture area when no picture was captured.
            if (picPath == "")
            {
                wSheet.Cells[21, 1] = "<坐标未采集>";
            }

            if (picPath != "")
            {
                Excel.Pictures pics = (Excel.Pictures)wSheet.Pictures(System.Reflection.Missing.Value);
                pics.Insert(picPath, System.Reflection.Missing.Value);
                pics.Select(System.Reflection.Missing.Value);
                // The inserted picture is nudged 8.25 points down and right from where Excel
                // placed it.
                pics.ShapeRange.IncrementTop(8.25f);
                pics.ShapeRange.IncrementLeft(8.25f); 
            }
            // Both signature blocks are filled starting at row 43, in columns A and D.
            wSheet.Cells[43, 1] = "\r\n 地税局测量人签字:\r\n\r\n\r\n\r\n                   年     月     日";
            wSheet.Cells[43, 4] = "\r\n 纳税人(被测量人)签字:\r\n\r\n\r\n\r\n                   年     月     日"; 
            #endregion  
        }

        /// <summary>
        /// 使用制式模板生成
        /// </summary>
        /// <param name="properties"></param>
        /// <param name="theArea"></param>
        /// <param name="picPath"></param>
        public void AddEntityByTemplete(string[] properties,ZenroLor.XArea theArea, string picPath)
        {
            // The first card is copied right after the pattern; later cards go after the previous
            // card, so sheets stay in call order behind the pattern.
            if (wExcel.Sheets.Count == 1)
            {
                tmpSheet.Copy(missing, tmpSheet);
                // Copy with only the After argument inserts the new sheet immediately after its
                // anchor, so Next is the new copy.
                wSheet = (Excel.Worksheet)tmpSheet.Next;
            }
            else
            {
                tmpSheet.Copy(missing, wSheet);
                wSheet = (Excel.Worksheet)wSheet.Next;
            }
            
            // Naming must come after wSheet points at the new copy.
            NameSheetByCode(properties[0]);

            //得到字段值数组，按行、列写入 
            wSheet.Cells[6, 2] = properties[0];
            // Only value cells are written, in columns B, D and F of rows 6, 9, 12, 15 and 18; the
            // labels come from the template.
            wSheet.Cells[6, 4]  = properties[2];
            wSheet.Cells[6, 6]  = properties[14];

            wSheet.Cells[9, 2]  = properties[16];
            wSheet.Cells[9, 4]  = properties[17];
            wSheet.Cells[9, 6]  = properties[18];

            wSheet.Cells[12, 2]  = properties[12];
            wSheet.Cells[12, 4]  = properties[3];
            wSheet.Cells[12, 6]  = properties[4];

            wSheet.Cells[15, 2]  = properties[5];
            wSheet.Cells[15, 4]  = properties[6];
            wSheet.Cells[15, 6]  = properties[7];

            wSheet.Cells[18, 2]  = properties[8];
            wSheet.Cells[18, 4]  = properties[9];
            wSheet.Cells[18, 6]  = properties[24];

            #region 插入图片
            if (picPath == "")
            {
                wSheet.Cells[21, 1] = "<坐标未采集>";
            }

            if (picPath != "")
            {
                // The picture block A21:C35 is selected first so the inserted picture lands there.
                wSheet.get_Range(wSheet.Cells[21, 1], wSheet.Cells[35, 3]).Select();
                Excel.Pictures pics = (Excel.Pictures)wSheet.Pictures(missing);
                pics.Insert(picPath, Missing.Value).Select(missing);
                pics.ShapeRange.IncrementTop(1f);
                pics.ShapeRange.IncrementLeft(1f);

                // Coordinate text goes in D21 only when a picture exists; without one the card
                // gets just the placeholder text.
                wSheet.Cells[21, 4] = this.GetCoordString(theArea);
                
                // D21:F25 is formatted as small, left- and top-aligned, wrapped, bordered text so
                // long coordinate lists stay readable.
                Excel.Range tmpRang = wSheet.get_Range(wSheet.Cells[21, 4], wSheet.Cells[25, 6]);
                tmpRang.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;
                tmpRang.VerticalAlignment = Excel.XlVAlign.xlVAlignTop;
                tmpRang.Font.Size = 7;
                tmpRang.Borders.LineStyle = 1;
                tmpRang.WrapText = true;
            }
            #endregion
        }
        /// <summary>
        /// 一条条插入表(低效率)
        /// </summary>
        /// <param name="properties"></param>
        /// <param name="theArea"></param>
        /// <param name="picPath"></param>
        private void AddEntitySlow(string[] properties, ZenroLor.XArea theArea, string picPath) 
        {
            //插入Sheet
            if (isFirstSheet)
            {
                // The blank workbook's first sheet is reused for the first entity, so the output
                // does not keep an empty sheet.
                wSheet = (Excel.Worksheet)this.wbook.Worksheets[1];
                isFirstSheet = false;
            }
            else
            {
                // Later sheets are added with Count 1 and no anchor, placing each new sheet before
                // the active one.
                wSheet = (Excel.Worksheet)wbook.Worksheets.Add(missing, missing,
                    1, missing);
            }

            NameSheetByCode(properties[0]);//导出点属性表时使用MJDH
            // lastSheet takes the possibly suffixed name actually given to the sheet.
            lastSheet = wSheet.Name;

            //得到字段值数组，按行、列写入 
            wSheet.Cells[6, 1] = "计算机代码";SetSelectedRange(ref wSheet,6,1,true);
            // Each label (true) and value (false) cell is merged with the two cells below it,
            // which is why fields sit three rows apart.
            wSheet.Cells[6, 2] = properties[0]; SetSelectedRange(ref wSheet, 6, 2, false);
            wSheet.Cells[6, 3] = "纳税人名称"; SetSelectedRange(ref wSheet, 6, 3, true);
            wSheet.Cells[6, 4] = properties[2]; SetSelectedRange(ref wSheet, 6, 4, false);
            wSheet.Cells[6, 5] = "登记注册类型"; SetSelectedRange(ref wSheet, 6, 5, true);
            wSheet.Cells[6, 6] = properties[14]; SetSelectedRange(ref wSheet, 6, 6, false);

            wSheet.Cells[9, 1] = "行业门类"; SetSelectedRange(ref wSheet, 9, 1, true);
            wSheet.Cells[9, 2] = properties[16]; SetSelectedRange(ref wSheet, 9, 2, false);
            wSheet.Cells[9, 3] = "法人代表"; SetSelectedRange(ref wSheet, 9, 3, true);
            wSheet.Cells[9, 4] = properties[17]; SetSelectedRange(ref wSheet, 9, 4, false);
            wSheet.Cells[9, 5] = "土地证号"; SetSelectedRange(ref wSheet, 9, 5, true);
            wSheet.Cells[9, 6] = properties[18]; SetSelectedRange(ref wSheet, 9, 6, false);

            wSheet.Cells[12, 1] = "土地坐标地"; SetSelectedRange(ref wSheet, 12, 1, true);
            wSheet.Cells[12, 2] = properties[12]; SetSelectedRange(ref wSheet, 12, 2, false);
            wSheet.Cells[12, 3] = "实地占用土地面积"; SetSelectedRange(ref wSheet, 12, 3, true);
            wSheet.Cells[12, 4] = properties[3]; SetSelectedRange(ref wSheet, 12, 4, false);
            wSheet.Cells[12, 5] = "免税土地面积"; SetSelectedRange(ref wSheet, 12, 5, true);
            wSheet.Cells[12, 6] = properties[4]; SetSelectedRange(ref wSheet, 12, 6, false);

            wSheet.Cells[15, 1] = "应税土地面积"; SetSelectedRange(ref wSheet, 15, 1, true);
            wSheet.Cells[15, 2] = properties[5]; SetSelectedRange(ref wSheet, 15, 2, false);
            wSheet.Cells[15, 3] = "所属地段等级"; SetSelectedRange(ref wSheet, 15, 3, true);
            wSheet.Cells[15, 4] = properties[6]; SetSelectedRange(ref wSheet, 15, 4, false);
            wSheet.Cells[15, 5] = "单位税额"; SetSelectedRange(ref wSheet, 15, 5, true);
            wSheet.Cells[15, 6] = properties[7]; SetSelectedRange(ref wSheet, 15, 6, false);

            wSheet.Cells[18, 1] = "年应纳税额"; SetSelectedRange(ref wSheet, 18, 1, true);
            wSheet.Cells[18, 2] = properties[8]; SetSelectedRange(ref wSheet, 18, 2, false);
            wSheet.Cells[18, 3] = "年应免税额"; SetSelectedRange(ref wSheet, 18, 3, true);
            wSheet.Cells[18, 4] = properties[9]; SetSelectedRange(ref wSheet, 18, 4, false);
            wSheet.Cells[18, 5] = "土地取得时间"; SetSelectedRange(ref wSheet, 18, 5, true);
            wSheet.Cells[18, 6] = properties[24]; SetSelectedRange(ref wSheet, 18, 6, false);

            // The picture, coordinate, remark and signature blocks are laid out before the picture
            // is inserted into the first of them.
            SetImageRange(ref wSheet);

            #region 插入图片
            if (picPath != "")
            {
                // A21:C25 is the picture block merged by SetImageRange; selecting it places the
                // inserted picture there.
                wSheet.get_Range(wSheet.Cells[21, 1], wSheet.Cells[25, 3]).Select();
                Excel.Pictures pics = (Excel.Pictures)wSheet.Pictures(System.Reflection.Missing.Value);
                pics.Insert(picPath, System.Reflection.Missing.Value);
                pics.Select(System.Reflection.Missing.Value);
                pics.ShapeRange.IncrementTop(1f);
                pics.ShapeRange.IncrementLeft(1f);

                // D21 is the top-left cell of the D21:F35 merged block, so the coordinate text
                // fills that whole area.
                wSheet.Cells[21, 4] = this.GetCoordString(theArea);
            }
            else 
            {
                wSheet.Cells[21, 1] = "<坐标未采集>";
            }
            #endregion
        }

        /// <summary>
        /// 形成 XX(X,y),XX(x,y)格式字符串
        /// 每行3个
        /// </summary>
        /// <param name="theArea"></param>
        /// <returns></returns>
        string GetCoordString(ZenroLor.XArea theArea) 
        {
            // A null area gives an empty string, which leaves the coordinate cell blank.
            if (theArea == null)
            {
                return "";
            }
            string rtnStr = "";
            // Point counter shared by every ring of every island, so line breaks fall after every
            // third point overall, not every third point per ring.
            int i = 0;
            foreach (ZenroLor.XIsland item in theArea.Islands)
            {
                
                foreach (ZenroLor.XCoord xCoord in item.OutRing)
                {
                    // Each point is written as "(x,y)," with five decimals. Example: an outer ring
                    // with 4 points and one inner ring with 2 points gives three points, a line
                    // break, three more points and a line break, with the trailing comma kept.
                    rtnStr += "(" + xCoord.X.ToString("f5") + "," + xCoord.Y.ToString("f5") + "),";
                    i++;
                    if (i == 3)
                    {
                        rtnStr += "\r\n";
                        i = 0;
                    }
                }
                //<ring>
                foreach (ZenroLor.XPart xInRings in item.InRings)
                { 
                    //<points>
                    foreach (ZenroLor.XCoord xCoord in xInRings.Points)
                    {
                        rtnStr += "(" + xCoord.X.ToString("f5") + "," + xCoord.Y.ToString("f5") + "),";
                        i++;
                        if (i == 3)
                        {
                            rtnStr += "\r\n";
                            i = 0;
                        }
                    }
                }
            }
            return rtnStr;
        }
        /// <summary>
        /// Merges the cell with the two below it, for example row 6 becomes rows 6 to 8, then
        /// formats it as a label or a value. ColumnWidth applies to the whole column, so the last
        /// call for a column sets its width.
        /// </summary>
        void SetSelectedRange(ref Excel.Worksheet wSheet, int row, int col, bool isKeyWorld) 
        {
            Excel.Range tmpWRange =  wSheet.get_Range(wSheet.Cells[row, col], wSheet.Cells[row + 2, col]); 
            
            tmpWRange.Merge(0);
            tmpWRange.Font.Size = 9;
            tmpWRange.HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
            tmpWRange.VerticalAlignment = Excel.XlVAlign.xlVAlignCenter;
            tmpWRange.Borders.LineStyle = 1;
            tmpWRange.WrapText = true;
            // Label cells get width 10, fill colour index 34 and bold text; value cells only get
            // width 15.
            if (isKeyWorld)
            {
                tmpWRange.ColumnWidth = 10;
                tmpWRange.Interior.ColorIndex = 34;
                tmpWRange.Interior.Pattern = Excel.Constants.xlSolid;
                tmpWRange.Font.Bold = true;
            }
            else 
            {
                tmpWRange.ColumnWidth = 15;
            }
        }
        /// <summary>
        /// Lays out the lower card in fixed merged blocks: A21:C25 for the picture, D21:F35 for
        /// coordinates, A36:F42 for remarks, and A43:C49 and D43:F49 for the two signature blocks.
        /// </summary>
        void SetImageRange(ref Excel.Worksheet wSheet) 
        {
            //图片（插入）                地税制式说明
            Excel.Range tmpWRange = wSheet.get_Range(wSheet.Cells[21, 1], wSheet.Cells[25, 3]);
            tmpWRange.Merge(0);
            tmpWRange.HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
            tmpWRange.Borders.LineStyle = 1;
              

            tmpWRange = wSheet.get_Range(wSheet.Cells[21,4], wSheet.Cells[35, 6]);
            tmpWRange.Merge(0);
            tmpWRange.HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
            tmpWRange.Borders.LineStyle = 1;
            

            tmpWRange =  wSheet.get_Range(wSheet.Cells[36, 1], wSheet.Cells[42,6]);
            tmpWRange.Merge(0);
            tmpWRange.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;
            tmpWRange.VerticalAlignment = Excel.XlVAlign.xlVAlignTop;
            // Text is written into the top-left cell, which holds the value of the merged block.
            wSheet.Cells[36, 1] = "\r\n 备注:";
            tmpWRange.Borders.LineStyle = 1;

            tmpWRange = wSheet.get_Range(wSheet.Cells[43, 1], wSheet.Cells[49, 3]);
            tmpWRange.Merge(0);
            tmpWRange.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;
            tmpWRange.VerticalAlignment = Excel.XlVAlign.xlVAlignTop;
            wSheet.Cells[43, 1] = "\r\n 地税局测量人签字:\r\n\r\n\r\n\r\n                   年     月     日";
            tmpWRange.Borders.LineStyle = 1;

            tmpWRange = wSheet.get_Range(wSheet.Cells[43, 4], wSheet.Cells[49, 6]);
            tmpWRange.Merge(0);
            tmpWRange.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;
            tmpWRange.VerticalAlignment = Excel.XlVAlign.xlVAlignTop;
            wSheet.Cells[43, 4] = "\r\n 纳税人(被测量人)签字:\r\n\r\n\r\n\r\n                   年     月     日";
            tmpWRange.Borders.LineStyle = 1;
        }


        /// <summary>
        /// 执行EXCEL中的宏)
        /// 打开的文件中如存在宏，需设置"工具-宏-安全性-中（开启启动宏）"
        /// 引用 Microsoft.Excel.dll
        /// </summary>
        /// <param name="excelFilePath">EXCEL文件名</param>
        /// <param name="macroName">宏名</param>
        /// <param name="rtnValue">返回值</param>
        public void RunExcelMacro(string excelFilePath, string macroName, out object rtnValue)
        {
            // Opens the file in a separate Excel instance, runs the named macro with no further
            // arguments, saves and closes the book, and releases book, books and app in that order
            // before quitting.
            object missing = Type.Missing;
            // Application.Run takes the macro name as its first argument, so the array holds only
            // the name.
            object[] oMacroArgs = new Object[1] { macroName };

            //定义变量
            ApplicationClass app = new ApplicationClass();
            Workbooks books = app.Workbooks;
            Excel._Workbook book = null;

            //打开本机的文件
            book = books.Open(
                excelFilePath,
                missing,
                missing,
                missing,
                missing,
                missing,
                missing,
                missing,
                missing,
                missing,
                missing,
                missing,
                missing,
                missing,
                missing
                );

            //运行宏，并取得结果
            rtnValue = RunMacro(app, oMacroArgs);

            //保存
            book.Save();

            //关闭
            book.Close(false, missing, missing);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(book);
            book = null;
            System.Runtime.InteropServices.Marshal.ReleaseComObject
                         (books);
            books = null;


            // Quit is called on this instance, unlike Close, which kills its instance's process.
            app.Quit();
            System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
            app = null;
            GC.Collect(); // 强行销毁
        }




        /// <summary>
        /// 运行宏
        /// </summary>
        /// <param name="oApp">excel</param>
        /// <param name="oRunArgs">参数（第一个参数为宏名，后面是参数）</param>
        /// <returns>宏返回的值</returns>
        private object RunMacro(object oApp, object[] oRunArgs)
        {
            try
            {
                //通过反射调用宏
                object objRtn;
                // Application.Run is called late-bound through reflection; the array's first
                // element is the macro name and any further elements are passed to the macro.
                objRtn = oApp.GetType().InvokeMember(
                    "Run",
                    System.Reflection.BindingFlags.Default |
                    System.Reflection.BindingFlags.InvokeMethod,
                    null,
                    oApp,
                    oRunArgs);
                return objRtn;
            }
            catch (Exception ex)
            {
                // Reflection wraps the error raised inside Excel; the inner exception is rethrown
                // when it has a message, so callers see Excel's error instead of the wrapper.
                if (ex.InnerException != null && ex.InnerException.Message.ToString().Length > 0)
                {
                    throw ex.InnerException;
                }
                else
                {
                    throw ex;
                }
            }
        }

    }
}
