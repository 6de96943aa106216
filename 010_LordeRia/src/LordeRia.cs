/*
 * Exports forest-rights attribute data from up to three vector layers (point, line and area) into
 * Excel workbooks and Word documents built from template files under AppPath\CustomerFiles.
 * CreateXExcel is the entry point: it stores the layers, trims the extension from the save path
 * and runs every generator in a fixed order, clearing the shared name list between them. Excel
 * generators copy a template workbook to a temporary file, clone its first sheet into one card
 * sheet per record, fill cells at fixed positions and save. Word generators copy a template
 * document and type values by moving the Word selection across fixed template positions.
 * Joint-household rows come from an NMGLHINFO table in each layer's SQLite file, and progress is
 * reported through the UpdateStated event.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SQLite;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;


using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;

using ZenroLor;

namespace LordeRia
{
    /// <summary>
    /// 林权数据输出类
    /// </summary>
    public class LordeRia
    {
        /// <summary>
        /// Progress callback signature. state is a percentage and text describes the current step.
        /// The generators report 10 when they start and 20 after setup. While writing records they
        /// report values between 20 and 90, and they report 90 and 100 around saving.
        /// </summary>
        public delegate void UpdateStatedHandle(int state, string text);  /// 进度条更新委托

        /// <summary>
        /// Raised only through UpdateState, so every progress report of every generator passes
        /// through this single event.
        /// </summary>
        public event UpdateStatedHandle UpdateStated;   /// 更新进度状态事件

        /// <summary>
        /// 更新进度条状态
        /// </summary>
        /// <param name="state">当前状态 1 - 100</param>
        /// <param name="text">当前说明文本</param>
        private void UpdateState(int state, string text)
        {
            // The null check lets the exporter run with no subscriber attached; in that case
            // reports are simply dropped.
            if (this.UpdateStated != null)
            {
                this.UpdateStated(state, text);
            }
        }
 /// 数据库
        private SQLiteConnection sql_Connection;
        /// <summary>
        /// Shared command object. CheckExistTable and GetWeituoname assign a new one, while
        /// GetLHInfos reuses whatever command and connection these fields already hold.
        /// CheckExistTable must therefore have run before GetLHInfos is called.
        /// </summary>
        private SQLiteCommand sql_Command;
        /// <summary>
        /// Reassigned by every query in this class and closed before its connection is closed.
        /// </summary>
        private SQLiteDataReader sql_Reader;

        /// <summary>
        /// Excel表格生成变量
        /// </summary>
        private CurrentState m_CurrentState = CurrentState.Normal;  //当前状态
        /// <summary>
        /// Missing.Value is passed for every optional COM argument of the Excel and Word calls, so
        /// those applications fall back to their own defaults.
        /// </summary>
        private object missing = System.Reflection.Missing.Value;
        /// <summary>
        /// Holds different paths in turn. While an Excel generator sets up, it is the temporary
        /// template copy under AppPath; after that, it is the final output file path. Word
        /// generators use only its directory, and GetCoordImg writes its temporary picture as this
        /// path plus ".jpg".
        /// </summary>
        private string excel_wordSavePath = "";
        /// <summary>
        /// Word instance created by each Word generator, and by CreateLHFZWTS for the commission
        /// letters. CloseWord quits it and sets the field back to null.
        /// </summary>
        private Word.Application wWord;
        /// <summary>
        /// Document currently being filled. CreateWordDocument replaces it each time it opens a
        /// copied template, and the writers type into its active window's selection.
        /// </summary>
        private Word.Document wDocument;
        /// <summary>
        /// Hidden Excel instance of the current Excel generator. Close, or KillTargetExcleProcess
        /// on failure, ends its process.
        /// </summary>
        private Excel.Application wExcel;
        private Excel.Workbooks wbooks;
        /// <summary>
        /// Blank one-sheet workbook added after the template copy is opened. Its sheet count
        /// supplies the fallback name for records whose name field is empty.
        /// </summary>
        private Excel.Workbook wbook;
        /// <summary>
        /// Card sheet currently being filled. CreateCardSheet moves it to each new copy of the
        /// template sheet, and the writers set its cells by fixed row and column numbers.
        /// </summary>
        private Excel.Worksheet wSheet = null;
        private Excel.Worksheet tmpSheet = null; //填写Excel和CD所用的模板
        /// <summary>
        /// Point, line and area layers set by CreateXExcel. Any of them may be null or empty, and
        /// every generator checks both before reading. Field 1 after the ID is read as a radius for
        /// points and as a width for lines. Area records get an empty placeholder at that index, so
        /// later fields keep the same positions.
        /// </summary>
        private ZenroLor.VectorLayer m_NMGLQPointVL;
        private ZenroLor.VectorLayer m_NMGLQLineVL;
        private ZenroLor.VectorLayer m_NMGLQAreaVL; 
        /// <summary>
        /// Installation directory. Templates are read from its CustomerFiles folder, and the
        /// temporary ExcelTmp.xls is written directly into it.
        /// </summary>
        public string AppPath = "";
        /// <summary>
        /// When not empty, this names the Word outputs. Otherwise their file names start with the
        /// town and village of the first exported record.
        /// </summary>
        public string prjName = "";
        /// <summary>
        /// Names already used in the current output, counted to give repeats a numeric suffix.
        /// Sheet names, holder names and document paths all go into this one list. CreateXExcel
        /// clears it between outputs, so numbering restarts for each file.
        /// </summary>
        private List<string> m_ExistedSheetNames = new List<string>();  //已创建的SheetName

        /// <summary>
        /// Records how the current workbook was built. Only ByTemplete makes Close delete the
        /// temporary ExcelTmp.xls, and every Excel generator in this class sets that value.
        /// </summary>
        private enum CurrentState : byte
        {
            Normal = 1,
            ByMacro = 2,
            ByTemplete = 3
        }

        #region 任务管理器
        //同时将新创建的excel进程杀除防止驻留内存
        [System.Runtime.InteropServices.DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int GetWindowThreadProcessId(IntPtr hwnd, out int ID);
        /// <summary>
        /// Window handle of the most recently started Excel instance, read from Application.Hwnd
        /// right after the instance is created.
        /// </summary>
        public IntPtr NewExcelProcessHandle = IntPtr.Zero;
        #endregion

        /// <summary>
        /// 构件创建合户申请发证分配信息表
        /// </summary>
        /// <param name="savePath"></param>
        /// <param name="nmgLQPintVL"></param>
        /// <param name="nmgLQLineVL"></param>
        /// <param name="nmgLQAreaVL"></param>
        public void CreateXExcel(string savePath, ZenroLor.VectorLayer nmgLQPintVL, ZenroLor.VectorLayer nmgLQLineVL, ZenroLor.VectorLayer nmgLQAreaVL)
        {
            // The layers are kept in fields because every generator below reads them from there
            // instead of receiving them as arguments.
            this.m_NMGLQPointVL = nmgLQPintVL;
            this.m_NMGLQLineVL = nmgLQLineVL;
            this.m_NMGLQAreaVL = nmgLQAreaVL;

            // Drops the last four characters, which removes a dot and a three-letter extension: a
            // save path ending in "proj.xls" becomes one ending in "proj". Each generator then
            // appends its own "_<form name>" suffix. A path shorter than four characters throws
            // here.
            savePath = savePath.Remove(savePath.Length - 4);

            // Starts the Word instance that the next step needs for the joint-household commission
            // letters. It must run before CreateLHSQLQDJFZFHDJB, which writes those letters and
            // then closes Word.
            this.CreateLHFZWTS(savePath); //联户发证委托书
            // Clearing between steps restarts sheet and document numbering, so a name used in one
            // output does not earn a suffix in the next.
            this.m_ExistedSheetNames.Clear();
            // Besides filling its workbook, this step sets excel_wordSavePath to a file beside the
            // save path. The Word generators that follow take their output folder from that value.
            this.CreateLHSQLQDJFZFHDJB(savePath);//联户分配信息表
            this.m_ExistedSheetNames.Clear();
            // From here each Word generator starts and closes its own Word instance, collecting
            // all records of all layers into one document.
            this.CreateLDSYQXZGSB_DYB(savePath);//林地使用权现状公示表
            this.m_ExistedSheetNames.Clear();
            this.CreateLDSYQDJSJJDB_FZQGS(savePath);//林地使用权登记输机校对表发证前公示
            this.m_ExistedSheetNames.Clear();
            this.CreateLDSYQDJGSB_FZQGS(savePath);//林地所有权登记公示表发证前公示
            this.m_ExistedSheetNames.Clear();
            this.CreateLDSUOYQDJSJJDB(savePath);//林地所有权登记输机校对表
            this.m_ExistedSheetNames.Clear();
            this.CreateLDSYQDJSJJDB(savePath);//林地使用权登记输机校对表
            this.m_ExistedSheetNames.Clear();
            this.CreateLDSYQXZDJB(savePath);//林地使用权现状登记表
            this.m_ExistedSheetNames.Clear();
            // The Excel generators from here on each overwrite excel_wordSavePath with their own
            // output path before writing, and their pictures are written next to that path.
            this.CreateLQDJSQBExcel(savePath);  /// 林权登记申请表
            this.m_ExistedSheetNames.Clear();
            this.CreateLQDJSQBExcel2(savePath);  /// 林权登记申请表2
            this.m_ExistedSheetNames.Clear();
            this.CreateLQDJXCKYB(savePath);  /// 林权登记现场勘查表
        }


        /// <summary>
        /// 联户分配信息表
        /// </summary>
        /// <param name="savePath"></param>
        private void CreateLHSQLQDJFZFHDJB(string savePath)
        {
            // An exception during setup or writing kills the hidden Excel process and is then
            // passed on. A missing template instead shows a message and returns without throwing.
            try
            {
                // The first progress report of this output; 20 follows after setup, then
                // per-record reports from the writer, then 90 and 100 around saving.
                this.UpdateState(10, "正在创建联户申请林权登记发证分户登记表,请稍候...");

                // Template path is fixed relative to AppPath; installing the program elsewhere
                // only changes AppPath.
                string tmpExcelPath = AppPath + @"\CustomerFiles\NMGlhsqlqdjfhb.xls";
                FileInfo fInfo = new FileInfo(tmpExcelPath);
                // Resets the template's attributes, such as read-only, before it is copied; the
                // copy inherits what the template has at that moment.
                if (fInfo.Exists) fInfo.Attributes = FileAttributes.Normal;

                // Missing template: the user is told and nothing is written for this output, and
                // Word started by CreateLHFZWTS is not closed on this path.
                if (!fInfo.Exists) //模板不存在,直接返回
                {
                    MessageBox.Show("表格模板丢失，生成失败，请重新安装软件!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                else
                {
                    // The template is copied to a fixed temporary file and the copy is opened, so
                    // filling never touches the installed template. Any copy left by an earlier
                    // run is deleted first.
                    this.excel_wordSavePath = AppPath + @"\ExcelTmp.xls";
                    if (File.Exists(this.excel_wordSavePath))
                    {
                        File.Delete(this.excel_wordSavePath);
                    }
                    fInfo.CopyTo(this.excel_wordSavePath, true);
                    // Marks the workbook as template-based so that Close removes ExcelTmp.xls
                    // afterwards.
                    this.m_CurrentState = CurrentState.ByTemplete;

                    // Starts a new Excel application for this output only; it stays hidden, and
                    // the overwrite prompt is turned off so writes into cells proceed without
                    // questions.
                    this.wExcel = new Excel.ApplicationClass();
                    // Kept for reference; the process itself is found again from the Hwnd when it
                    // has to be killed.
                    this.NewExcelProcessHandle = new System.IntPtr(this.wExcel.Application.Hwnd);//获取进程
                    this.wExcel.Visible = false;
                    this.wExcel.AlertBeforeOverwriting = false;

                    // Opens the temporary copy with every optional argument left at Excel's
                    // default.
                    this.wExcel.Workbooks.Open(this.excel_wordSavePath, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
                    // Sheet 1 of the opened copy becomes the model that CreateCardSheet clones for
                    // each record.
                    this.tmpSheet = (Excel.Worksheet)this.wExcel.Sheets.get_Item(1); //获取模板sheet
                    this.wbooks = this.wExcel.Workbooks;
                    // Adds a blank workbook built from a single worksheet. wSheet is then pointed
                    // at the first sheet of workbook 1, the opened template copy, so the first
                    // card copy is placed relative to it.
                    this.wbook = this.wbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
                    this.wSheet = (Excel.Worksheet)this.wExcel.Workbooks[1].Sheets[1];

                    this.UpdateState(20, "联户申请林权登记发证分户登记表创建完毕,正在导出林权信息...");

                    //导出信息
                    this.excel_wordSavePath = savePath + @"_联户申请林权登记发证分户登记表.xls";
                    // The output path is set before writing because Close uses excel_wordSavePath
                    // for SaveAs. The commission letters written during this call also take their
                    // folder from it.
                    this.CreateLHSQLQDJFZFHDJB();

                    this.UpdateState(90, "导出联户申请林权登记发证分户登记表完毕,正在保存...");
                    ////准备保存             
                    this.Close(true);
                    // By this point Close(true) has saved to excel_wordSavePath, closed the
                    // workbooks, ended the Excel process and deleted ExcelTmp.xls.
                    this.UpdateState(100, "保存联户申请林权登记发证分户登记表完成!");
                }
            }
            catch (Exception s)
            {
                // Ends the hidden Excel process so a failed export does not leave it running; the
                // exception then goes to the caller, and CloseWord below is not reached.
                KillTargetExcleProcess(wExcel);
                throw s;
            }
            // Closes the Word instance started by CreateLHFZWTS together with the last commission
            // letter. This runs only on the normal path, because both the missing-template return
            // and the rethrow leave the method earlier.
            this.CloseWord();
        }

        /// <summary>
        /// 联户分配信息表
        /// </summary>
        private void CreateLHSQLQDJFZFHDJB()
        {
            //首先检查数据库中是否有联户表,没有则返回
            List<string> liWTR = new List<string>();
            // A layer is checked for the joint-household table only if it exists and has entities.
            // A layer whose database lacks NMGLHINFO is skipped entirely, so GetLHInfos never
            // queries a database without that table.
            bool bPointExistLHTables = false;
            bool bLineExistLHTables = false;
            bool bAreaExistLHTables = false;
            if (this.m_NMGLQPointVL != null && this.m_NMGLQPointVL.EntitesCounts > 0)
            {
                // Besides answering the question, CheckExistTable leaves sql_Connection and
                // sql_Command assigned; GetLHInfos reuses them for every per-record query.
                bPointExistLHTables = this.CheckExistTable(this.m_NMGLQPointVL);
            }
            if (this.m_NMGLQLineVL != null && this.m_NMGLQLineVL.EntitesCounts > 0)
            {
                bLineExistLHTables = this.CheckExistTable(this.m_NMGLQLineVL);
            }
            if (this.m_NMGLQAreaVL != null && this.m_NMGLQAreaVL.EntitesCounts > 0)
            {
                bAreaExistLHTables = this.CheckExistTable(this.m_NMGLQAreaVL);
            }

            // Becomes true once any record in any layer has at least one household. It decides
            // whether the closing notice is shown.
            bool bWrited = false;
            double thisArea = 0;
            string[] properties = new string[1];
            // The list restarts here because both CreateCardSheet and WriteLHFZWTSWord add to it
            // during this pass.
            this.m_ExistedSheetNames.Clear();
            //点状
            if (bPointExistLHTables)
            {
                // All property rows are read into memory, and the layer's read session is ended
                // before any record is processed. The database queries and document writes below
                // therefore run outside that session.
                List<string[]> liProperties = new List<string[]>();
                this.m_NMGLQPointVL.StartReadProperties();
                // GetNextProperties returns null after the last row. Each row starts with the
                // entity ID, which is parsed below to look up the households.
                while ((properties = this.m_NMGLQPointVL.GetNextProperties(true)) != null)
                {
                    liProperties.Add(properties);
                }
                this.m_NMGLQPointVL.EndReadProperties();
                for (int i = 0; i < liProperties.Count; i++)
                {
                    properties = liProperties[i];
                    #region 创建农权数据发证前登记表，并导出相应标签
                    // The ID is removed so that index 0 holds the first attribute; every field
                    // index used by the writers counts from there.
                    List<string> liWords = new List<string>(28);
                    liWords.AddRange(properties);
                    liWords.RemoveAt(0);
                    // Point records use field 1 as a radius. The circle area is divided by
                    // 666.667, the number of square metres in one mu, and rounded to five
                    // decimals: a radius of 10 gives 314.159 / 666.667 = 0.47124.
                    thisArea = double.Parse(liWords[1]);
                    thisArea = thisArea * thisArea * Math.PI;
                    thisArea = thisArea / 666.667;
                    thisArea = Math.Round(thisArea, 5);
                    //查询出相应的联户数据，并导出
                    int id = int.Parse(properties[0]);
                    List<LHInfo> liLHinfos = this.GetLHInfos(this.m_NMGLQPointVL, id);
                    // Only records with households get a sheet in the distribution workbook; a
                    // record without any is skipped there.
                    if (liLHinfos.Count != 0)
                    {
                        bWrited = true;
                        this.WriteLHSQLQDJFZFHDJBExcel(liWords, liLHinfos);
                    }
                    //联户发证委托书
                    this.WriteLHFZWTSWord(liWords, liLHinfos, thisArea);
                    #endregion
                    // One progress report per record, with the record counter in the status text.
                    this.UpdateState((int)(i * 100.00 / liWords.Count), "已创建点状联户分布信息:" + i);
                }
            }
            //线状
            if (bLineExistLHTables)
            {
                // Line rows are buffered and the session closed in the same way as for points.
                List<string[]> liProperties = new List<string[]>();
                this.m_NMGLQLineVL.StartReadProperties();
                while ((properties = this.m_NMGLQLineVL.GetNextProperties(true)) != null)
                {
                    liProperties.Add(properties);
                }
                this.m_NMGLQLineVL.EndReadProperties();
                for (int i = 0; i < liProperties.Count; i++)
                {
                    properties = liProperties[i];
                    #region 创建农权数据发证前登记表，并导出相应标签
                    // Line rows keep their own field order after the ID is removed; index 1 is
                    // read as a width below.
                    List<string> liWords = new List<string>(33);
                    liWords.AddRange(properties);
                    liWords.RemoveAt(0);
                    thisArea = Math.Round(thisArea, 5);
                    //查询出相应的联户数据，并导出
                    int id = int.Parse(properties[0]);
                    // Households are looked up by the same entity ID in the line layer's own
                    // database.
                    List<LHInfo> liLHinfos = this.GetLHInfos(this.m_NMGLQLineVL, id);
                    if (liLHinfos.Count != 0)
                    {
                        bWrited = true;
                        this.WriteLHSQLQDJFZFHDJBExcel(liWords, liLHinfos);
                    }
                    //联户发证委托书
                    thisArea = double.Parse(liWords[liWords.Count - 2]);
                    // Line records multiply the second-to-last field by field 1 and divide by
                    // 666.667. Values 200 and 5 give 1000 / 666.667 = 1.4999992, which rounds to
                    // 1.5.
                    thisArea = thisArea * double.Parse(liWords[1]) / 666.667;
                    thisArea = Math.Round(thisArea, 5);
                    this.WriteLHFZWTSWord(liWords, liLHinfos, thisArea);
                    #endregion
                    this.UpdateState((int)(i * 100.00 / liWords.Count), "已创建线状联户分布信息:" + i);
                }
            }
            //面状
            if (bAreaExistLHTables)
            {
                // Area rows are buffered and processed in the same way as the other two layers.
                List<string[]> liProperties = new List<string[]>();
                this.m_NMGLQAreaVL.StartReadProperties();
                while ((properties = this.m_NMGLQAreaVL.GetNextProperties(true)) != null)
                {
                    liProperties.Add(properties);
                }
                this.m_NMGLQAreaVL.EndReadProperties();
                for (int i = 0; i < liProperties.Count; i++)
                {
                    properties = liProperties[i];
                    #region 创建农权数据发证前登记表，并导出相应标签
                    List<string> liWords = new List<string>(33);
                    liWords.AddRange(properties);
                    liWords.RemoveAt(0);
                    // An empty placeholder is inserted at index 1 because area records have no
                    // radius or width field. The following fields then sit at the same indexes
                    // that point and line records use.
                    liWords.Insert(1, "");
                    // Area records divide the last field by 666.667: a value of 2000 gives
                    // 2.9999985, which rounds to 3.
                    thisArea = double.Parse(liWords[liWords.Count - 1]);
                    thisArea = thisArea / 666.667;
                    thisArea = Math.Round(thisArea, 5);
                    //查询出相应的联户数据，并导出
                    int id = int.Parse(properties[0]);
                    // The ID was taken from the raw row before the placeholder was inserted, so it
                    // is still the entity ID.
                    List<LHInfo> liLHinfos = this.GetLHInfos(this.m_NMGLQAreaVL, id);
                    if (liLHinfos.Count != 0)
                    {
                        bWrited = true;
                        this.WriteLHSQLQDJFZFHDJBExcel(liWords, liLHinfos);
                    }
                    //联户发证委托书
                    this.WriteLHFZWTSWord(liWords, liLHinfos, thisArea);
                    #endregion
                    this.UpdateState((int)(i * 100.00 / liWords.Count), "已创建面状联户分布信息:" + i);
                }
            }
            // Shown once, after all three layers, when no record anywhere had households. The
            // commission letters have still been written for every record.
            if (!bWrited)
            {
                MessageBox.Show("该项目里不包含联户信息,程序已取消联户信息分户表格的导出");
            }
        }

        /// <summary>
        /// 导出联户分配信息表
        /// </summary>
        /// <param name="properties"></param>
        /// <param name="liLHinfos"></param>
        private void WriteLHSQLQDJFZFHDJBExcel(List<string> properties, List<LHInfo> liLHinfos)
        {
            string sheetname = "";
            //创建新sheet
            sheetname = "";
            // An empty field 0 falls back to 无命名 followed by the sheet count of wbook.
            // CreateCardSheet then cleans the name and numbers any repeats.
            sheetname += properties[0] != "" ? properties[0] : "无命名" + this.wbook.Sheets.Count;
            this.CreateCardSheet(sheetname);

            // Row 2 holds the town, village and community, each followed by its unit character.
            // Column 10 of that row gets field 2, and row 3, column 3 gets field 0.
            this.wSheet.Cells[2, 1] = properties[3] + "镇";
            this.wSheet.Cells[2, 3] = properties[4] + "村";
            this.wSheet.Cells[2, 5] = properties[5] + "社";
            this.wSheet.Cells[2, 10] = properties[2];

            this.wSheet.Cells[3, 3] = properties[0];

            // Each household fills five columns starting at x (name, area, tree type, tree count,
            // note), one household per row, starting at row 5.
            int x = 2;
            int y = 5;
            for (int i = 0; i < liLHinfos.Count; i++)
            {
                if (i != 0)
                {
                    // Whenever the index is a nonzero multiple of 24, writing jumps to column 8
                    // and back to row 5. The 25th household (index 24) therefore lands in row 5,
                    // columns 8 to 12.
                    if (i % 24 == 0)
                    {
                        x = 8;
                        y = 5;
                    }
                }

                this.wSheet.Cells[y, x] = liLHinfos[i].LHName;
                this.wSheet.Cells[y, x + 1] = liLHinfos[i].area;
                this.wSheet.Cells[y, x + 2] = liLHinfos[i].TreeType;
                this.wSheet.Cells[y, x + 3] = liLHinfos[i].TreeCounts;
                this.wSheet.Cells[y, x + 4] = liLHinfos[i].Note;
                y++;
            }
        }

        #region CheckTables
        /// <summary>
        /// 查询出所有委托人名字，并填入名录表
        /// </summary>
        /// <param name="theVL"></param>
        /// <param name="liWTR"></param>
        private void GetWeituoname(VectorLayer theVL, ref List<string> liWTR)
        {
            //2012年新农权模式下，委托人字段使用协议户1
            sql_Connection = new SQLiteConnection();
            // The layer's database is the file LayerName.xpo inside the layer's FilePath folder,
            // opened through SQLite.
            string databasepath = theVL.FilePath;
            databasepath = Path.Combine(databasepath, theVL.LayerName + ".xpo");
            sql_Connection.ConnectionString = "Data Source=" + databasepath;
            sql_Connection.Open();
            sql_Command = new SQLiteCommand();
            // DISTINCT removes repeats within this table. The Contains check below also skips
            // names already in the caller's list, so one list can be filled from several layers
            // without duplicates.
            sql_Command.CommandText = "SELECT DISTINCT _委托人 FROM Properties";
            sql_Command.Connection = sql_Connection;
            sql_Reader = sql_Command.ExecuteReader();
            string name = "";
            while (sql_Reader.Read())
            {
                name = sql_Reader.GetValue(0).ToString();
                if (!liWTR.Contains(name))
                {
                    liWTR.Add(name);
                }
            }
            // The reader is closed before its connection, and both stay assigned to the shared
            // fields.
            sql_Reader.Close();
            sql_Connection.Close();
        }
        /// <summary>
        /// 检查当前项目是否含有联户数据表
        /// </summary>
        private bool CheckExistTable(VectorLayer theVL)
        {
            // False unless a schema entry with the exact name NMGLHINFO is found; the comparison
            // is case-sensitive.
            bool bExist = false;
            string databasepath = theVL.FilePath;
            databasepath = Path.Combine(databasepath, theVL.LayerName + ".xpo");
            // A new connection and command replace the shared fields on each call. They stay
            // assigned after closing and are reused by GetLHInfos.
            sql_Connection = new SQLiteConnection();
            sql_Connection.ConnectionString = "Data Source=" + databasepath;
            sql_Connection.Open();
            sql_Command = new SQLiteCommand();
            // sqlite_master lists every schema object (tables, indexes, views, triggers) by name.
            // The loop stops at the first one named NMGLHINFO.
            sql_Command.CommandText = "SELECT name FROM sqlite_master";   //获取数据表名称
            sql_Command.Connection = sql_Connection;
            sql_Reader = sql_Command.ExecuteReader();
            string name = "";
            while (sql_Reader.Read())
            {
                name = sql_Reader.GetValue(0).ToString();
                if (name == "NMGLHINFO")
                {
                    bExist = true;
                    break;
                }
            }
            // The connection is closed but not disposed, so GetLHInfos can set a new connection
            // string and open it again.
            sql_Reader.Close();
            sql_Connection.Close();
            return bExist;
        }
        #endregion


        #region GetLH
        /// <summary>
        /// 通过id查询出包含的联户信息
        /// </summary>
        /// <param name="ID"></param>
        private List<LHInfo> GetLHInfos(VectorLayer theVL, int id)
        {
            string databasepath = theVL.FilePath;
            databasepath = Path.Combine(databasepath, theVL.LayerName + ".xpo");
            // Reopens the connection object left by CheckExistTable, now pointed at this layer's
            // database, so CheckExistTable must have run at least once before this method.
            sql_Connection.ConnectionString = "Data Source=" + databasepath;
            sql_Connection.Open();
            // The ID is an int, so the concatenated filter is always a plain number. Every
            // NMGLHINFO row whose BaseID matches becomes one LHInfo, in the order SQLite returns
            // them.
            sql_Command.CommandText = "Select * From NMGLHINFO where BaseID=" + id;
            sql_Reader = sql_Command.ExecuteReader();
            List<LHInfo> liLHinfos = new List<LHInfo>();
            while (sql_Reader.Read())
            {
                LHInfo lhinfo = new LHInfo();
                // Columns are read by position: 3 is the name, 4 the area, 5 the tree type, 6 the
                // tree count and 7 the note. The table's column order must stay as it is.
                lhinfo.LHName = sql_Reader.GetValue(3).ToString();
                // Empty area or count values are left unset instead of parsed; a non-empty value
                // that is not a number throws.
                if (sql_Reader.GetValue(4).ToString() != "")
                {
                    lhinfo.area = double.Parse(sql_Reader.GetValue(4).ToString());
                }
                lhinfo.TreeType = sql_Reader.GetValue(5).ToString();
                if (sql_Reader.GetValue(6).ToString() != "")
                {
                    lhinfo.TreeCounts = int.Parse(sql_Reader.GetValue(6).ToString());
                }
                lhinfo.Note = sql_Reader.GetValue(7).ToString();
                liLHinfos.Add(lhinfo);
            }
            // Closing after each query leaves the connection ready to be reopened for the next
            // record's ID.
            sql_Reader.Close();
            sql_Connection.Close();
            return liLHinfos;
        }
        #endregion

        /// <summary>
        /// 林地使用权现状公示表
        /// </summary>
        /// <param name="savePath"></param>
        public void CreateLDSYQXZGSB_DYB(string savePath)
        {
            this.UpdateState(10, "正在创建林权登记现场勘验表,请稍候...");
            // Template for the first-list public notice; the output document is a copy of it.
            string path = AppPath + @"\CustomerFiles\NMGldysqxgsb_dyb.doc";
            FileInfo fInfo = new FileInfo(path);
            // Attributes are reset so the template can be copied even if it was marked read-only.
            if (fInfo.Exists) fInfo.Attributes = FileAttributes.Normal;
            if (!fInfo.Exists)
            {
                MessageBox.Show("表格模板丢失，生成失败，请重新安装软件!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            else
            {
                // Each Word generator starts its own Word instance and releases it through
                // CloseWord at the end.
                wWord = new Word.ApplicationClass();
                // Two parallel lists collect every record from all three layers, in point, line,
                // area order. Entry i of liAreas is the area for entry i of liProperties.
                List<string[]> liProperties = new List<string[]>();
                List<double> liAreas = new List<double>();
                #region 遍历各层,获取所有数据
                string[] properties = new string[1];
                List<string> liWords = new List<string>();
                double thisArea = 0;
                if (this.m_NMGLQPointVL != null && this.m_NMGLQPointVL.EntitesCounts != 0)
                {
                    this.m_NMGLQPointVL.StartReadProperties();
                    while ((properties = this.m_NMGLQPointVL.GetNextProperties(true)) != null)
                    {
                        liWords.Clear();
                        liWords.AddRange(properties);
                        liWords.RemoveAt(0);
                        // Same point formula as elsewhere, area = radius² × π / 666.667; this loop
                        // stores the value without rounding.
                        thisArea = double.Parse(liWords[1]);
                        thisArea = thisArea * thisArea * Math.PI;
                        thisArea = thisArea / 666.667;
                        // ToArray copies the current contents, so clearing and refilling liWords
                        // for the next row does not change the stored array.
                        liProperties.Add(liWords.ToArray());
                        liAreas.Add(thisArea);
                    }
                    this.m_NMGLQPointVL.EndReadProperties();
                }
                if (this.m_NMGLQLineVL != null && this.m_NMGLQLineVL.EntitesCounts != 0)
                {
                    this.m_NMGLQLineVL.StartReadProperties();
                    while ((properties = this.m_NMGLQLineVL.GetNextProperties(true)) != null)
                    {
                        liWords.Clear();
                        liWords.AddRange(properties);
                        liWords.RemoveAt(0);
                        // Line area is the second-to-last field times field 1, divided by 666.667
                        // and rounded to five decimals.
                        thisArea = double.Parse(liWords[liWords.Count - 2]);
                        thisArea = thisArea * double.Parse(liWords[1]) / 666.667;
                        thisArea = Math.Round(thisArea, 5);
                        liProperties.Add(liWords.ToArray());
                        liAreas.Add(thisArea);
                    }
                    this.m_NMGLQLineVL.EndReadProperties();
                }
                if (this.m_NMGLQAreaVL != null && this.m_NMGLQAreaVL.EntitesCounts != 0)
                {
                    this.m_NMGLQAreaVL.StartReadProperties();
                    while ((properties = this.m_NMGLQAreaVL.GetNextProperties(true)) != null)
                    {
                        liWords.Clear();
                        liWords.AddRange(properties);
                        liWords.RemoveAt(0);
                        // The area value is read from the last field before the placeholder is
                        // inserted at index 1.
                        thisArea = double.Parse(liWords[liWords.Count - 1]);
                        thisArea = thisArea / 666.667;
                        thisArea = Math.Round(thisArea, 5);
                        liWords.Insert(1, "");
                        liProperties.Add(liWords.ToArray());
                        liAreas.Add(thisArea);
                    }
                    this.m_NMGLQAreaVL.EndReadProperties();
                }
                #endregion

                //导出信息
                for (int i = 0; i < liProperties.Count; i++)
                {
                    // Index 0 creates the document. Each call fills one table row, and the total
                    // count sets the progress scale.
                    this.CreateLDSYQXZGSB_DYB(liProperties[i], i, liAreas[i], liProperties.Count);
                }

                //保存word信息
                if (this.wDocument != null)
                {
                    this.wDocument.Save();
                }

                this.CloseWord();

            }
        }

        /// <summary>
        /// Writes one record as a row of the first-list public notice. Index 0 also creates the
        /// document from the template and moves the cursor to the first data cell, so records must
        /// be passed in order starting at 0.
        /// </summary>
        private void CreateLDSYQXZGSB_DYB(string[] properties, int index, double area, int all)
        {
            // Word's Selection methods take ref object arguments, so the unit, count and extend
            // values live in object variables and are reassigned before each call.
            object oBookMark = Word.WdKey.wdKeyControl;
            object oUnit = Word.WdUnits.wdStory;
            object oCount = 0;

            if (index == 0)
            {
                if (this.prjName != "")
                {
                    // The output goes into the folder of excel_wordSavePath. With no project name,
                    // the file is named after the town (field 3) and village (field 4) of the
                    // first record.
                    this.CreateWordDocument(Path.GetDirectoryName(this.excel_wordSavePath) + "\\" + this.prjName + "_林地使用权现状公示表(第一榜).doc", AppPath + @"\CustomerFiles\NMGldysqxgsb_dyb.doc");
                }
                else
                {
                    this.CreateWordDocument(Path.GetDirectoryName(this.excel_wordSavePath) + "\\" + properties[3] + "镇" + properties[4] + "村_林地使用权现状公示表(第一榜).doc", AppPath + @"\CustomerFiles\NMGldysqxgsb_dyb.doc");
                }
                oBookMark = missing;
                oCount = 0;
                // The navigation below depends on the template's exact layout. From the document
                // start it moves 9 lines down to the heading line, where town, village and
                // community are typed with underlined values and plain unit characters.
                this.wDocument.ActiveWindow.Selection.HomeKey(ref oUnit, ref oBookMark);
                oUnit = Word.WdUnits.wdLine;
                oCount = 9;
                oCount = this.wDocument.ActiveWindow.Selection.MoveDown(ref oUnit, ref oCount, ref oBookMark);
                this.wDocument.ActiveWindow.Selection.HomeKey(ref oUnit, ref oBookMark);
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
                //添加村社名称
                this.wDocument.ActiveWindow.Selection.TypeText(" " + properties[3] + " ");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
                this.wDocument.ActiveWindow.Selection.TypeText("镇");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
                this.wDocument.ActiveWindow.Selection.TypeText(" " + properties[4] + " ");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
                this.wDocument.ActiveWindow.Selection.TypeText("村");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
                this.wDocument.ActiveWindow.Selection.TypeText(" " + properties[5] + " ");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
                this.wDocument.ActiveWindow.Selection.TypeText("社");
                oUnit = Word.WdUnits.wdStory;
                // From the end of the document it moves 10 lines up and 2 cells right, reaching
                // the cell before the first data cell. Changing the template's table or its
                // trailing lines requires changing these counts.
                this.wDocument.ActiveWindow.Selection.EndKey(ref oUnit, ref oBookMark);

                oUnit = Word.WdUnits.wdLine;
                oCount = 10;
                this.wDocument.ActiveWindow.Selection.MoveUp(ref oUnit, ref oCount, ref oBookMark);
                oUnit = Word.WdUnits.wdCell;
                oCount = 2;
                this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            }

            oUnit = Word.WdUnits.wdCell;
            oCount = 1;
            // Each field starts with a one-cell move right, so a record fills the next run of
            // cells. The field order here must match the template table's column order.
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[29]);                           //小地名
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[36]);                           //权力人姓名
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[25]);                           //法人姓名
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[26]);                           //证件编号
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            // The location cell joins town, village and community with their unit characters:
            // fields A, B and C give A镇B村C社.
            this.wDocument.ActiveWindow.Selection.TypeText(properties[3] + "镇" + properties[4] + "村" + properties[5] + "社");         //座落
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[8]);                            //面积
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[14]);                           //林种
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            // area is the mu value computed by the caller, written with default double formatting.
            this.wDocument.ActiveWindow.Selection.TypeText(area.ToString());                          //面积2
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[20]);                           //东
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[22]);                           //南
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[21]);                           //西
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[23]);                           //北
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[24]);                           //界标主管部门名称
            // Progress spans 20 to 90. With 10 records, index 5 reports 5 × 70 / 10 + 20 = 55.
            this.UpdateState((int)(index * 70.00 / all) + 20, "已导出林权登记信息:" + index);
        }

        /// <summary>
        /// 为了打印成宗地图件的林地使用权登记输机校对表
        /// </summary>
        /// <param name="savePath"></param>
        public void CreateLDSYQDJSJJDB_FZQGS(string savePath)
        {
            this.UpdateState(10, "正在创建《林地使用权登记输机校对表(发证前公示)》,请稍候...");
            // Template for the usage-right check table published before certificates are issued.
            string path = AppPath + @"\CustomerFiles\NMGldshiyqdjsjjdb(fzqgs).doc";
            FileInfo fInfo = new FileInfo(path);
            if (fInfo.Exists) fInfo.Attributes = FileAttributes.Normal;
            if (!fInfo.Exists)
            {
                MessageBox.Show("表格模板丢失，生成失败，请重新安装软件!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            else
            {
                // A new Word instance is started for this output and closed by CloseWord once all
                // records are written.
                wWord = new Word.ApplicationClass();

                // All records from all layers are gathered first, so the document's rows follow
                // point, line, area order.
                List<string[]> liProperties = new List<string[]>();
                List<double> liAreas = new List<double>();
                #region 遍历各层,获取所有数据
                string[] properties = new string[1];
                List<string> liWords = new List<string>();
                double thisArea = 0;
                if (this.m_NMGLQPointVL != null && this.m_NMGLQPointVL.EntitesCounts != 0)
                {
                    this.m_NMGLQPointVL.StartReadProperties();
                    while ((properties = this.m_NMGLQPointVL.GetNextProperties(true)) != null)
                    {
                        liWords.Clear();
                        liWords.AddRange(properties);
                        liWords.RemoveAt(0);
                        thisArea = double.Parse(liWords[1]);
                        thisArea = thisArea * thisArea * Math.PI;
                        thisArea = thisArea / 666.667;
                        // Point area is rounded to five decimals before it is stored.
                        thisArea = Math.Round(thisArea, 5);
                        liProperties.Add(liWords.ToArray());
                        liAreas.Add(thisArea);
                    }
                    this.m_NMGLQPointVL.EndReadProperties();
                }
                if (this.m_NMGLQLineVL != null && this.m_NMGLQLineVL.EntitesCounts != 0)
                {
                    this.m_NMGLQLineVL.StartReadProperties();
                    while ((properties = this.m_NMGLQLineVL.GetNextProperties(true)) != null)
                    {
                        liWords.Clear();
                        liWords.AddRange(properties);
                        liWords.RemoveAt(0);
                        thisArea = double.Parse(liWords[liWords.Count - 2]);
                        thisArea = thisArea * double.Parse(liWords[1]) / 666.667;
                        thisArea = Math.Round(thisArea, 5);
                        liProperties.Add(liWords.ToArray());
                        liAreas.Add(thisArea);
                    }
                    this.m_NMGLQLineVL.EndReadProperties();
                }
                if (this.m_NMGLQAreaVL != null && this.m_NMGLQAreaVL.EntitesCounts != 0)
                {
                    this.m_NMGLQAreaVL.StartReadProperties();
                    while ((properties = this.m_NMGLQAreaVL.GetNextProperties(true)) != null)
                    {
                        liWords.Clear();
                        liWords.AddRange(properties);
                        liWords.RemoveAt(0);
                        thisArea = double.Parse(liWords[liWords.Count - 1]);
                        thisArea = thisArea / 666.667;
                        thisArea = Math.Round(thisArea, 5);
                        // Area records get the index-1 placeholder so that fields 3, 4, 5 and
                        // later line up with point and line records.
                        liWords.Insert(1, "");
                        liProperties.Add(liWords.ToArray());
                        liAreas.Add(thisArea);
                    }
                    this.m_NMGLQAreaVL.EndReadProperties();
                }
                #endregion
                //导出信息
                for (int i = 0; i < liProperties.Count; i++)
                {
                    // The overload below creates the document on index 0 and appends one table row
                    // per call.
                    this.CreateLDSYQDJSJJDB_FZQGS(liProperties[i], i, liAreas[i], liProperties.Count);
                }

                //保存word信息
                if (this.wDocument != null)
                {
                    // Saved once after the last record rather than after each row.
                    this.wDocument.Save();
                }

                this.CloseWord();
            }
        }

        /// <summary>
        /// Writes one record of the usage-right check table. Index 0 creates the document, types
        /// town, village and community on the heading line, and places the cursor before the first
        /// data cell.
        /// </summary>
        private void CreateLDSYQDJSJJDB_FZQGS(string[] properties, int index, double area, int all)
        {
            object oBookMark = Word.WdKey.wdKeyControl;
            object oUnit = Word.WdUnits.wdStory;
            object oCount = 0;

            if (index == 0)
            {
                if (this.prjName != "")
                {
                    this.CreateWordDocument(Path.GetDirectoryName(this.excel_wordSavePath) + "\\" + this.prjName + "_林地使用权登记输机校对表(发证前公示).doc", AppPath + @"\CustomerFiles\NMGldshiyqdjsjjdb(fzqgs).doc");
                }
                else
                {
                    this.CreateWordDocument(Path.GetDirectoryName(this.excel_wordSavePath) + "\\" + properties[3] + "镇" + properties[4] + "村_林地使用权登记输机校对表(发证前公示).doc", AppPath + @"\CustomerFiles\NMGldshiyqdjsjjdb(fzqgs).doc");
                }
                oBookMark = missing;
                oCount = 0;
                this.wDocument.ActiveWindow.Selection.HomeKey(ref oUnit, ref oBookMark);
                oUnit = Word.WdUnits.wdLine;
                oCount = 2;
                // Moves 2 lines down from the document start to reach the heading line of this
                // template.
                oCount = this.wDocument.ActiveWindow.Selection.MoveDown(ref oUnit, ref oCount, ref oBookMark);
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
                #region 16个文本行
                this.wDocument.ActiveWindow.Selection.TypeText(" " + properties[3] + " ");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
                this.wDocument.ActiveWindow.Selection.TypeText("镇");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
                this.wDocument.ActiveWindow.Selection.TypeText(" " + properties[4] + " ");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
                this.wDocument.ActiveWindow.Selection.TypeText("村");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
                this.wDocument.ActiveWindow.Selection.TypeText(" " + properties[5] + " ");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
                this.wDocument.ActiveWindow.Selection.TypeText("社");
                #endregion
                oUnit = Word.WdUnits.wdStory;
                this.wDocument.ActiveWindow.Selection.EndKey(ref oUnit, ref oBookMark);

                oUnit = Word.WdUnits.wdLine;
                oCount = 16;
                // Moves 16 lines up from the end and 45 cells right to reach the cell before the
                // first data row; both counts are tied to this template's layout.
                this.wDocument.ActiveWindow.Selection.MoveUp(ref oUnit, ref oCount, ref oBookMark);
                oUnit = Word.WdUnits.wdCell;
                oCount = 45;
                this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            }
            oUnit = Word.WdUnits.wdCell;
            oCount = 1;
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            // The serial number is index + 1, so numbering starts at 1.
            this.wDocument.ActiveWindow.Selection.TypeText((index + 1).ToString());                        //序号
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[29]);                           //小地名
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[3] + "镇" + properties[4] + "村" + properties[5] + "社");         //座落
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[8]);                            //面积
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(area.ToString());                          //面积2
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[20]);                           //东
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[22]);                           //西
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[21]);                           //南
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[23]);                           //北
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[27]);                           //法人（负责人）
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[6]);                           //法人证件号码 
            string text = "";
            // Each afforestation option cell gets √ when its field is exactly 是, and × for
            // anything else, including empty values.
            text = properties[11] == "是" ? "√" : "×";                          //造林方式 人工造林
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(text);
            text = properties[10] == "是" ? "√" : "×";                          //造林方式 飞播造林
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(text);
            text = properties[12] == "是" ? "√" : "×";                          //造林方式 封山育林
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(text);
            text = properties[13] == "是" ? "√" : "×";                          //造林方式 飞播造林
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(text);
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            // Field 15 is typed as stored.
            this.wDocument.ActiveWindow.Selection.TypeText(properties[15]);                            //使用起止日期
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            // The certificate number joins field 28 and field 2 with a hyphen.
            this.wDocument.ActiveWindow.Selection.TypeText(properties[28] + "-" + properties[2]);   //林权证书编号
            this.UpdateState((int)(index * 70.00 / all) + 20, "已导出林权登记信息:" + index);
        }

        /// <summary>
        /// 为了打印成宗地图件的林地所有权登记公示表
        /// </summary>
        /// <param name="savePath"></param>
        public void CreateLDSYQDJGSB_FZQGS(string savePath)
        {
            this.UpdateState(10, "正在创建《林地所有权登记公示表(发证前公示)》,请稍候...");
            // Template for the ownership-right public notice; generation follows the same
            // gather-then-write pattern as the other Word tables.
            string path = AppPath + @"\CustomerFiles\NMGldsyqdjgsb(fzqgs).doc";
            FileInfo fInfo = new FileInfo(path);
            if (fInfo.Exists) fInfo.Attributes = FileAttributes.Normal;
            if (!fInfo.Exists)
            {
                MessageBox.Show("表格模板丢失，生成失败，请重新安装软件!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            else
            {
                // This output gets its own Word instance, released by CloseWord at the end.
                wWord = new Word.ApplicationClass();

                List<string[]> liProperties = new List<string[]>();
                List<double> liAreas = new List<double>();
                #region 遍历各层,获取所有数据
                string[] properties = new string[1];
                List<string> liWords = new List<string>();
                double thisArea = 0;
                if (this.m_NMGLQPointVL != null && this.m_NMGLQPointVL.EntitesCounts != 0)
                {
                    this.m_NMGLQPointVL.StartReadProperties();
                    while ((properties = this.m_NMGLQPointVL.GetNextProperties(true)) != null)
                    {
                        liWords.Clear();
                        liWords.AddRange(properties);
                        liWords.RemoveAt(0);
                        thisArea = double.Parse(liWords[1]);
                        thisArea = thisArea * thisArea * Math.PI;
                        thisArea = thisArea / 666.667;
                        thisArea = Math.Round(thisArea, 5);
                        liProperties.Add(liWords.ToArray());
                        liAreas.Add(thisArea);
                    }
                    this.m_NMGLQPointVL.EndReadProperties();
                }
                if (this.m_NMGLQLineVL != null && this.m_NMGLQLineVL.EntitesCounts != 0)
                {
                    this.m_NMGLQLineVL.StartReadProperties();
                    while ((properties = this.m_NMGLQLineVL.GetNextProperties(true)) != null)
                    {
                        liWords.Clear();
                        liWords.AddRange(properties);
                        liWords.RemoveAt(0);
                        thisArea = double.Parse(liWords[liWords.Count - 2]);
                        thisArea = thisArea * double.Parse(liWords[1]) / 666.667;
                        thisArea = Math.Round(thisArea, 5);
                        liProperties.Add(liWords.ToArray());
                        liAreas.Add(thisArea);
                    }
                    this.m_NMGLQLineVL.EndReadProperties();
                }
                if (this.m_NMGLQAreaVL != null && this.m_NMGLQAreaVL.EntitesCounts != 0)
                {
                    this.m_NMGLQAreaVL.StartReadProperties();
                    while ((properties = this.m_NMGLQAreaVL.GetNextProperties(true)) != null)
                    {
                        liWords.Clear();
                        liWords.AddRange(properties);
                        liWords.RemoveAt(0);
                        thisArea = double.Parse(liWords[liWords.Count - 1]);
                        thisArea = thisArea / 666.667;
                        thisArea = Math.Round(thisArea, 5);
                        liWords.Insert(1, "");
                        liProperties.Add(liWords.ToArray());
                        liAreas.Add(thisArea);
                    }
                    this.m_NMGLQAreaVL.EndReadProperties();
                }
                #endregion

                //导出信息
                for (int i = 0; i < liProperties.Count; i++)
                {
                    // Rows are written in the order collected: every point record, then line
                    // records, then area records.
                    this.CreateLDSYQDJGSB_FZQGS(liProperties[i], i, liAreas[i], liProperties.Count);
                }

                //保存word信息
                if (this.wDocument != null)
                {
                    this.wDocument.Save();
                }

                this.CloseWord();

            }
        }

        /// <summary>
        /// Writes one record of the ownership-right public notice. Index 0 creates the document and
        /// positions the cursor.
        /// </summary>
        private void CreateLDSYQDJGSB_FZQGS(string[] properties, int index, double area, int all)
        {
            object oBookMark = Word.WdKey.wdKeyControl;
            object oUnit = Word.WdUnits.wdStory;
            object oCount = 0;

            if (index == 0)
            {
                if (this.prjName != "")
                {
                    this.CreateWordDocument(Path.GetDirectoryName(this.excel_wordSavePath) + "\\" + this.prjName + "_林地所有权登记公示表(发证前公示).doc", AppPath + @"\CustomerFiles\NMGldsyqdjgsb(fzqgs).doc");
                }
                else
                {
                    this.CreateWordDocument(Path.GetDirectoryName(this.excel_wordSavePath) + "\\" + properties[3] + "镇" + properties[4] + "村_林地所有权登记公示表(发证前公示).doc", AppPath + @"\CustomerFiles\NMGldsyqdjgsb(fzqgs).doc");
                }
                oBookMark = missing;
                oCount = 0;
                this.wDocument.ActiveWindow.Selection.HomeKey(ref oUnit, ref oBookMark);
                oUnit = Word.WdUnits.wdLine;
                oCount = 2;
                // Moves 2 lines down from the document start to the heading line where the place
                // names are typed.
                oCount = this.wDocument.ActiveWindow.Selection.MoveDown(ref oUnit, ref oCount, ref oBookMark);
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;

                //添加村社名两个文本行
                this.wDocument.ActiveWindow.Selection.TypeText(" " + properties[3] + " ");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
                this.wDocument.ActiveWindow.Selection.TypeText("镇");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
                this.wDocument.ActiveWindow.Selection.TypeText(" " + properties[4] + " ");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
                this.wDocument.ActiveWindow.Selection.TypeText("村");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
                this.wDocument.ActiveWindow.Selection.TypeText(" " + properties[5] + " ");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
                this.wDocument.ActiveWindow.Selection.TypeText("社");
                oUnit = Word.WdUnits.wdStory;
                this.wDocument.ActiveWindow.Selection.EndKey(ref oUnit, ref oBookMark);

                oUnit = Word.WdUnits.wdLine;
                // Moves 18 lines up from the end and 13 cells right, reaching the cell before the
                // first data row of this template.
                oCount = 18;
                this.wDocument.ActiveWindow.Selection.MoveUp(ref oUnit, ref oCount, ref oBookMark);
                oUnit = Word.WdUnits.wdCell;
                oCount = 13;
                this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            }
            oUnit = Word.WdUnits.wdCell;
            oCount = 1;
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText((index + 1).ToString());                        //序号
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[29]);                           //小地名
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            // This table names the holder with field 0, the first attribute after the ID.
            this.wDocument.ActiveWindow.Selection.TypeText(properties[0]);                           //权利人姓名
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[3] + "镇" + properties[4] + "村" + properties[5] + "社");         //座落
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[8]);                            //面积
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(area.ToString());                          //面积2
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[20]);                           //东
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[22]);                           //西
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[21]);                           //南
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[23]);                           //北
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[28] + "-" + properties[2]);                           //林证编码
            // After the last field the cursor moves one more cell. Together with the next record's
            // leading move, each record advances twelve cells for eleven values.
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);

            this.UpdateState((int)(index * 70.00 / all) + 20, "已导出林权登记信息:" + index);
        }

        /// <summary>
        /// 为了打印成宗地图件的输机校对表
        /// </summary>
        /// <param name="savePath"></param>
        public void CreateLDSUOYQDJSJJDB(string savePath)
        {
            this.UpdateState(10, "正在创建《林地所有权登记输机校对表》,请稍候...");
            // Template for the ownership-right check table.
            string path = AppPath + @"\CustomerFiles\NMGldsuoyqdjsjjdb.doc";
            FileInfo fInfo = new FileInfo(path);
            if (fInfo.Exists) fInfo.Attributes = FileAttributes.Normal;
            if (!fInfo.Exists)
            {
                MessageBox.Show("表格模板丢失，生成失败，请重新安装软件!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            else
            {
                // Word is started here and released at the end by CloseWord.
                wWord = new Word.ApplicationClass();

                List<string[]> liProperties = new List<string[]>();
                List<double> liAreas = new List<double>();
                #region 遍历各层,获取所有数据
                string[] properties = new string[1];
                List<string> liWords = new List<string>();
                double thisArea = 0;
                if (this.m_NMGLQPointVL != null && this.m_NMGLQPointVL.EntitesCounts != 0)
                {
                    this.m_NMGLQPointVL.StartReadProperties();
                    while ((properties = this.m_NMGLQPointVL.GetNextProperties(true)) != null)
                    {
                        liWords.Clear();
                        liWords.AddRange(properties);
                        liWords.RemoveAt(0);
                        thisArea = double.Parse(liWords[1]);
                        thisArea = thisArea * thisArea * Math.PI;
                        thisArea = thisArea / 666.667;
                        thisArea = Math.Round(thisArea, 5);
                        liProperties.Add(liWords.ToArray());
                        liAreas.Add(thisArea);
                    }
                    this.m_NMGLQPointVL.EndReadProperties();
                }
                if (this.m_NMGLQLineVL != null && this.m_NMGLQLineVL.EntitesCounts != 0)
                {
                    this.m_NMGLQLineVL.StartReadProperties();
                    while ((properties = this.m_NMGLQLineVL.GetNextProperties(true)) != null)
                    {
                        liWords.Clear();
                        liWords.AddRange(properties);
                        liWords.RemoveAt(0);
                        thisArea = double.Parse(liWords[liWords.Count - 2]);
                        thisArea = thisArea * double.Parse(liWords[1]) / 666.667;
                        thisArea = Math.Round(thisArea, 5);
                        liProperties.Add(liWords.ToArray());
                        liAreas.Add(thisArea);
                    }
                    this.m_NMGLQLineVL.EndReadProperties();
                }
                if (this.m_NMGLQAreaVL != null && this.m_NMGLQAreaVL.EntitesCounts != 0)
                {
                    this.m_NMGLQAreaVL.StartReadProperties();
                    while ((properties = this.m_NMGLQAreaVL.GetNextProperties(true)) != null)
                    {
                        liWords.Clear();
                        liWords.AddRange(properties);
                        liWords.RemoveAt(0);
                        thisArea = double.Parse(liWords[liWords.Count - 1]);
                        thisArea = thisArea / 666.667;
                        thisArea = Math.Round(thisArea, 5);
                        liWords.Insert(1, "");
                        liProperties.Add(liWords.ToArray());
                        liAreas.Add(thisArea);
                    }
                    this.m_NMGLQAreaVL.EndReadProperties();
                }
                #endregion
                //导出信息
                for (int i = 0; i < liProperties.Count; i++)
                {
                    // Each record becomes one row; index 0 also creates the document.
                    this.CreateLDSUOYQDJSJJDB(liProperties[i], i, liAreas[i], liProperties.Count);
                }

                //保存word信息
                if (this.wDocument != null)
                {
                    this.wDocument.Save();
                }

                this.CloseWord();
            }
        }
        /// <summary>
        /// Writes one record of the ownership-right check table, with the same cell order as the
        /// ownership-right public notice.
        /// </summary>
        private void CreateLDSUOYQDJSJJDB(string[] properties, int index, double area, int all)
        {
            object oBookMark = Word.WdKey.wdKeyControl;
            object oUnit = Word.WdUnits.wdStory;
            object oCount = 0;

            if (index == 0)
            {
                if (this.prjName != "")
                {
                    this.CreateWordDocument(Path.GetDirectoryName(this.excel_wordSavePath) + "\\" + this.prjName + "_林地所有权登记输机校对表.doc", AppPath + @"\CustomerFiles\NMGldsuoyqdjsjjdb.doc");
                }
                else
                {
                    this.CreateWordDocument(Path.GetDirectoryName(this.excel_wordSavePath) + "\\" + properties[3] + "镇" + properties[4] + "村_林地所有权登记输机校对表.doc", AppPath + @"\CustomerFiles\NMGldsuoyqdjsjjdb.doc");
                }
                oBookMark = missing;
                oCount = 0;
                this.wDocument.ActiveWindow.Selection.HomeKey(ref oUnit, ref oBookMark);
                oUnit = Word.WdUnits.wdLine;
                oCount = 2;
                // Moves 2 lines down from the start to the heading line.
                oCount = this.wDocument.ActiveWindow.Selection.MoveDown(ref oUnit, ref oCount, ref oBookMark);
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;

                //添加村社名两个文本行
                this.wDocument.ActiveWindow.Selection.TypeText(" " + properties[3] + " ");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
                this.wDocument.ActiveWindow.Selection.TypeText("镇");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
                this.wDocument.ActiveWindow.Selection.TypeText(" " + properties[4] + " ");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
                this.wDocument.ActiveWindow.Selection.TypeText("村");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
                this.wDocument.ActiveWindow.Selection.TypeText(" " + properties[5] + " ");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
                this.wDocument.ActiveWindow.Selection.TypeText("社");
                oUnit = Word.WdUnits.wdStory;
                this.wDocument.ActiveWindow.Selection.EndKey(ref oUnit, ref oBookMark);

                oUnit = Word.WdUnits.wdLine;
                // Moves 16 lines up from the end and 13 cells right to reach the cell before the
                // first data row.
                oCount = 16;
                this.wDocument.ActiveWindow.Selection.MoveUp(ref oUnit, ref oCount, ref oBookMark);
                oUnit = Word.WdUnits.wdCell;
                oCount = 13;
                this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            }
            oUnit = Word.WdUnits.wdCell;
            oCount = 1;
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText((index + 1).ToString());                        //序号
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[29]);                           //小地名
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[0]);                           //权利人姓名
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[3] + "镇" + properties[4] + "村" + properties[5] + "社");         //座落
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[8]);                            //面积
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(area.ToString());                          //面积2
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[20]);                           //东
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[22]);                           //西
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[21]);                           //南
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[23]);                           //北
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[28] + "-" + properties[2]);                           //林证编码
            // The extra move after the last field makes each record advance twelve cells for its
            // eleven values.
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);

            this.UpdateState((int)(index * 70.00 / all) + 20, "已导出林权登记信息:" + index);
        }

        /// <summary>
        /// 为了打印成宗地图件的输机校对表
        /// </summary>
        /// <param name="savePath"></param>
        public void CreateLDSYQDJSJJDB(string savePath)
        {
            this.UpdateState(10, "正在创建《林地使有权登记输机校对表》,请稍候...");
            // Template for the usage-right check table without the pre-issue heading.
            string path = AppPath + @"\CustomerFiles\NMGldsyqdjsjjdb.doc";
            FileInfo fInfo = new FileInfo(path);
            if (fInfo.Exists) fInfo.Attributes = FileAttributes.Normal;
            if (!fInfo.Exists)
            {
                MessageBox.Show("表格模板丢失，生成失败，请重新安装软件!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            else
            {
                // A fresh Word instance for this output, closed by CloseWord after saving.
                wWord = new Word.ApplicationClass();

                List<string[]> liProperties = new List<string[]>();
                List<double> liAreas = new List<double>();
                #region 遍历各层,获取所有数据
                string[] properties = new string[1];
                List<string> liWords = new List<string>();
                double thisArea = 0;
                if (this.m_NMGLQPointVL != null && this.m_NMGLQPointVL.EntitesCounts != 0)
                {
                    this.m_NMGLQPointVL.StartReadProperties();
                    while ((properties = this.m_NMGLQPointVL.GetNextProperties(true)) != null)
                    {
                        liWords.Clear();
                        liWords.AddRange(properties);
                        liWords.RemoveAt(0);
                        thisArea = double.Parse(liWords[1]);
                        thisArea = thisArea * thisArea * Math.PI;
                        thisArea = thisArea / 666.667;
                        thisArea = Math.Round(thisArea, 5);
                        liProperties.Add(liWords.ToArray());
                        liAreas.Add(thisArea);
                    }
                    this.m_NMGLQPointVL.EndReadProperties();
                }
                if (this.m_NMGLQLineVL != null && this.m_NMGLQLineVL.EntitesCounts != 0)
                {
                    this.m_NMGLQLineVL.StartReadProperties();
                    while ((properties = this.m_NMGLQLineVL.GetNextProperties(true)) != null)
                    {
                        liWords.Clear();
                        liWords.AddRange(properties);
                        liWords.RemoveAt(0);
                        thisArea = double.Parse(liWords[liWords.Count - 2]);
                        thisArea = thisArea * double.Parse(liWords[1]) / 666.667;
                        thisArea = Math.Round(thisArea, 5);
                        liProperties.Add(liWords.ToArray());
                        liAreas.Add(thisArea);
                    }
                    this.m_NMGLQLineVL.EndReadProperties();
                }
                if (this.m_NMGLQAreaVL != null && this.m_NMGLQAreaVL.EntitesCounts != 0)
                {
                    this.m_NMGLQAreaVL.StartReadProperties();
                    while ((properties = this.m_NMGLQAreaVL.GetNextProperties(true)) != null)
                    {
                        liWords.Clear();
                        liWords.AddRange(properties);
                        liWords.RemoveAt(0);
                        thisArea = double.Parse(liWords[liWords.Count - 1]);
                        thisArea = thisArea / 666.667;
                        thisArea = Math.Round(thisArea, 5);
                        liWords.Insert(1, "");
                        liProperties.Add(liWords.ToArray());
                        liAreas.Add(thisArea);
                    }
                    this.m_NMGLQAreaVL.EndReadProperties();
                }
                #endregion
                //导出信息
                for (int i = 0; i < liProperties.Count; i++)
                {
                    // Records are passed with their index so the first call creates the document.
                    this.CreateLDSYQDJSJJDB(liProperties[i], i, liAreas[i], liProperties.Count);
                }

                //保存word信息
                if (this.wDocument != null)
                {
                    this.wDocument.Save();
                }

                this.CloseWord();
            }
        }

        /// <summary>
        /// Writes one record of the usage-right check table, with the same cell order as the
        /// pre-issue version.
        /// </summary>
        private void CreateLDSYQDJSJJDB(string[] properties, int index, double area, int all)
        {
            object oBookMark = Word.WdKey.wdKeyControl;
            object oUnit = Word.WdUnits.wdStory;
            object oCount = 0;

            if (index == 0)
            {
                if (this.prjName != "")
                {
                    this.CreateWordDocument(Path.GetDirectoryName(this.excel_wordSavePath) + "\\" + this.prjName + "_林地使有权登记输机校对表.doc", AppPath + @"\CustomerFiles\NMGldsyqdjsjjdb.doc");
                }
                else
                {
                    this.CreateWordDocument(Path.GetDirectoryName(this.excel_wordSavePath) + "\\" + properties[3] + "镇" + properties[4] + "村_林地使有权登记输机校对表.doc", AppPath + @"\CustomerFiles\NMGldsyqdjsjjdb.doc");
                }
                oBookMark = missing;
                oCount = 0;
                this.wDocument.ActiveWindow.Selection.HomeKey(ref oUnit, ref oBookMark);
                oUnit = Word.WdUnits.wdLine;
                oCount = 2;
                // Moves 2 lines down from the start to the heading line.
                oCount = this.wDocument.ActiveWindow.Selection.MoveDown(ref oUnit, ref oCount, ref oBookMark);
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;

                //添加村社名行
                this.wDocument.ActiveWindow.Selection.TypeText(" " + properties[3] + " ");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
                this.wDocument.ActiveWindow.Selection.TypeText("镇");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
                this.wDocument.ActiveWindow.Selection.TypeText(" " + properties[4] + " ");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
                this.wDocument.ActiveWindow.Selection.TypeText("村");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
                this.wDocument.ActiveWindow.Selection.TypeText(" " + properties[5] + " ");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
                this.wDocument.ActiveWindow.Selection.TypeText("社");
                oUnit = Word.WdUnits.wdStory;
                this.wDocument.ActiveWindow.Selection.EndKey(ref oUnit, ref oBookMark);

                oUnit = Word.WdUnits.wdLine;
                // Moves 16 lines up and 45 cells right, the same offsets as the pre-issue version
                // of this table.
                oCount = 16;
                this.wDocument.ActiveWindow.Selection.MoveUp(ref oUnit, ref oCount, ref oBookMark);
                oUnit = Word.WdUnits.wdCell;
                oCount = 45;
                this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            }
            oUnit = Word.WdUnits.wdCell;
            oCount = 1;
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText((index + 1).ToString());                        //序号
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[29]);                           //小地名
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[3] + "镇" + properties[4] + "村" + properties[5] + "社");         //座落
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[8]);                            //面积
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(area.ToString());                          //面积2
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[20]);                           //东
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[22]);                           //西
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[21]);                           //南
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[23]);                           //北
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[27]);                           //法人（负责人）
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[6]);                           //法人证件号码 
            string text = "";
            // √ only for an exact 是 in the field; anything else gives ×.
            text = properties[11] == "是" ? "√" : "×";                          //造林方式 人工造林
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(text);
            text = properties[10] == "是" ? "√" : "×";                          //造林方式 飞播造林
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(text);
            text = properties[12] == "是" ? "√" : "×";                          //造林方式 封山育林
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(text);
            text = properties[13] == "是" ? "√" : "×";                          //造林方式 飞播造林
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(text);
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[15]);                            //使用起止日期
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[28] + "-" + properties[2]);   //林权证书编号
            this.UpdateState((int)(index * 70.00 / all) + 20, "已导出林权登记信息:" + index);
        }



        /// <summary>
        /// 为了打印成宗地图件的输机校对表
        /// </summary>
        /// <param name="savePath"></param>
        public void CreateLDSYQXZDJB(string savePath)
        {
            this.UpdateState(10, "正在创建《林地使有权现状登记表》,请稍候...");
            // Template for the usage-right current-state register.
            string path = AppPath + @"\CustomerFiles\NMGldsyqxzdjb.doc";
            FileInfo fInfo = new FileInfo(path);
            if (fInfo.Exists) fInfo.Attributes = FileAttributes.Normal;
            if (!fInfo.Exists)
            {
                MessageBox.Show("表格模板丢失，生成失败，请重新安装软件!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            else
            {
                // Started here, released by CloseWord at the end of this method.
                wWord = new Word.ApplicationClass();

                List<string[]> liProperties = new List<string[]>();
                List<double> liAreas = new List<double>();
                #region 遍历各层,获取所有数据
                string[] properties = new string[1];
                List<string> liWords = new List<string>();
                double thisArea = 0;
                if (this.m_NMGLQPointVL != null && this.m_NMGLQPointVL.EntitesCounts != 0)
                {
                    this.m_NMGLQPointVL.StartReadProperties();
                    while ((properties = this.m_NMGLQPointVL.GetNextProperties(true)) != null)
                    {
                        liWords.Clear();
                        liWords.AddRange(properties);
                        liWords.RemoveAt(0);
                        thisArea = double.Parse(liWords[1]);
                        thisArea = thisArea * thisArea * Math.PI;
                        thisArea = thisArea / 666.667;
                        thisArea = Math.Round(thisArea, 5);
                        liProperties.Add(liWords.ToArray());
                        liAreas.Add(thisArea);
                    }
                    this.m_NMGLQPointVL.EndReadProperties();
                }
                if (this.m_NMGLQLineVL != null && this.m_NMGLQLineVL.EntitesCounts != 0)
                {
                    this.m_NMGLQLineVL.StartReadProperties();
                    while ((properties = this.m_NMGLQLineVL.GetNextProperties(true)) != null)
                    {
                        liWords.Clear();
                        liWords.AddRange(properties);
                        liWords.RemoveAt(0);
                        thisArea = double.Parse(liWords[liWords.Count - 2]);
                        thisArea = thisArea * double.Parse(liWords[1]) / 666.667;
                        thisArea = Math.Round(thisArea, 5);
                        liProperties.Add(liWords.ToArray());
                        liAreas.Add(thisArea);
                    }
                    this.m_NMGLQLineVL.EndReadProperties();
                }
                if (this.m_NMGLQAreaVL != null && this.m_NMGLQAreaVL.EntitesCounts != 0)
                {
                    this.m_NMGLQAreaVL.StartReadProperties();
                    while ((properties = this.m_NMGLQAreaVL.GetNextProperties(true)) != null)
                    {
                        liWords.Clear();
                        liWords.AddRange(properties);
                        liWords.RemoveAt(0);
                        thisArea = double.Parse(liWords[liWords.Count - 1]);
                        thisArea = thisArea / 666.667;
                        thisArea = Math.Round(thisArea, 5);
                        liWords.Insert(1, "");
                        liProperties.Add(liWords.ToArray());
                        liAreas.Add(thisArea);
                    }
                    this.m_NMGLQAreaVL.EndReadProperties();
                }
                #endregion
                //导出信息
                for (int i = 0; i < liProperties.Count; i++)
                {
                    // Each call appends one row; index 0 creates the document.
                    this.CreateLDSYQXZDJB(liProperties[i], i, liAreas[i], liProperties.Count);
                }

                //保存word信息
                if (this.wDocument != null)
                {
                    this.wDocument.Save();
                }

                this.CloseWord();
            }
        }

        /// <summary>
        /// Writes one record of the usage-right current-state register. Index 0 creates the
        /// document and moves the cursor into place.
        /// </summary>
        private void CreateLDSYQXZDJB(string[] properties, int index, double area, int all)
        {
            object oBookMark = Word.WdKey.wdKeyControl;
            object oUnit = Word.WdUnits.wdStory;
            object oCount = 0;

            if (index == 0)
            {
                if (this.prjName != "")
                {
                    this.CreateWordDocument(Path.GetDirectoryName(this.excel_wordSavePath) + "\\" + this.prjName + "_林地使有权现状登记表.doc", AppPath + @"\CustomerFiles\NMGldsyqxzdjb.doc");
                }
                else
                {
                    this.CreateWordDocument(Path.GetDirectoryName(this.excel_wordSavePath) + "\\" + properties[3] + "镇" + properties[4] + "村_林地使有权现状登记表.doc", AppPath + @"\CustomerFiles\NMGldsyqxzdjb.doc");
                }
                oBookMark = missing;
                oCount = 0;
                this.wDocument.ActiveWindow.Selection.HomeKey(ref oUnit, ref oBookMark);
                oUnit = Word.WdUnits.wdLine;
                oCount = 2;
                // Moves 2 lines down from the start to the heading line.
                oCount = this.wDocument.ActiveWindow.Selection.MoveDown(ref oUnit, ref oCount, ref oBookMark);
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
                //添加村社名行
                this.wDocument.ActiveWindow.Selection.TypeText(" " + properties[3] + " ");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
                this.wDocument.ActiveWindow.Selection.TypeText("镇");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
                this.wDocument.ActiveWindow.Selection.TypeText(" " + properties[4] + " ");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
                this.wDocument.ActiveWindow.Selection.TypeText("村");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
                this.wDocument.ActiveWindow.Selection.TypeText(" " + properties[5] + " ");
                this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
                this.wDocument.ActiveWindow.Selection.TypeText("社");
                oUnit = Word.WdUnits.wdStory;
                this.wDocument.ActiveWindow.Selection.EndKey(ref oUnit, ref oBookMark);

                oUnit = Word.WdUnits.wdLine;
                // Moves 14 lines up from the end and 15 cells right to reach the cell before the
                // first data row.
                oCount = 14;
                this.wDocument.ActiveWindow.Selection.MoveUp(ref oUnit, ref oCount, ref oBookMark);
                oUnit = Word.WdUnits.wdCell;
                oCount = 15;
                this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            }
            oUnit = Word.WdUnits.wdCell;
            oCount = 1;
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[0]);                            //权利人姓名
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[2]);                            //林权证书编号
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[25]);                           //法人姓名
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[26]);                           //证件编号
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[3] + "镇" + properties[4] + "村" + properties[5] + "社");         //座落
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[8]);                            //面积
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[14]);                           //林种
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(area.ToString());                          //面积2
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[20]);                           //东
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[22]);                           //南
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[21]);                           //西
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[23]);                           //北
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.TypeText(properties[24]);                           //界标主管部门名称
            // The trailing move makes each record advance fourteen cells for its thirteen values.
            this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
            this.UpdateState((int)(index * 70.00 / all) + 20, "已导出林权登记信息:" + index);
        }
        /// <summary>
        /// 林权登记申请表
        /// </summary>
        /// <param name="savePath"></param>
        private void CreateLQDJSQBExcel(string savePath)
        {
            // A failure kills the hidden Excel process and is passed on; a missing template only
            // shows a message and returns.
            try
            {
                this.UpdateState(10, "正在创建林权登记申请表,请稍候...");

                // Template workbook whose first sheet is cloned into one application form per
                // record.
                string tmpExcelPath = AppPath + @"\CustomerFiles\NMGlqdjsqb.xls";
                FileInfo fInfo = new FileInfo(tmpExcelPath);
                if (fInfo.Exists) fInfo.Attributes = FileAttributes.Normal;

                if (!fInfo.Exists) //模板不存在,直接返回
                {
                    MessageBox.Show("表格模板丢失，生成失败，请重新安装软件!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                else
                {
                    // The same temporary file name is used by every Excel generator, so any copy
                    // left from the previous output is removed first.
                    this.excel_wordSavePath = AppPath + @"\ExcelTmp.xls";
                    if (File.Exists(this.excel_wordSavePath))
                    {
                        File.Delete(this.excel_wordSavePath);
                    }
                    fInfo.CopyTo(this.excel_wordSavePath, true);
                    // Marks the workbook as template-based so Close deletes the temporary copy
                    // afterwards.
                    this.m_CurrentState = CurrentState.ByTemplete;

                    // A new hidden Excel instance is started for this output; Close ends its
                    // process.
                    this.wExcel = new Excel.ApplicationClass();
                    this.NewExcelProcessHandle = new System.IntPtr(this.wExcel.Application.Hwnd);//获取进程
                    this.wExcel.Visible = false;
                    this.wExcel.AlertBeforeOverwriting = false;

                    this.wExcel.Workbooks.Open(this.excel_wordSavePath, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
                    // Sheet 1 of the opened copy is the form template cloned by CreateCardSheet.
                    this.tmpSheet = (Excel.Worksheet)this.wExcel.Sheets.get_Item(1); //获取模板sheet
                    this.wbooks = this.wExcel.Workbooks;
                    // Adds a one-sheet blank workbook; wSheet starts at the template copy's first
                    // sheet.
                    this.wbook = this.wbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
                    this.wSheet = (Excel.Worksheet)this.wExcel.Workbooks[1].Sheets[1];

                    this.UpdateState(20, "林权登记申请表创建完毕,正在导出林权信息...");

                    //导出信息
                    this.excel_wordSavePath = savePath + @"_林权登记申请表.xls";
                    // Layers are written in point, line, area order into the same workbook, one
                    // card sheet per record.
                    if (this.m_NMGLQPointVL != null && this.m_NMGLQPointVL.EntitesCounts != 0)
                    {
                        this.CreateLQDJSQBExcel(this.m_NMGLQPointVL);
                    }
                    if (this.m_NMGLQLineVL != null && this.m_NMGLQLineVL.EntitesCounts != 0)
                    {
                        this.CreateLQDJSQBExcel(this.m_NMGLQLineVL);
                    }
                    if (this.m_NMGLQAreaVL != null && this.m_NMGLQAreaVL.EntitesCounts != 0)
                    {
                        this.CreateLQDJSQBExcel(this.m_NMGLQAreaVL);
                    }

                    // Close(true) follows and saves, closes and ends Excel.
                    this.UpdateState(90, "导出林权登记申请表完毕,正在保存...");
                    ////准备保存             
                    this.Close(true);
                    this.UpdateState(100, "保存林权登记申请表完成!");
                }
            }
            catch (Exception s)
            {
                // Ends the hidden Excel process so a failed export does not leave it running, then
                // passes the exception on.
                KillTargetExcleProcess(wExcel);
                throw s;
            }
        }
        /// <summary>
        /// 导出林权登记申请表
        /// </summary>
        /// <param name="theVL"></param>
        private void CreateLQDJSQBExcel(VectorLayer theVL)
        {
            // Reads the layer's rows one at a time and writes each straight to a new card sheet
            // while the read session is open.
            theVL.StartReadProperties();
            List<string> liWords = new List<string>(33);
            string sheetname;
            // The entity count is the progress denominator. index is incremented before reporting,
            // so the last record reports 90.
            int all = theVL.EntitesCounts;
            int index = 0;
            double thisArea = 0;
            object pEntity = null;
            string[] properties;
            while ((properties = theVL.GetNextProperties(true)) != null)
            {
                // Fetches the geometry for this record's ID. It is cast below according to the
                // layer's shape type, for the coordinate text and the picture.
                pEntity = theVL.GetCoord(int.Parse(properties[0]));//获取实体对象
                //创建新sheet
                sheetname = "";
                // Field 1 of the raw row, the first attribute after the ID, names the sheet; an
                // empty value falls back to 无命名 plus the sheet count.
                sheetname += properties[1] != "" ? properties[1] : "无命名" + this.wbook.Sheets.Count;
                this.CreateCardSheet(sheetname);
                liWords.Clear();
                liWords.AddRange(properties);
                liWords.RemoveAt(0);

                //计算面积
                if (theVL.ShapeType == ShapeType.POINT)
                {
                    // Point: field 1 is a radius, area = radius² × π / 666.667.
                    thisArea = double.Parse(liWords[1]);
                    thisArea = thisArea * thisArea * Math.PI;
                    thisArea = thisArea / 666.667;
                }
                else if (theVL.ShapeType == ShapeType.LINE)
                {
                    // Line: second-to-last field times field 1, divided by 666.667.
                    thisArea = double.Parse(liWords[liWords.Count - 2]);
                    thisArea = thisArea * double.Parse(liWords[1]) / 666.667;
                }
                else
                {
                    // Other shapes use the last field divided by 666.667, then get the empty
                    // placeholder at index 1 so later indexes match the other shapes.
                    thisArea = double.Parse(liWords[liWords.Count - 1]);
                    thisArea = thisArea / 666.667;
                    liWords.Insert(1, "");
                }


                // Rounded to five decimals before it is written as a number into the area cell.
                thisArea = Math.Round(thisArea,5);

                // Row 2 gets field 28 and field 2 joined by a hyphen, the same combination used as
                // the certificate number in the Word tables.
                this.wSheet.Cells[2, 2] = liWords[28] + "-" + liWords[2]; //4个编码的序列

                this.wSheet.Cells[4, 2] = liWords[29];                    /// 小地名
                this.wSheet.Cells[4, 5] = liWords[0];                     /// 工程号
                this.wSheet.Cells[5, 2] = liWords[30];                    /// 村权益证姓名
                this.wSheet.Cells[5, 5] = liWords[28];                    /// 村权益证编码
                this.wSheet.Cells[6, 2] = liWords[31];                    /// 村权益证姓名
                // Each right box is written only when its field is exactly 是; otherwise the
                // template's own text in that cell stays.
                if (liWords[10] == "是")  ////林种 +地上权益信息
                {
                     this.wSheet.Cells[6, 5] = "林地所有权(√)";
                }
                if (liWords[11] == "是")
                {
                     this.wSheet.Cells[7, 5] = "林地使用权(√)";
                }
                if (liWords[12] == "是")
                {
                     this.wSheet.Cells[6, 6] = "林木所有权(√)";
                }
                if (liWords[13] == "是")
                {
                     this.wSheet.Cells[7, 6] = "林木使用权(√)";
                }     
                // The location here uses 组 as the unit after field 5, unlike the 社 used in the
                // Word documents.
                this.wSheet.Cells[8, 2] = liWords[3] + "镇" + liWords[4] + "村" + liWords[5] + "组";
                this.wSheet.Cells[8, 5] = liWords[0];
                this.wSheet.Cells[9, 2] = liWords[8];                     /// 农民还是领导干部 林权所在地            
                this.wSheet.Cells[9, 4] = liWords[32];                    /// 权利人身份证编号              
                this.wSheet.Cells[9, 6] = liWords[33];                    /// 权利人身份证地址
                // The computed mu value goes in as a number, not as text.
                this.wSheet.Cells[10, 2] = thisArea;                    /// 面积
                this.wSheet.Cells[10, 4] = liWords[27];                   /// 面积：公顷
                this.wSheet.Cells[10, 6] = liWords[34];                   /// 栽培株数
                this.wSheet.Cells[11, 2] = liWords[7];                    /// 起始时间
                this.wSheet.Cells[11, 4] = liWords[6];                    /// 终止时间
                this.wSheet.Cells[12, 2] = liWords[15];                   /// 共有情况
                this.wSheet.Cells[12, 4] = liWords[35];                   /// 权力人共有情况
                // The four boundary fields are prefixed with their direction and written one per
                // row, rows 13 to 16.
                this.wSheet.Cells[13, 2] = "东:" + liWords[20];           /// 东西南北,座落
                this.wSheet.Cells[14, 2] = "西:" + liWords[21];
                this.wSheet.Cells[15, 2] = "南:" + liWords[22];
                this.wSheet.Cells[16, 2] = "北:" + liWords[23];

                string filePath = "";
                if (theVL.ShapeType == ShapeType.AREA)
                {
                    // The coordinate string and the picture come from the same entity; this form
                    // uses a 245 by 145 pixel picture.
                    this.wSheet.Cells[17, 2] = "GPS坐标:" + this.GetCoordString((XArea)pEntity);
                    filePath = this.GetCoordImg((XArea)pEntity, 245, 145);
                }
                else if (theVL.ShapeType == ShapeType.LINE)
                {
                    this.wSheet.Cells[17, 2] = "GPS坐标:" + this.GetCoordString((XLine)pEntity);
                    filePath = this.GetCoordImg((XLine)pEntity, 245, 145);
                }
                else if (theVL.ShapeType == ShapeType.POINT)
                {
                    this.wSheet.Cells[17, 2] = "GPS坐标:" + this.GetCoordString((XPoint)pEntity);
                    filePath = this.GetCoordImg((XPoint)pEntity, 245, 145);
                }
                // Selecting cells from row 17, column 5 to row 17, column 6 sets where Excel
                // places the inserted picture. The picture is then nudged 1 point down and right,
                // and the temporary JPEG is deleted once embedded.
                this.wSheet.get_Range(this.wSheet.Cells[17, 5], this.wSheet.Cells[17, 6]).Select();
                Excel.Pictures pics = (Excel.Pictures)this.wSheet.Pictures(missing);
                Excel.Picture pic = pics.Insert(filePath, Type.Missing);
                pic.Select(Type.Missing);
                pics.ShapeRange.IncrementTop(1);
                pics.ShapeRange.IncrementLeft(1);
                File.Delete(filePath);

                index++;
                // Progress runs from about 20 up to 90 as index approaches the entity count.
                this.UpdateState((int)(index * 70.00 / (all)) + 20, "已导出林权登记信息:" + index);
            }
            theVL.EndReadProperties();
        }

        /// <summary>
        /// 林权登记申请表2
        /// </summary>
        /// <param name="savePath"></param>
        private void CreateLQDJSQBExcel2(string savePath)
        {
            // Same error handling as the first application form: the hidden Excel process is
            // killed on failure and the exception is passed on.
            try
            {
                this.UpdateState(10, "正在创建林权登记申请表2,请稍候...");

                // Second application-form template, filled by the overload below with rows shifted
                // up by one.
                string tmpExcelPath = AppPath + @"\CustomerFiles\NMGlqdjsqb2.xls";
                FileInfo fInfo = new FileInfo(tmpExcelPath);
                if (fInfo.Exists) fInfo.Attributes = FileAttributes.Normal;

                if (!fInfo.Exists) //模板不存在,直接返回
                {
                    MessageBox.Show("表格模板丢失，生成失败，请重新安装软件!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                else
                {
                    // The same fixed temporary copy under AppPath is reused, so an old copy is
                    // deleted before the template is copied.
                    this.excel_wordSavePath = AppPath + @"\ExcelTmp.xls";
                    if (File.Exists(this.excel_wordSavePath))
                    {
                        File.Delete(this.excel_wordSavePath);
                    }
                    fInfo.CopyTo(this.excel_wordSavePath, true);
                    this.m_CurrentState = CurrentState.ByTemplete;

                    // A new hidden Excel instance is started for this output.
                    this.wExcel = new Excel.ApplicationClass();
                    this.NewExcelProcessHandle = new System.IntPtr(this.wExcel.Application.Hwnd);//获取进程
                    this.wExcel.Visible = false;
                    this.wExcel.AlertBeforeOverwriting = false;

                    this.wExcel.Workbooks.Open(this.excel_wordSavePath, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
                    // Sheet 1 of the opened copy is cloned once per record.
                    this.tmpSheet = (Excel.Worksheet)this.wExcel.Sheets.get_Item(1); //获取模板sheet
                    this.wbooks = this.wExcel.Workbooks;
                    this.wbook = this.wbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
                    this.wSheet = (Excel.Worksheet)this.wExcel.Workbooks[1].Sheets[1];

                    this.UpdateState(20, "林权登记申请表2创建完毕,正在导出林权信息...");

                    //导出信息
                    this.excel_wordSavePath = savePath + @"_林权登记申请表2.xls";
                    // Point, line and area layers are written in that order into one workbook.
                    if (this.m_NMGLQPointVL != null && this.m_NMGLQPointVL.EntitesCounts != 0)
                    {
                        this.CreateLQDJSQBExcel2(this.m_NMGLQPointVL);
                    }
                    if (this.m_NMGLQLineVL != null && this.m_NMGLQLineVL.EntitesCounts != 0)
                    {
                        this.CreateLQDJSQBExcel2(this.m_NMGLQLineVL);
                    }
                    if (this.m_NMGLQAreaVL != null && this.m_NMGLQAreaVL.EntitesCounts != 0)
                    {
                        this.CreateLQDJSQBExcel2(this.m_NMGLQAreaVL);
                    }

                    this.UpdateState(90, "导出林权登记申请表2完毕,正在保存...");
                    ////准备保存             
                    this.Close(true);
                    this.UpdateState(100, "保存林权登记申请表2完成!");
                }
            }
            catch (Exception s)
            {
                // Kills the Excel process on failure before passing the exception on.
                KillTargetExcleProcess(wExcel);
                throw s;
            }
        }

        /// <summary>
        /// 导出林权登记申请表2
        /// </summary>
        /// <param name="theVL"></param>
        private void CreateLQDJSQBExcel2(VectorLayer theVL)
        {
            // Rows are read and written one at a time inside the layer's read session.
            theVL.StartReadProperties();
            List<string> liWords = new List<string>(33);
            string sheetname;
            int all = theVL.EntitesCounts;
            int index = 0;
            double thisArea = 0;
            object pEntity = null;
            string[] properties;
            while ((properties = theVL.GetNextProperties(true)) != null)
            {
                // Geometry for this record's ID, cast below by shape type.
                pEntity = theVL.GetCoord(int.Parse(properties[0]));//获取实体对象
                //创建新sheet
                sheetname = "";
                // Sheet name from the first attribute after the ID, or 无命名 plus the sheet count
                // when empty.
                sheetname += properties[1] != "" ? properties[1] : "无命名" + this.wbook.Sheets.Count;
                this.CreateCardSheet(sheetname);
                liWords.Clear();
                liWords.AddRange(properties);
                liWords.RemoveAt(0);

                //计算面积
                if (theVL.ShapeType == ShapeType.POINT)
                {
                    // Same three area formulas as the first application form.
                    thisArea = double.Parse(liWords[1]);
                    thisArea = thisArea * thisArea * Math.PI;
                    thisArea = thisArea / 666.667;
                }
                else if (theVL.ShapeType == ShapeType.LINE)
                {
                    thisArea = double.Parse(liWords[liWords.Count - 2]);
                    thisArea = thisArea * double.Parse(liWords[1]) / 666.667;
                }
                else
                {
                    thisArea = double.Parse(liWords[liWords.Count - 1]);
                    thisArea = thisArea / 666.667;
                    liWords.Insert(1, "");
                }


                // Five-decimal rounding, as in the other forms.
                thisArea = Math.Round(thisArea,5);

                this.wSheet.Cells[2, 2] = liWords[28] + "-" + liWords[2]; //4个编码的序列

                // Same fields as the first application form, but every row is one higher. South
                // and north share rows 12 and 13 with east and west, in column 5.
                this.wSheet.Cells[3, 2] = liWords[29];                    /// 小地名
                this.wSheet.Cells[3, 5] = liWords[0];                     /// 工程号
                this.wSheet.Cells[4, 2] = liWords[30];                    /// 村权益证姓名
                this.wSheet.Cells[4, 5] = liWords[28];                    /// 村权益证编码
                this.wSheet.Cells[5, 2] = liWords[31];                    /// 村权益证姓名
                if (liWords[10] == "是")  ////林种 +地上权益信息
                {
                    this.wSheet.Cells[5, 5] = "林地所有权(√)";
                }
                if (liWords[11] == "是")
                {
                    this.wSheet.Cells[6, 5] = "林地使用权(√)";
                }
                if (liWords[12] == "是")
                {
                    this.wSheet.Cells[5, 6] = "林木所有权(√)";
                }
                if (liWords[13] == "是")
                {
                    this.wSheet.Cells[6, 6] = "林木使用权(√)";
                }
                this.wSheet.Cells[7, 2] = liWords[3] + "镇" + liWords[4] + "村" + liWords[5] + "组";
                this.wSheet.Cells[7, 5] = liWords[0];
                this.wSheet.Cells[8, 2] = liWords[8];                     /// 农民还是领导干部 林权所在地            
                this.wSheet.Cells[8, 4] = liWords[32];                    /// 权利人身份证编号              
                this.wSheet.Cells[8, 6] = liWords[33];                    /// 权利人身份证地址
                this.wSheet.Cells[9, 2] = thisArea;                       /// 面积
                this.wSheet.Cells[9, 4] = liWords[27];                    /// 面积：公顷
                this.wSheet.Cells[9, 6] = liWords[34];                    /// 栽培株数
                this.wSheet.Cells[10, 2] = liWords[7];                    /// 起始时间
                this.wSheet.Cells[10, 4] = liWords[6];                    /// 终止时间
                this.wSheet.Cells[11, 2] = liWords[15];                   /// 共有情况
                this.wSheet.Cells[11, 4] = liWords[35];                   /// 权力人共有情况
                this.wSheet.Cells[12, 2] = "东:" + liWords[20];           /// 东西南北,座落
                this.wSheet.Cells[13, 2] = "西:" + liWords[21];
                this.wSheet.Cells[12, 5] = "南:" + liWords[22];
                this.wSheet.Cells[13, 5] = "北:" + liWords[23];

                string filePath = "";
                if (theVL.ShapeType == ShapeType.AREA)
                {
                    this.wSheet.Cells[14, 2] = "GPS坐标:" + this.GetCoordString((XArea)pEntity);
                    // This form uses a smaller 283 by 74 pixel picture.
                    filePath = this.GetCoordImg((XArea)pEntity, 283, 74);
                }
                else if (theVL.ShapeType == ShapeType.LINE)
                {
                    this.wSheet.Cells[14, 2] = "GPS坐标:" + this.GetCoordString((XLine)pEntity);
                    filePath = this.GetCoordImg((XLine)pEntity, 283, 74);
                }
                else if (theVL.ShapeType == ShapeType.POINT)
                {
                    this.wSheet.Cells[14, 2] = "GPS坐标:" + this.GetCoordString((XPoint)pEntity);
                    filePath = this.GetCoordImg((XPoint)pEntity, 283, 74);
                }
                // The picture is anchored at row 14, column 6, and the temporary file is deleted
                // after insertion.
                this.wSheet.get_Range(this.wSheet.Cells[14, 6], this.wSheet.Cells[14, 6]).Select();
                Excel.Pictures pics = (Excel.Pictures)this.wSheet.Pictures(missing);
                Excel.Picture pic = pics.Insert(filePath, Type.Missing);
                pic.Select(Type.Missing);
                pics.ShapeRange.IncrementTop(1);
                pics.ShapeRange.IncrementLeft(1);
                File.Delete(filePath);

                index++;
                // Progress uses the same 20-to-90 scale as the other Excel forms.
                this.UpdateState((int)(index * 70.00 / (all)) + 20, "已导出林权登记信息:" + index);
            }
            theVL.EndReadProperties();
        }


        /// <summary>
        /// 联户发证依双
        /// </summary>
        /// <param name="savePath"></param>
        public void CreateLHFZWTS(string savePath)
        {
            this.UpdateState(10, "正在创建林权登记现场勘验表,请稍候...");
            // Only the template's presence is checked here; the letters themselves are copied from
            // this template later.
            string path = AppPath + @"\CustomerFiles\NMGlhfzwts.doc";
            FileInfo fInfo = new FileInfo(path);
            if (fInfo.Exists) fInfo.Attributes = FileAttributes.Normal;
            if (!fInfo.Exists)
            {
                MessageBox.Show("表格模板丢失，生成失败，请重新安装软件!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            else
            {
                // Only starts Word. The letters are written later by WriteLHFZWTSWord, which
                // CreateLHSQLQDJFZFHDJB calls once per record before closing Word.
                wWord = new Word.ApplicationClass();
            }
        }

        #region Word


        /// <summary>
        /// 关闭word文档
        /// </summary>
        private void CloseWord()
        {
            // Word is quit even when no document was opened, so wWord must have been created
            // before this is called.
            if (wDocument != null)
            {
                wDocument.Close(ref missing, ref missing, ref missing);
            }
            // Quitting after closing the document ends the Word session that this generator
            // started.
            wWord.Application.Quit(ref missing, ref missing, ref missing);
            if (this.wDocument != null)
            {
                // Releasing the COM wrappers and nulling the fields, followed by a forced
                // collection, drops this code's references to the Word objects so they can be
                // freed.
                if (Marshal.IsComObject(this.wDocument)) Marshal.ReleaseComObject(this.wDocument);
                this.wDocument = null;
            }
            if (this.wWord != null)
            {
                if (Marshal.IsComObject(this.wWord)) Marshal.ReleaseComObject(this.wWord);
                this.wWord = null;
            }
            GC.Collect();
        }


        /// <summary>
        /// 联户发证依双
        /// </summary>
        /// <param name="properties"></param>
        private void WriteLHFZWTSWord(List<string> properties, List<LHInfo> liLHinfos,double area)
        {
            // One letter per record, named after field 0 and placed in the folder of
            // excel_wordSavePath.
            string path = Path.GetDirectoryName(this.excel_wordSavePath) + "\\" + properties[0] + "联户发证委托书.doc";
            // If field 0 is already in the shared list, the file gets _n before the suffix, where
            // n is how many times that name is listed. Entries added by CreateCardSheet for sheets
            // of the same name count too.
            if (this.m_ExistedSheetNames.Contains(properties[0]))
            {
                int state = 0;
                foreach (string name in this.m_ExistedSheetNames)
                {
                    if (name == properties[0])
                    {
                        state++;
                    }
                }
                path = Path.GetDirectoryName(this.excel_wordSavePath) + "\\" + properties[0] + "_" + state + "联户发证委托书.doc";
            }
            // The name is added after the check, so each further record with that name raises the
            // count used for its suffix.
            this.m_ExistedSheetNames.Add(properties[0]);
            // CreateWordDocument copies the template to that path, opens it and makes it
            // wDocument; it also adds the path to the list.
            this.CreateWordDocument(path, AppPath + @"\CustomerFiles\NMGlhfzwts.doc");

            #region 写word
            object oBookMark = Word.WdKey.wdKeyControl;
            object oUnit = Word.WdUnits.wdStory;
            oBookMark = missing;
            object oCount = 0;
            // From the document start it moves 2 lines down and types one sentence. Each value is
            // underlined and padded with spaces: town, village, community, field 2, the area in
            // mu, field 7 as a tree count, field 8 as the place name, the household count and
            // field 0 as the appointed representative.
            this.wDocument.ActiveWindow.Selection.HomeKey(ref oUnit, ref oBookMark);
            oUnit = Word.WdUnits.wdLine;
            oCount = 2;
            oCount = this.wDocument.ActiveWindow.Selection.MoveDown(ref oUnit, ref oCount, ref oBookMark);
            this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
            this.wDocument.ActiveWindow.Selection.TypeText(" " + properties[3] + " ");
            this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
            this.wDocument.ActiveWindow.Selection.TypeText(" 镇");
            this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
            this.wDocument.ActiveWindow.Selection.TypeText(" " + properties[4] + " ");
            this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
            this.wDocument.ActiveWindow.Selection.TypeText(" 村");
            this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
            this.wDocument.ActiveWindow.Selection.TypeText(" " + properties[5] + " ");
            this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
            this.wDocument.ActiveWindow.Selection.TypeText(" 社");
            this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
            this.wDocument.ActiveWindow.Selection.TypeText(" " + properties[2] + " ");
            this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
            this.wDocument.ActiveWindow.Selection.TypeText(" 宗地");
            this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
            // The area is written with default double formatting: 1.5 appears as " 1.5 ".
            this.wDocument.ActiveWindow.Selection.TypeText(" " + area + " ");
            this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
            this.wDocument.ActiveWindow.Selection.TypeText(" 亩");
            this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
            this.wDocument.ActiveWindow.Selection.TypeText(" " + properties[7] + " ");
            this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
            this.wDocument.ActiveWindow.Selection.TypeText(" 株（小地名");
            this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
            this.wDocument.ActiveWindow.Selection.TypeText(" " + properties[8] + " ");
            this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
            this.wDocument.ActiveWindow.Selection.TypeText(" ）的林权，由我们");
            this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
            // The household count is the size of liLHinfos, so a record without households states
            // 0.
            this.wDocument.ActiveWindow.Selection.TypeText(" " + liLHinfos.Count + " ");
            this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
            this.wDocument.ActiveWindow.Selection.TypeText("户共同拥有。经协商，委托");
            this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
            this.wDocument.ActiveWindow.Selection.TypeText(" " + properties[0] + " ");
            this.wDocument.ActiveWindow.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
            this.wDocument.ActiveWindow.Selection.TypeText("为我们的代表，其姓名填写在与本宗地林权相关的证册中，并领取和保管本宗地的林权证。");

            oUnit = Word.WdUnits.wdLine;
            // Goes back to the start of the current line, then 5 lines down to the first household
            // row of the template.
            this.wDocument.ActiveWindow.Selection.HomeKey(ref oUnit, ref oBookMark);
            oUnit = Word.WdUnits.wdLine;
            oCount = 5;
            oCount = this.wDocument.ActiveWindow.Selection.MoveDown(ref oUnit, ref oCount, ref oBookMark);
            for (int i = 0; i < liLHinfos.Count; i++)
            {
                // Within a row the cursor advances one character between fields; the template
                // layout depends on this.
                oCount = 1;
                if (i != 0)
                {
                    // For every nonzero multiple of 24 households, the cursor moves 5 characters
                    // right and 21 lines up to continue writing in another part of the template.
                    if (i % 24 == 0)
                    {
                        oCount = 5;
                        oUnit = Word.WdUnits.wdCharacter;
                        this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
                        oCount = 21;
                        oUnit = Word.WdUnits.wdLine;
                        this.wDocument.ActiveWindow.Selection.MoveUp(ref oUnit, ref oCount, ref oBookMark);
                    }
                }
                oUnit = Word.WdUnits.wdCharacter;
                // The number written is the zero-based index i, so the first household is numbered
                // 0.
                this.wDocument.ActiveWindow.Selection.TypeText(i + "");
                this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
                this.wDocument.ActiveWindow.Selection.TypeText(liLHinfos[i].LHName);                            //权利人姓名
                this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
                this.wDocument.ActiveWindow.Selection.TypeText(liLHinfos[i].area + "");
                this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
                this.wDocument.ActiveWindow.Selection.TypeText(liLHinfos[i].TreeType);
                this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
                this.wDocument.ActiveWindow.Selection.TypeText(liLHinfos[i].TreeCounts + "");
                this.wDocument.ActiveWindow.Selection.MoveRight(ref oUnit, ref oCount, ref oBookMark);
                this.wDocument.ActiveWindow.Selection.TypeText(liLHinfos[i].Note);
                oUnit = Word.WdUnits.wdLine;
                // After the row, the cursor moves one line down and five characters left, matching
                // the five single-character moves made between the six fields.
                this.wDocument.ActiveWindow.Selection.MoveDown(ref oUnit, ref oCount, ref oBookMark);
                oCount = 5;
                oUnit = Word.WdUnits.wdCharacter;
                this.wDocument.ActiveWindow.Selection.MoveLeft(ref oUnit, ref oCount, ref oBookMark);
            }
            #endregion

            //保存word信息
            this.wDocument.Save();
        }

        /// <summary>
        /// 创建word表格
        /// </summary>
        /// <param name="docName"></param>
        /// <param name="templetPath"></param>
        private void CreateWordDocument(string docName, string templetPath)
        {
            // If the same path was requested before in this output, the name gets _n before .doc,
            // where n counts earlier identical requests: a second a.doc becomes a_1.doc.
            // Remove(Length - 4) expects a four-character extension such as .doc.
            if (this.m_ExistedSheetNames.Contains(docName))  //已经存在
            {
                int count = 0;
                foreach (string name in this.m_ExistedSheetNames)
                {
                    if (name == docName)
                    {
                        count++;
                    }
                }
                docName = docName.Remove(docName.Length - 4) + "_" + count + ".doc";
            }
            // The possibly suffixed name is what gets recorded.
            this.m_ExistedSheetNames.Add(docName);
            FileInfo FI = new FileInfo(templetPath);
            // Resets the template's attributes; CopyTo with true then overwrites any existing file
            // at docName.
            FI.Attributes = FileAttributes.Normal;
            FI.CopyTo(docName, true);
                    // These values are passed to Documents.Open by position, so what each one
                    // controls follows its place in the call, not its variable name. Unused
                    // optionals get Missing.Value.
                    object Visible = false;
                    object readOnly = false;
                    object isOpenAutoRepair = false;
                    object obsoleteMissing = System.Reflection.Missing.Value;
                    object format = System.Reflection.Missing.Value;//0
                    object Revert = System.Reflection.Missing.Value;
                    object Format = System.Reflection.Missing.Value;
                    object obsoleteVisible = System.Reflection.Missing.Value;
                    object obsoleteOpenRead = System.Reflection.Missing.Value;
                    object passwordDocument = System.Reflection.Missing.Value;
                    object isOpenPasswordDocument = true;
                    object Encoding = System.Reflection.Missing.Value;
                    object XMLTransform = System.Reflection.Missing.Value;
                    object fileName = docName;
                    wDocument = wWord.Documents.Open(ref fileName, ref Visible, ref readOnly, ref isOpenAutoRepair, ref obsoleteMissing,
                   ref format, ref passwordDocument, ref obsoleteMissing, ref obsoleteMissing, ref obsoleteMissing, ref Encoding, ref isOpenPasswordDocument,
                   ref Revert, ref Format, ref obsoleteVisible, ref XMLTransform);

            // Activate makes this document's window the one whose ActiveWindow.Selection the
            // writers move and type into.
            wDocument.Activate();
        }
        #endregion



        /// <summary>
        /// 林权登记现场勘验表
        /// </summary>
        /// <param name="savePath"></param>
        private void CreateLQDJXCKYB(string savePath)
        {
            // This generator has no exception handler of its own; any exception from setup or
            // writing goes straight to the caller.
            this.UpdateState(10, "正在创建林权登记现场勘验表,请稍候...");

            // Template for the field survey cards, one cloned sheet per record.
            string tmpExcelPath = AppPath + @"\CustomerFiles\NMGlqdjxckyb.xls";
            FileInfo fInfo = new FileInfo(tmpExcelPath);
            if (fInfo.Exists) fInfo.Attributes = FileAttributes.Normal;

            if (!fInfo.Exists) //模板不存在,直接返回
            {
                MessageBox.Show("表格模板丢失，生成失败，请重新安装软件!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            else
            {
                // The fixed temporary copy is recreated from the template for this output.
                this.excel_wordSavePath = AppPath + @"\ExcelTmp.xls";
                if (File.Exists(this.excel_wordSavePath))
                {
                    File.Delete(this.excel_wordSavePath);
                }
                fInfo.CopyTo(this.excel_wordSavePath, true);
                this.m_CurrentState = CurrentState.ByTemplete;

                // Hidden Excel instance for this output, ended by Close after saving.
                this.wExcel = new Excel.ApplicationClass();
                this.NewExcelProcessHandle = new System.IntPtr(this.wExcel.Application.Hwnd);//获取进程
                this.wExcel.Visible = false;
                this.wExcel.AlertBeforeOverwriting = false;

                this.wExcel.Workbooks.Open(this.excel_wordSavePath, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
                // Sheet 1 of the opened copy is the card model.
                this.tmpSheet = (Excel.Worksheet)this.wExcel.Sheets.get_Item(1); //获取模板sheet
                this.wbooks = this.wExcel.Workbooks;
                this.wbook = this.wbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
                this.wSheet = (Excel.Worksheet)this.wExcel.Workbooks[1].Sheets[1];

                this.UpdateState(20, "林权登记现场勘验表创建完毕,正在导出林权信息...");

                //导出信息
                this.excel_wordSavePath = savePath + @"_林权登记现场勘验表.xls";
                // Point, line and area records are written into one workbook in that order.
                if (this.m_NMGLQPointVL != null && this.m_NMGLQPointVL.EntitesCounts != 0)
                {
                    this.CreateLQDJXCKYB(this.m_NMGLQPointVL);
                }
                if (this.m_NMGLQLineVL != null && this.m_NMGLQLineVL.EntitesCounts != 0)
                {
                    this.CreateLQDJXCKYB(this.m_NMGLQLineVL);
                }
                if (this.m_NMGLQAreaVL != null && this.m_NMGLQAreaVL.EntitesCounts != 0)
                {
                    this.CreateLQDJXCKYB(this.m_NMGLQAreaVL);
                }

                // Close(true) follows, which also deletes ExcelTmp.xls.
                this.UpdateState(90, "导出林权登记现场勘验表完毕,正在保存...");
                ////准备保存             
                this.Close(true);
                this.UpdateState(100, "保存林权登记现场勘验表完成!");
            }
        }


        /// <summary>
        /// Writes one field survey card per record of the layer. Geometry lookup, sheet naming and
        /// area formulas are the same as in the application forms, but the cell layout differs.
        /// </summary>
        private void CreateLQDJXCKYB(VectorLayer theVL)
        {
            theVL.StartReadProperties();
            List<string> liWords = new List<string>(33);
            string sheetname;
            int all = theVL.EntitesCounts;
            int index = 0;
            double thisArea = 0;
            object pEntity = null;
            string[] properties;
            while ((properties = theVL.GetNextProperties(true)) != null)
            {
                // Geometry for this record's ID, used for the coordinate text and the picture.
                pEntity = theVL.GetCoord(int.Parse( properties[0]));//获取实体对象
                //创建新sheet
                sheetname = "";
                // Sheet name from the first attribute after the ID, or 无命名 with the current sheet
                // count.
                sheetname += properties[1] != "" ? properties[1] : "无命名" + this.wbook.Sheets.Count;
                this.CreateCardSheet(sheetname);
                liWords.Clear();
                liWords.AddRange(properties);
                liWords.RemoveAt(0);

                //计算面积
                if (theVL.ShapeType == ShapeType.POINT)
                {
                    // Point radius formula, π × r² / 666.667.
                    thisArea = double.Parse(liWords[1]);
                    thisArea = thisArea * thisArea * Math.PI;
                    thisArea = thisArea / 666.667;
                }
                else if (theVL.ShapeType == ShapeType.LINE)
                {
                    // Line: second-to-last field times field 1, divided by 666.667.
                    thisArea = double.Parse(liWords[liWords.Count - 2]);
                    thisArea = thisArea * double.Parse(liWords[1]) / 666.667;
                }
                else
                {
                    // Area: last field divided by 666.667, followed by the index-1 placeholder.
                    thisArea = double.Parse(liWords[liWords.Count - 1]);
                    thisArea = thisArea / 666.667;
                    liWords.Insert(1, "");
                }


                // Five-decimal rounding before the value is written with its unit.
                thisArea = Math.Round(thisArea,5);

                // Copied to an array so the cells below index it directly. Indexes count from the
                // first attribute after the ID, with the placeholder at 1 for area layers.
                string[] pro = liWords.ToArray();
                this.wSheet.Cells[2, 2] = pro[2];
                this.wSheet.Cells[3, 2] = pro[9];
                this.wSheet.Cells[3, 6] = pro[0];
                // Each right box is written only when its field is exactly 是.
                if (pro[10] == "是")
                {
                    this.wSheet.Cells[4, 2] = "林地所有权(√)";
                }
                if (pro[11] == "是")
                {
                    this.wSheet.Cells[4, 4] = "林地使用权(√)";
                }
                if (pro[12] == "是")
                {
                    this.wSheet.Cells[5, 2] = "林木所有权(√)";
                }
                if (pro[13] == "是")
                {
                    this.wSheet.Cells[5, 4] = "林木使用权(√)";
                }
                // Field 14 goes to column 2 when it is one of the four listed kinds and to column
                // 7 otherwise, so exactly one of those two cells is filled.
                if (pro[14] == "自留地" || pro[14] == "退耕还林" || pro[14] == "承包" || pro[14] == "流转")
                {
                    this.wSheet.Cells[6, 2] = pro[14];
                }
                else
                {
                    this.wSheet.Cells[6, 7] = pro[14];
                }
                this.wSheet.Cells[7, 2] = pro[3] + " 镇 " + pro[4] + " 村 " + pro[5] + " 社";
                this.wSheet.Cells[7, 6] = pro[8];
                // Year, area and tree count are written as text with their units appended: an area
                // of 1.5 becomes "1.5 亩".
                this.wSheet.Cells[8, 2] = pro[15] + " 年";
                this.wSheet.Cells[8, 4] = thisArea + " 亩";
                this.wSheet.Cells[8, 7] = pro[7] + " 株";
                this.wSheet.Cells[9, 2] = pro[6];
                // Fields 16 to 19 fill the direction cells in rows 10 and 11, and fields 20 to 23
                // fill the boundary lines in rows 14 to 17.
                this.wSheet.Cells[10, 3] = "东:" + pro[16];
                this.wSheet.Cells[10, 6] = "南:" + pro[17];
                this.wSheet.Cells[11, 1] = "西:" + pro[18];
                this.wSheet.Cells[11, 3] = "北:" + pro[19];
                this.wSheet.Cells[14, 1] = "东界:" + pro[20];
                this.wSheet.Cells[15, 1] = "西界:" + pro[21];
                this.wSheet.Cells[16, 1] = "南界:" + pro[22];
                this.wSheet.Cells[17, 1] = "北界:" + pro[23];

                string filePath = "";
                if (theVL.ShapeType == ShapeType.AREA)
                {
                    // The coordinate list is written into row 18, column 1, prefixed with GPS坐标.
                    this.wSheet.Cells[18, 1] = "GPS坐标:" + this.GetCoordString((XArea)pEntity);
                    filePath = this.GetCoordImg((XArea)pEntity, 199, 229);
                }
                else if (theVL.ShapeType == ShapeType.LINE)
                {
                    this.wSheet.Cells[18, 1] = "GPS坐标:" + this.GetCoordString((XLine)pEntity);
                    filePath = this.GetCoordImg((XLine)pEntity, 199, 229);
                }
                else if (theVL.ShapeType == ShapeType.POINT)
                {
                    this.wSheet.Cells[18, 1] = "GPS坐标:" + this.GetCoordString((XPoint)pEntity);
                    filePath = this.GetCoordImg((XPoint)pEntity, 199, 229);
                }
                // The picture is anchored at the range from row 15, column 6 to row 21, column 8,
                // and uses a 199 by 229 pixel image.
                this.wSheet.get_Range(this.wSheet.Cells[15, 6], this.wSheet.Cells[21, 8]).Select();
                Excel.Pictures pics = (Excel.Pictures)this.wSheet.Pictures(missing);
                Excel.Picture pic = pics.Insert(filePath, Type.Missing);
                pic.Select(Type.Missing);
                pics.ShapeRange.IncrementTop(1);
                pics.ShapeRange.IncrementLeft(1);
                File.Delete(filePath);

                index++;
                // Progress rises toward 90 as records are written.
                this.UpdateState((int)(index * 70.00 / (all)) + 20, "已导出林权登记信息:" + index);
            }
            theVL.EndReadProperties();
        }

        /// <summary>
        /// 生成多边形的线图片xCoord
        /// </summary>
        /// <param name="theArea"></param>
        /// <returns></returns>
        private string GetCoordImg(XArea theArea, int width, int height)
        {
            // GetFullCanvasCParams fills cParams so that the shape's bounding box fits the width
            // by height canvas. ClientToScreen then maps each ring vertex to a pixel position.
            CoordConvertParams cParams = new CoordConvertParams();
            EdgeBox mbr = theArea.MBR;
            Rectangle showRect = new Rectangle(0, 0, width, height);
            VectorLayer.GetFullCanvasCParams(ref cParams, ref mbr, showRect);

            Image myImg = new Bitmap(width, height);
            Pen pen = new Pen(System.Drawing.Color.Black);
            SolidBrush brush = new SolidBrush(System.Drawing.Color.LightGreen);
            Graphics g;
            g = Graphics.FromImage(myImg);
            g.Clear(System.Drawing.Color.White);
            // Only the outer ring of each island is drawn, filled light green and outlined in
            // black on a white background; inner rings are not drawn.
            foreach (XIsland island in theArea.Islands)
            {
                Point[] tempPoints;
                tempPoints = new Point[island.OutRing.Count];
                for (int i = 0; i < island.OutRing.Count; i++)
                {
                    tempPoints[i] = VectorLayer.ClientToScreen(cParams, island.OutRing[i].X, island.OutRing[i].Y);
                }
                g.FillPolygon(brush, tempPoints);
                g.DrawPolygon(pen, tempPoints);
            }
            // Graphics, pen and brush are disposed before the bitmap is saved, since drawing is
            // finished.
            g.Dispose();
            pen.Dispose();
            brush.Dispose();
            // All three overloads save to excel_wordSavePath plus .jpg, one fixed file per output.
            // Each picture must be inserted before the next call overwrites it, and the callers
            // delete it right after inserting.
            myImg.Save(this.excel_wordSavePath + ".jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
            myImg.Dispose();
            return this.excel_wordSavePath + ".jpg";
        }

        /// <summary>
        /// 生成线状地物图片
        /// </summary>
        /// <param name="theArea"></param>
        /// <returns></returns>
        private string GetCoordImg(XLine theLine, int width, int height)
        {
            // The same bounding-box fit as for areas, applied to the line's extent.
            CoordConvertParams cParams = new CoordConvertParams();
            EdgeBox mbr = theLine.MBR;
            Rectangle showRect = new Rectangle(0, 0, width, height);
            VectorLayer.GetFullCanvasCParams(ref cParams, ref mbr, showRect);

            Image myImg = new Bitmap(width, height);
            Pen pen = new Pen(System.Drawing.Color.Black);
            Graphics g;
            g = Graphics.FromImage(myImg);
            g.Clear(System.Drawing.Color.White);
            // Each part is drawn as an open polyline in black, with no fill.
            foreach (XPart part in theLine.Parts)
            {
                Point[] tempPoints;
                tempPoints = new Point[part.Points.Count];
                for (int i = 0; i < part.Points.Count; i++)
                {
                    tempPoints[i] = VectorLayer.ClientToScreen(cParams, part.Points[i].X, part.Points[i].Y);
                }
                // DrawLines needs at least two points per part; parts are drawn in the order
                // stored.
                g.DrawLines(pen, tempPoints);
            }
            g.Dispose();
            pen.Dispose();
            // Written to the same temporary JPEG path as the other overloads.
            myImg.Save(this.excel_wordSavePath + ".jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
            myImg.Dispose();
            return this.excel_wordSavePath + ".jpg";
        }

        /// <summary>
        /// 生成点状地物图片
        /// </summary>
        /// <param name="theArea"></param>
        /// <returns></returns>
        private string GetCoordImg(XPoint thePoint, int width, int height)
        {
            // A point has no extent to fit, so no coordinate conversion is done.
            Image myImg = new Bitmap(width, height);
            Pen pen = new Pen(System.Drawing.Color.Black);
            Graphics g;
            g = Graphics.FromImage(myImg);
            g.Clear(System.Drawing.Color.White);
            // A 20-pixel circle is drawn at the canvas centre: for a 245 by 145 canvas its box
            // starts at (112, 62).
            g.FillEllipse(Brushes.LightGreen, new Rectangle(width / 2 - 10, height / 2 - 10, 20, 20));
            g.Dispose();
            pen.Dispose();
            // Same temporary path as the other overloads; the caller deletes it after inserting.
            myImg.Save(this.excel_wordSavePath + ".jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
            myImg.Dispose();
            return this.excel_wordSavePath + ".jpg";
        }

        /// <summary>
        /// 获得边界坐标耨紧
        /// </summary>
        /// <param name="theArea"></param>
        /// <returns></returns>
        private string GetCoordString(XArea theArea)
        {
            // Vertices of every outer ring are converted from radians to degrees and appended as
            // (x,y), with five decimals and a comma after each pair: X = 2.0 becomes 114.59156.
            string coordString = "";
            double dx = 0;
            double dy = 0;
            foreach (XIsland island in theArea.Islands)
            {
                foreach (XCoord xintCoord in island.OutRing)
                {
                    // Multiplying by 180 / π treats the stored coordinates as radians.
                    dx = xintCoord.X * 180 / Math.PI;
                    dy = xintCoord.Y * 180 / Math.PI;
                    coordString += "(" + dx.ToString("f5") + "," + dy.ToString("f5") + "),";
                }
            }
            return coordString;
        }

        /// <summary>
        /// 获得线坐标串
        /// </summary>
        /// <param name="theLine"></param>
        /// <returns></returns>
        private string GetCoordString(XLine theLine)
        {
            // Same format as the area version, over the points of every part in order.
            string coordString = "";
            double dx = 0;
            double dy = 0;
            foreach (XPart part in theLine.Parts)
            {
                foreach (XCoord xintCoord in part.Points)
                {
                    // Radians to degrees, five decimals per value.
                    dx = xintCoord.X * 180 / Math.PI;
                    dy = xintCoord.Y * 180 / Math.PI;
                    coordString += "(" + dx.ToString("f5") + "," + dy.ToString("f5") + "),";
                }
            }
            return coordString;
        }

        /// <summary>
        /// 获得边界坐标耨紧
        /// </summary>
        /// <param name="theArea"></param>
        /// <returns></returns>
        private string GetCoordString(XPoint tPoint)
        {
            string coordString = "";
            double x = 0;
            double y = 0;
            // A single pair, still followed by a comma like the other overloads.
            x = tPoint.Coord.X * 180 / Math.PI;
            y = tPoint.Coord.Y * 180 / Math.PI;
            coordString += "(" + x.ToString("f5") + "," + y.ToString("f5") + "),";
            return coordString;
        }


        /// <summary>
        /// Copies the template sheet into a new card sheet, makes it wSheet and gives it a name
        /// that is unique within the current output.
        /// </summary>
        private void CreateCardSheet(string sheetName)
        {
            // With a single sheet, the copy is placed right after the template sheet, and any
            // error in that branch is swallowed, leaving wSheet unchanged. Otherwise the copy goes
            // after the current card, so cards appear in the order records are written.
            if (this.wExcel.Sheets.Count == 1)
            {
                try
                {
                    this.tmpSheet.Copy(missing, this.tmpSheet);
                    this.wSheet = (Excel.Worksheet)this.tmpSheet.Next;
                }
                catch (Exception)
                {
                }
            }
            else
            {
                this.tmpSheet.Copy(missing, this.wSheet);
                this.wSheet = (Excel.Worksheet)this.wSheet.Next;
            }

            // The name is cleaned before counting, so names that differ only in replaced
            // characters, such as a/b and a?b, count as the same name.
            sheetName = MakeValidSheetName(sheetName, "");
            int count = 0;
            foreach (string name in this.m_ExistedSheetNames)
            {
                // Comparison ignores case: three records named a, A and a become sheets a, A_1 and
                // a_2.
                if (string.Equals(name, sheetName, StringComparison.OrdinalIgnoreCase))
                {
                    count++;
                }
            }
            if (count > 0)
            {
                // The suffixed name is cleaned again so that name plus suffix still fits the
                // length limit.
                this.wSheet.Name = MakeValidSheetName(sheetName, "_" + count);
            }
            else
            {
                this.wSheet.Name = sheetName;
            }
            // The unsuffixed name is stored, so its count keeps rising with each repeat.
            this.m_ExistedSheetNames.Add(sheetName);
        }
        /// <summary>
        /// Replaces the characters Excel forbids in sheet names with underscores, then trims the
        /// name so that name plus suffix fits Excel's 31-character limit: a 40-character name with
        /// suffix _2 keeps 29 characters.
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
        /// 关闭文件
        /// </summary>
        private void Close(bool needDelete)
        {
            // Errors while saving or releasing are shown in a message box and not rethrown, so the
            // calling generator goes on to report 100.
            try
            {
                if (needDelete) //准备删掉空白的sheet
                {
                    // With needDelete, wSheet is pointed back at sheet 1 before saving; SaveAs on
                    // a sheet saves its whole workbook under the output path.
                    this.wSheet = (Excel.Worksheet)this.wExcel.Sheets.get_Item(1);
                }
                // Turning alerts off lets SaveAs replace an existing output file without asking.
                this.wExcel.DisplayAlerts = false;
                this.wSheet.SaveAs(this.excel_wordSavePath, missing, missing, missing, missing, missing, missing, missing, missing, missing);
                this.wSheet.Visible = Excel.XlSheetVisibility.xlSheetVisible;
                this.wExcel.DisplayAlerts = false;
                if (needDelete)
                {
                    // Sheet 1 is deleted only when another sheet remains, because a workbook must
                    // keep at least one sheet. The workbook is then saved again so the file on
                    // disk no longer contains it.
                    if (this.wExcel.Sheets.Count > 1)
                    {
                        this.wSheet.Delete();
                        this.wExcel.Workbooks[1].Save();
                    }
                }
                // Closes every open workbook in this Excel instance before the process is ended.
                this.wExcel.Workbooks.Close();

                //资源释放
                KillTargetExcleProcess(wExcel);
                // Releases the COM wrapper after the process is gone, and the field is cleared so
                // later calls cannot reuse it.
                if (Marshal.IsComObject(this.wExcel)) Marshal.ReleaseComObject(this.wExcel);
                this.wExcel = null;
                GC.Collect();

                //删除模板文件
                if (this.m_CurrentState == CurrentState.ByTemplete)
                {
                    // The temporary template copy under AppPath is deleted only for template-based
                    // workbooks.
                    if (File.Exists(AppPath + @"\ExcelTmp.xls"))
                    {
                        File.Delete(AppPath + @"\ExcelTmp.xls");
                    }
                }
            }
            catch (Exception s)
            {
                // Stack trace and message are shown together in one box.
                MessageBox.Show(s.StackTrace + s.Message);
            }
        }
        /// <summary>
        /// 杀死进程
        /// </summary>
        /// <param name="targetExcel"></param>
        private void KillTargetExcleProcess(Excel.Application targetExcel)
        {
            // Maps the Excel window handle to its process ID through GetWindowThreadProcessId,
            // then kills that process, ending the hidden instance directly instead of waiting for
            // it to exit.
            int processId = 0;
            IntPtr t = new System.IntPtr(targetExcel.Application.Hwnd);//获取进程
            GetWindowThreadProcessId(t, out processId);
            // GetProcessById throws if no process with that ID is running.
            System.Diagnostics.Process myProcess = Process.GetProcessById(processId);

            ///将进程杀死
            if (myProcess.Handle != System.IntPtr.Zero)
            {
                myProcess.Kill();
            }
        }

        #region 更新删除
        /// <summary>
        /// 更新数据（ID改变时）
        /// </summary>
        /// <param name="oldID"></param>
        /// <param name="newID"></param>
        /// <param name="liDTs"></param>
        public static void rxf_RebuildXrwEntity(int oldID, int newID, List<DataTable> liDTs)
        {
            // Only the first DataTable named NMGLHINFO is changed. Its rows whose first column,
            // compared as text, equals oldID get newID; the method returns after that table.
            for (int i = 0; i < liDTs.Count; i++)
            {
                if (liDTs[i].TableName == "NMGLHINFO")
                {
                    for (int j = 0; j < liDTs[i].Rows.Count; j++)
                    {
                        // Both sides are compared as strings, so a stored 5 matches oldID 5
                        // whatever the column's type.
                        if ( liDTs[i].Rows[j][0].ToString() == oldID.ToString() )
                        {
                            liDTs[i].Rows[j][0] = newID;
                        }
                    }
                    return;
                }
            }
        }
        /// <summary>
        /// 删除数据（OID删除时）
        /// </summary>
        /// <param name="id"></param>
        /// <param name="liDTs"></param>
        public static void rxf_DeleteXrwEntity(int id, List<DataTable> liDTs)
        {
            // Removes rows of the NMGLHINFO table whose first column is empty or equals id; other
            // tables are left untouched.
            for (int i = 0; i < liDTs.Count; i++)
            {
                if (liDTs[i].TableName == "NMGLHINFO")
                {
                    for (int j = 0; j < liDTs[i].Rows.Count; j++)
                    {
                        if (liDTs[i].Rows[j][0].ToString() == "" ||
                            liDTs[i].Rows[j][0].ToString() == id.ToString())
                        {
                            // The j-- before the loop's increment keeps the index on the row that
                            // moved up into the removed position, so consecutive matching rows are
                            // all removed.
                            liDTs[i].Rows.RemoveAt(j--);
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// 更新数据（生成多库时）
        /// </summary>
        /// <param name="liDTs"></param>
        public static void ClearInEffectRecord(List<DataTable> liDTs)
        {
            // Drops only rows with an empty first column from the NMGLHINFO table; other tables
            // are ignored, and the method stops after the first table with that name.
            for (int i = 0; i < liDTs.Count; i++)
            {
                if (liDTs[i].TableName == "NMGLHINFO")
                {
                    for (int j = 0; j < liDTs[i].Rows.Count; j++)
                    {
                        if (liDTs[i].Rows[j][0].ToString() == "" )
                        {
                            // Same index adjustment as in the delete method, so adjacent empty
                            // rows are all removed.
                            liDTs[i].Rows.RemoveAt(j--);
                        }
                    }
                    return;
                }
            }
        }
        #endregion


        #region 数据查询
        /// <summary>
        /// 计算线的面积
        /// </summary>
        /// <param name="theLine"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        private double GetLineArea(XLine theLine, double width)
        {
            double dArea = 0;
            foreach (XPart part in theLine.Parts)
            {
            }
            return dArea;
        }
        private double GetPPDis(XCoord p1, XCoord p2)
        {
            double dis = 0;
            return dis;
        }
        #endregion
    }
}
