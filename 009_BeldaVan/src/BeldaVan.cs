/*
 * Exports medium-voltage ledger workbooks from vector layers into Excel through COM interop.
 * CreateXExcel stores the layers. For each output it copies a template from AppPath\CustomerFiles
 * to a path built from savePath, opens the copy in a hidden Excel instance, fills it, and calls
 * Close, which saves, kills the Excel process and releases the COM object. The line ledger writes
 * one row per line entity onto the template sheet. The device ledger first gathers each layer's
 * device points, then copies the template sheet into one card per device, folding devices at the
 * same coordinate into that card and out of their own lists. Progress goes out through the
 * UpdateStated event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Excel = Microsoft.Office.Interop.Excel;
namespace BeldaVan
{
    /// <summary>
    /// 江北区中压台帐功能
    /// </summary>

    public class BeldaVan
    {
        /// <summary>
        /// 定义状态委托类型
        /// </summary>
        /// <param name="state">进度百分比</param>
        /// <param name="text">表明进度状态的字符串</param>
        public delegate void UpdateStatedHandle(int state, String text);

        /// <summary>
        /// 状态委托
        /// </summary>
        private UpdateStatedHandle updateStated;

        /// <summary>
        /// 状态委托事件
        /// </summary>
        public event UpdateStatedHandle UpdateStated
        {
            // Synchronized accessors lock the instance, so handlers added or removed from several
            // threads at once are not lost from the multicast delegate.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                updateStated += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                updateStated -= value;
            }
        }

        /// <summary>
        /// 更新状态,并产生相应的事件触发(没必须是多线程,单线程也可更新状态事件)
        /// </summary>
        /// <param name="state"></param>
        /// <param name="text"></param>
        private void UpdateState(int state, String text)
        {
            // Handlers run synchronously on the calling thread. The delegate is null while no
            // handler is subscribed, hence the check.
            if (updateStated != null)
                updateStated(state, text);
        }

        #region 初始变量

        /// <summary>
        /// Passed for every optional parameter of the Excel COM calls, so Excel uses its own
        /// default for each.
        /// </summary>
        private Object missing = System.Reflection.Missing.Value;
        /// <summary>
        /// Set by CreateXExcel before each Create*Excel call. The template is copied to this path
        /// and Close saves to it, so it must not change between those two steps.
        /// </summary>
        private string excelSavePath = "";
        private bool isFirstSheet = true;
        /// <summary>
        /// These Excel objects are shared by the create methods, the fill methods and Close. Each
        /// create call replaces them with a fresh Excel instance.
        /// </summary>
        private Excel.Application wExcel;
        private Excel.Workbooks wbooks;
        private Excel.Workbook wbook;
        private string lastSheet = "";
        private Excel.Worksheet wSheet;
        /// <summary>
        /// First sheet of the opened template copy, captured in CreatePointExcel. CreateCardSheet
        /// copies it once per card, and Close(true) deletes the first sheet so only the cards
        /// remain.
        /// </summary>
        private Excel.Worksheet tmpSheet;
        private Excel.Range wRange;

        public string AppPath = "";

        /// <summary>
        /// Layers handed in by CreateXExcel. Any of them may be null, and every reader checks for
        /// null before use, except the card loops, which only run when the matching list has
        /// points.
        /// </summary>
        private ZenroLor.VectorLayer m_PowerLineVL;
        private ZenroLor.VectorLayer m_BianYaQiVL;
        private ZenroLor.VectorLayer m_DianFangVL;
        private ZenroLor.VectorLayer m_KaiGuanVL;
        private ZenroLor.VectorLayer m_JLBiaoVL;
        private ZenroLor.VectorLayer m_JLGuiVL;
        private ZenroLor.VectorLayer m_PeiWangVL;
        private ZenroLor.VectorLayer m_XSSBVL;

        /// <summary>
        /// Only ByTemplete is assigned in this class. Close deletes AppPath\ExcelTmp.xls when it
        /// sees that state.
        /// </summary>
        private enum CurrentState : byte
        {
            Normal = 0x01,
            ByMacro = 0x02,
            ByTemplete = 0x03
        }
        private CurrentState m_CurrentState = CurrentState.Normal;

        /// <summary>
        /// Base names of every card sheet created so far, before any "_n" suffix. CreateCardSheet
        /// counts case-insensitive matches here to number duplicates.
        /// </summary>
        private List<String> m_ExistedSheetNames = new List<string>();

        // 用于统计Excel转换的数值列表,这个数值用于确定杀死那个进程
        public IntPtr NewExcelProcessHandle = new IntPtr(0);

        /// <summary>
        /// Device points per layer, filled in the first phase of CreatePowerPointCard.
        /// GetTheSameCoordPoints removes points from these lists when they are folded into another
        /// card, so each point ends up on at most one card of its own.
        /// </summary>
        List<ZenroLor.XPoint> liBianYaQi = new List<ZenroLor.XPoint>();
        List<ZenroLor.XPoint> liDianFang = new List<ZenroLor.XPoint>();
        List<ZenroLor.XPoint> liKaiGuan = new List<ZenroLor.XPoint>();
        List<ZenroLor.XPoint> liJLBiao = new List<ZenroLor.XPoint>();
        List<ZenroLor.XPoint> liJLGuii = new List<ZenroLor.XPoint>();
        List<ZenroLor.XPoint> liPeiWang = new List<ZenroLor.XPoint>();
        List<ZenroLor.XPoint> liXSSB = new List<ZenroLor.XPoint>();
        #endregion

        /// <summary>
        /// Win32 call that writes the ID of the process owning a window into ID.
        /// KillTargetExcleProcess uses it to find the Excel process from the application's window
        /// handle.
        /// </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowThreadProcessId(IntPtr hwnd, out int ID);

        /// <summary>
        /// 生成cel
        /// </summary>
        /// <param name="savePath"></param>
        public void CreateXExcel(String savePath,
            ZenroLor.VectorLayer powerLineVL, ZenroLor.VectorLayer bianYaQiVL, ZenroLor.VectorLayer dianFangVL,
            ZenroLor.VectorLayer kaiGuanVL, ZenroLor.VectorLayer jlBiaoVL, ZenroLor.VectorLayer jlGuiVL,
            ZenroLor.VectorLayer peiWangVL, ZenroLor.VectorLayer xxsbVL)
        {
            // Stored in fields because the fill methods and FindAndRecord read the layers directly
            // instead of taking them as parameters.
            m_PowerLineVL = powerLineVL;
            m_BianYaQiVL = bianYaQiVL;
            m_DianFangVL = dianFangVL;
            m_KaiGuanVL = kaiGuanVL;
            m_JLBiaoVL = jlBiaoVL;
            m_JLGuiVL = jlGuiVL;
            m_PeiWangVL = peiWangVL;
            m_XSSBVL = xxsbVL;
            // The cable ledger is produced only when a line layer is given. The device ledger
            // below is always attempted.
            if (m_PowerLineVL != null)
            {
                // 创建线路台账
                String rName1 = AppPath + @"\CustomerFiles\HZLine.xls";
                excelSavePath = savePath + "中压电缆台账表.xls";
                CreateLineExcel(rName1);
            }
            // excelSavePath is overwritten here, after the line ledger has already been saved and
            // closed, so the two outputs go to different files.
            String rName2 = AppPath + @"\CustomerFiles\HZPoint.xls";
            excelSavePath = savePath + "中压设备台账表.xls";
            CreatePointExcel(rName2);
        }



        /// <summary>
        /// 创建线路-设备图例列表
        /// </summary>
        /// <param name="powerLinePath"></param>
        private void CreateLineExcel(String powerLinePath)
        {
            //路径检查
            FileInfo finfo = new FileInfo(powerLinePath);

            // 如果模板不存在
            if (!finfo.Exists)
            {
                // With no template nothing is copied and no Excel instance is started. The method
                // returns, and CreateXExcel still goes on to the device ledger.
                MessageBox.Show("表格模板丢失，生成失败，请重新安装软件!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Resets the template's attributes, so the copy made from it is not created read-only
            // and Excel can save over it.
            finfo.Attributes = FileAttributes.Normal;

            // 删除ExcelTmp.xls文件,屏蔽掉2007对模板的编辑
            if (System.IO.File.Exists(AppPath + "\\ExcelTmp.xls"))
            {
                // Removes any leftover ExcelTmp.xls before Excel starts. Close deletes the same
                // file again after this run.
                System.IO.File.Delete(AppPath + "\\ExcelTmp.xls");
            }

            // 拷贝模板
            finfo.CopyTo(excelSavePath, true);
            
            // Marks that this run works from a template, so Close knows to delete ExcelTmp.xls.
            m_CurrentState = CurrentState.ByTemplete;
            //----------------------------------------从模板中创建excel并输出
            wExcel = new Excel.ApplicationClass();;
            // Keeps the window handle of this Excel instance in the public field.
            // KillTargetExcleProcess reads the handle again from the application itself.
            NewExcelProcessHandle = new IntPtr(wExcel.Hwnd);
            wExcel.Visible = false;
            wExcel.AlertBeforeOverwriting = false;
            // Opens the copy at excelSavePath, never the template itself, so the installed
            // template stays unchanged.
            wExcel.Workbooks.Open(excelSavePath, missing, missing, missing, missing,
               missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            wbooks = wExcel.Workbooks;
            // Adds a blank workbook with one worksheet. The opened copy stays at Workbooks[1],
            // which the next line relies on.
            wbook = wbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
            // CreatePowerLineList writes its rows into this first sheet of the template copy.
            wSheet = (Excel.Worksheet)wExcel.Workbooks[1].Sheets[1];
            CreatePowerLineList();
            UpdateState(100, "正在保存电缆台账数据表...");
            //保存excel
            Close(false);
        }

        /// <summary>
        /// 创建设备-点表
        /// </summary>
        /// <param name="pointPath"></param>
        private void CreatePointExcel(String pointPath)
        {
            //路径检查
            FileInfo finfo = new FileInfo(pointPath);

            // 如果模板不存在
            if (!finfo.Exists)
            {
                MessageBox.Show("表格模板丢失，生成失败，请重新安装软件!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            finfo.Attributes = FileAttributes.Normal;

            // 删除ExcelTmp.xls文件,屏蔽掉2007对模板的编辑
            if (System.IO.File.Exists(AppPath + "\\ExcelTmp.xls"))
            {
                System.IO.File.Delete(AppPath + "\\ExcelTmp.xls");
            }

            // 拷贝模板
            finfo.CopyTo(excelSavePath, true);
            m_CurrentState = CurrentState.ByTemplete;

            //----------------------------------------从模板中创建excel并输出
            wExcel = new Excel.ApplicationClass();
            NewExcelProcessHandle = new IntPtr(wExcel.Hwnd);
            wExcel.Visible = false;
            wExcel.AlertBeforeOverwriting = false;
            wExcel.Workbooks.Open(excelSavePath, missing, missing, missing, missing,
               missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
            // Captured before the blank workbook is added, so it names the first sheet of the
            // opened template copy, which every card is cloned from.
            tmpSheet = (Excel.Worksheet)wExcel.Sheets.get_Item(1);

            wbooks = wExcel.Workbooks;
            wbook = wbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
            wSheet = (Excel.Worksheet)wExcel.Workbooks[1].Sheets[1];
            // Fills all device cards. Close(true) then drops the template sheet.
            CreatePowerPointCard();

            //保存excel
            UpdateState(100, "正在保存中压设备台账数据表...");
            // true makes Close delete the template sheet and re-save Workbooks[1].
            Close(true);
        }
        /// <summary>
        /// Builds the device ledger in two phases. Phase one reads every existing entity coordinate
        /// from each non-null layer into its list. Phase two walks the lists in a fixed order: 电房,
        /// 箱式设备, 变压器, 配网, 计量柜, 计量表, 开关. For each device it creates a card sheet, writes the
        /// device's properties, and calls FindAndRecord for devices sharing its coordinate. Those
        /// devices are written onto the current card and removed from their lists. The order
        /// therefore decides which card absorbs a device: a 开关 at a 电房's coordinate appears on that
        /// 电房's card and gets no 开关 card of its own.
        /// </summary>
        private void CreatePowerPointCard()
        {
            String[] properties = new string[1];
            String tSheetName = "";

            // 获取变压器的坐标
            ZenroLor.XCoord tCoord = new ZenroLor.XCoord();
            // Shared by all seven read loops. Each loop only exits once this is null, so every
            // following layer starts its reads with null.
            object NextEntityInfo = null;

            // ===============================  生成台账开始  =================================
            // 变压器
            UpdateState(0, "正在分析变压器文件");
            if (m_BianYaQiVL != null)
            {
                // Reads until the layer returns null. A point that fails the XPoint cast throws
                // out of the method.
                while (true)
                {
                    m_BianYaQiVL.GetNextExistEntityCoord(ref NextEntityInfo);
                    if (NextEntityInfo == null)
                        break;
                    liBianYaQi.Add((ZenroLor.XPoint)NextEntityInfo);
                }
            }
            // The phase-one progress values are fixed. 100 * 20 / 100 gives 20, and the later
            // steps report 30, 40, 60, 70, 80 and finally 100.
            UpdateState(100 * 20 / 100, "正在分析电房文件");
            // 电房
            if (m_DianFangVL != null)
            {
                while (true)
                {
                    m_DianFangVL.GetNextExistEntityCoord(ref NextEntityInfo);
                    if (NextEntityInfo == null)
                        break;
                    liDianFang.Add((ZenroLor.XPoint)NextEntityInfo);
                }
            }

            UpdateState(100 * 30 / 100, "正在分析计量表文件");
            // 计量表
            if (m_JLBiaoVL != null)
            {
                while (true)
                {
                    m_JLBiaoVL.GetNextExistEntityCoord(ref NextEntityInfo);
                    if (NextEntityInfo == null)
                        break;
                    liJLBiao.Add((ZenroLor.XPoint)NextEntityInfo);
                }
            }
            UpdateState(100 * 40 / 100, "正在分析计量柜文件");
            // 计量柜
            if (m_JLGuiVL != null)
            {
                while (true)
                {
                    m_JLGuiVL.GetNextExistEntityCoord(ref NextEntityInfo);
                    if (NextEntityInfo == null)
                        break;
                    liJLGuii.Add((ZenroLor.XPoint)NextEntityInfo);
                }
            }
            UpdateState(100 * 60 / 100, "正在分析开关文件");
            // 开关
            if (m_KaiGuanVL != null)
            {
                while (true)
                {
                    m_KaiGuanVL.GetNextExistEntityCoord(ref NextEntityInfo);
                    if (NextEntityInfo == null)
                        break;
                    liKaiGuan.Add((ZenroLor.XPoint)NextEntityInfo);
                }
            }
            UpdateState(100 * 70 / 100, "正在分析配网仪文件");
            // 配网
            if (m_PeiWangVL != null)
            {
                while (true)
                {
                    m_PeiWangVL.GetNextExistEntityCoord(ref NextEntityInfo);
                    if (NextEntityInfo == null)
                        break;
                    liPeiWang.Add((ZenroLor.XPoint)NextEntityInfo);
                }
            }
            UpdateState(100 * 80 / 100, "正在分析箱式设备文件");
            // 箱式设备
            if (m_XSSBVL != null)
            {
                while (true)
                {
                    m_XSSBVL.GetNextExistEntityCoord(ref NextEntityInfo);
                    if (NextEntityInfo == null)
                        break;
                    liXSSB.Add((ZenroLor.XPoint)NextEntityInfo);
                }
            }
            UpdateState(100 * 100 / 100, "文件分析完毕...");
            // =================================================================

            // =================================  分页开始  ========================================
            // ------ 配电房写表开始 ----------
            if (liDianFang.Count!=0)
            {
                // Reads the list's Count on every pass. This loop never passes liDianFang to
                // FindAndRecord, so the list does not change under the loop.
                for (int i = 0; i < liDianFang.Count; i++)
                {
                    properties = m_DianFangVL.GetPropertyFormID(liDianFang[i].EntityID, false);
                    tSheetName = "电房-";
                    // The conditional takes the whole "无命名" + count as its else branch. A nameless
                    // entry becomes "电房-无命名" followed by wbook's sheet count, not the name
                    // followed by the count.
                    tSheetName += properties[0] != "" ? properties[0] : "无命名" + wbook.Sheets.Count;
                    CreateCardSheet(tSheetName);
                    wSheet.Cells[1, 1] = tSheetName + "   (电房/箱式)中压设备台帐采集卡";
                    // 写表头
                    if (properties[1] != "配变房")
                    {
                        // For any type other than 配变房, properties 0 and 1 fill row 4, and
                        // properties 2–7 fill rows 5–6 in columns 4, 6 and 8.
                        wSheet.Cells[4, 4] = properties[0];
                        wSheet.Cells[4, 8] = properties[1];
                        wSheet.Cells[5, 4] = properties[2];
                        wSheet.Cells[5, 6] = properties[3];
                        wSheet.Cells[5, 8] = properties[4];
                        wSheet.Cells[6, 4] = properties[5];
                        wSheet.Cells[6, 6] = properties[6];
                        wSheet.Cells[6, 8] = properties[7];
                    }
                    else
                    {
                        // A 配变房 instead fills column 4 of rows 7–13 with properties 0 and 2–7. Its
                        // type value, properties[1], is not written.
                        wSheet.Cells[7, 4] = properties[0];
                        wSheet.Cells[8, 4] = properties[2];
                        wSheet.Cells[9, 4] = properties[3];
                        wSheet.Cells[10, 4] = properties[4];
                        wSheet.Cells[11, 4] = properties[5];
                        wSheet.Cells[12, 4] = properties[6];
                        wSheet.Cells[13, 4] = properties[7];
                    }
                   
                    // 获取各个得点
                    FindAndRecord(liDianFang[i].Coord, m_KaiGuanVL, ref liKaiGuan, "kaiguan");
                    // Together with the 开关 call just above, these write each device found at this
                    // 电房's coordinate onto the current card. They also remove those devices from
                    // their lists, so later loops skip them.
                    FindAndRecord(liDianFang[i].Coord, m_JLGuiVL, ref liJLGuii, "jlgui");
                    FindAndRecord(liDianFang[i].Coord, m_JLBiaoVL, ref liJLBiao, "jibiao");
                    FindAndRecord(liDianFang[i].Coord, m_BianYaQiVL, ref liBianYaQi, "bianyaqi");
                    FindAndRecord(liDianFang[i].Coord, m_PeiWangVL, ref liPeiWang, "peiwang");
                    // Reports the share of entries done before this one. For example, i = 3 of 8
                    // gives (int)(300.0 / 8) = 37. The last entry reports less than 100.
                    UpdateState(((int)((i * 100.0) / (liDianFang.Count))), "正在生成电房台账表,已完成:" + i);
                }
            }
            // -----  配电房写表结束 -------

            // ----- 箱式设备写表开始 ---------
            if (liXSSB.Count != 0)
            {
                for (int i = 0; i < liXSSB.Count; i++)
                {
                    // 箱式设备 cards use rows 14–16, with properties 0–8 in columns 4, 6 and 8. The
                    // lookups below mirror the 电房 loop.
                    properties = m_XSSBVL.GetPropertyFormID(liXSSB[i].EntityID, false);
                    tSheetName = "箱式设备-";
                    tSheetName += properties[0] != "" ? properties[0] : "无命名" + wbook.Sheets.Count;
                    CreateCardSheet(tSheetName);
                    wSheet.Cells[1, 1] = tSheetName + "   (电房/箱式)中压设备台帐采集卡";
                    // 写表头
                    wSheet.Cells[14, 4] = properties[0];
                    wSheet.Cells[14, 6] = properties[1];
                    wSheet.Cells[14, 8] = properties[2];
                    wSheet.Cells[15, 4] = properties[3];
                    wSheet.Cells[15, 6] = properties[4];
                    wSheet.Cells[15, 8] = properties[5];
                    wSheet.Cells[16, 4] = properties[6];
                    wSheet.Cells[16, 6] = properties[7];
                    wSheet.Cells[16, 8] = properties[8];

                    // 获取各个得点
                    FindAndRecord(liXSSB[i].Coord, m_KaiGuanVL, ref liKaiGuan, "kaiguan");
                    FindAndRecord(liXSSB[i].Coord, m_JLGuiVL, ref liJLGuii, "jlgui");
                    FindAndRecord(liXSSB[i].Coord, m_JLBiaoVL, ref liJLBiao, "jibiao");
                    FindAndRecord(liXSSB[i].Coord, m_BianYaQiVL, ref liBianYaQi, "bianyaqi");
                    FindAndRecord(liXSSB[i].Coord, m_PeiWangVL, ref liPeiWang, "peiwang");
                    UpdateState(((int)((i * 100.0) / (liXSSB.Count))), "正在生成箱式设备台账表,已完成:" + i);
                }
            }
            // ------ 箱式设备写表结束 ----------

            // ========== 变压器写表开始 =========
            if (liBianYaQi.Count != 0)
            {
                for (int i = 0; i < liBianYaQi.Count; i++)
                {
                    // 变压器 cards fill rows 44–55 of column 4 in the listed property order. There is
                    // no 变压器 lookup here, so liBianYaQi stays fixed during this loop.
                    properties = m_BianYaQiVL.GetPropertyFormID(liBianYaQi[i].EntityID, false);
                    tSheetName = "变压器-";
                    tSheetName += properties[0] != "" ? properties[0] : "无命名" + wbook.Sheets.Count;
                    CreateCardSheet(tSheetName);
                    wSheet.Cells[1, 1] = tSheetName + "   (电房/箱式)中压设备台帐采集卡";
                    // 写表头
                    wSheet.Cells[44, 4] = properties[0];    //变压器编号
                    wSheet.Cells[45, 4] = properties[11]; //安装位置
                    wSheet.Cells[46, 4] = properties[12]; //变压器型号
                    wSheet.Cells[47, 4] = properties[13]; //高压侧额定电压
                    wSheet.Cells[48, 4] = properties[10]; //生产厂家
                    wSheet.Cells[49, 4] = properties[9];  //生产日期
                    wSheet.Cells[50, 4] = properties[14]; //高压侧开关类型
                    wSheet.Cells[51, 4] = properties[3]; //一次变比
                    wSheet.Cells[52, 4] = properties[4]; //额定容量
                    wSheet.Cells[53, 4] = properties[5]; //本期预定容量
                    wSheet.Cells[54, 4] = properties[6]; //下期预定容量
                    wSheet.Cells[55, 4] = properties[7]; //年预定增容量

                    // 获取各个得点
                    FindAndRecord(liBianYaQi[i].Coord, m_KaiGuanVL, ref liKaiGuan, "kaiguan");
                    FindAndRecord(liBianYaQi[i].Coord, m_JLGuiVL, ref liJLGuii, "jlgui");
                    FindAndRecord(liBianYaQi[i].Coord, m_JLBiaoVL, ref liJLBiao, "jibiao");
                    FindAndRecord(liBianYaQi[i].Coord, m_PeiWangVL, ref liPeiWang, "peiwang");
                    UpdateState((int)((i * 100.0) / (liBianYaQi.Count)), "正在生成变压器台账表,已完成:" + i);
                }
            }
            // ---------- 变压器写表结束 -------

            // ########### 配网写表开始 ##########
            if (liPeiWang.Count != 0)
            {
                for (int i = 0; i < liPeiWang.Count; i++)
                {
                    // A 配网 card is named from properties[1], the device name, rather than
                    // properties[0], which holds the maker here.
                    properties = m_PeiWangVL.GetPropertyFormID(liPeiWang[i].EntityID, false);
                    tSheetName = "配网-";
                    tSheetName += properties[1] != "" ? properties[1] : "无命名" + wbook.Sheets.Count;
                    CreateCardSheet(tSheetName);
                    wSheet.Cells[1, 1] = tSheetName + "   (电房/箱式)中压设备台帐采集卡";
                    // 写表头
                    wSheet.Cells[56, 4] = properties[0]; //生产厂家
                    wSheet.Cells[57, 4] = properties[1]; //设备名称
                    wSheet.Cells[58, 4] = properties[2]; //型号规格
                    wSheet.Cells[59, 4] = properties[3]; //固定资产编号
                    wSheet.Cells[60, 4] = properties[4]; //运行位置
                    wSheet.Cells[61, 4] = properties[5]; //生产日期

                    // 获取各个得点
                    FindAndRecord(liPeiWang[i].Coord, m_KaiGuanVL, ref liKaiGuan, "kaiguan");
                    FindAndRecord(liPeiWang[i].Coord, m_JLGuiVL, ref liJLGuii, "jlgui");
                    FindAndRecord(liPeiWang[i].Coord, m_JLBiaoVL, ref liJLBiao, "jibiao");
                    UpdateState((int)((i * 100.0) / (liPeiWang.Count)), "正在生成配网仪设备台账表,已完成:" + i);
                }
            }
            // ########## 配网写表结束 ############

            // +++++++++++ 计量柜写表开始 ++++++++++
            if (liJLGuii.Count != 0)
            {
                // Counted once before the loop. Nothing in this loop removes from liJLGuii, so the
                // divisor matches the list length throughout.
                int tolCount = liJLGuii.Count;
                for (int i = 0; i < liJLGuii.Count; i++)
                {
                    properties = m_JLGuiVL.GetPropertyFormID(liJLGuii[i].EntityID, false);
                    tSheetName = "计量柜-";
                    tSheetName += properties[0] != "" ? properties[0] : "无命名" + wbook.Sheets.Count;
                    CreateCardSheet(tSheetName);
                    wSheet.Cells[1, 1] = tSheetName + "   (电房/箱式)中压设备台帐采集卡";
                    // 写表头
                    wSheet.Cells[34, 4] = properties[0]; //计量柜户名
                    wSheet.Cells[35, 4] = properties[1]; //道路或楼盘名称
                    wSheet.Cells[36, 4] = properties[2]; //安装位置
                    wSheet.Cells[37, 4] = properties[3]; //产权分界
                    wSheet.Cells[38, 4] = properties[4]; //组屏形状
                    wSheet.Cells[39, 4] = properties[5]; //计量柜型号
                    wSheet.Cells[40, 4] = properties[6]; //运行编号
                    wSheet.Cells[41, 4] = properties[7]; //柜内装有多功能表
                    wSheet.Cells[42, 4] = properties[8]; //其他

                    // 获取各个得点
                    FindAndRecord(liJLGuii[i].Coord, m_KaiGuanVL, ref liKaiGuan, "kaiguan");
                    // Together with the 开关 call above, these fold co-located 开关, 计量表 and 配网
                    // entries into this 计量柜 card.
                    FindAndRecord(liJLGuii[i].Coord, m_JLBiaoVL, ref liJLBiao, "jibiao");
                    FindAndRecord(liJLGuii[i].Coord, m_PeiWangVL, ref liPeiWang, "peiwang");
                    UpdateState((int)((i * 100.0) / tolCount), "正在生成计量柜台账表,已完成:" + i);
                }
            }
            // +++++++++ 计量柜写表结束 ++++++

            // 计量表写表开始
            if (liJLBiao.Count != 0)
            {
                for (int i = 0; i < liJLBiao.Count; i++)
                {
                    // By now this list holds only 计量表 entries not absorbed by any earlier card.
                    properties = m_JLBiaoVL.GetPropertyFormID(liJLBiao[i].EntityID, false);
                    tSheetName = "计量表-";
                    tSheetName += properties[0] != "" ? properties[0] : "无命名" + wbook.Sheets.Count;
                    CreateCardSheet(tSheetName);
                    wSheet.Cells[1, 1] = tSheetName + "   (电房/箱式)中压设备台帐采集卡";
                    // 写表头
                    wSheet.Cells[43, 5] = "表号:" + properties[0]; //表头中的表号

                    // 获取各个得点
                    FindAndRecord(liJLBiao[i].Coord, m_JLGuiVL, ref liJLGuii, "jlgui");
                    // The 计量柜 and 配网 lists were already walked by earlier loops, so any points
                    // removed here only change the cards written on this sheet.
                    FindAndRecord(liJLBiao[i].Coord, m_PeiWangVL, ref liPeiWang, "peiwang");
                    UpdateState((int)((i * 100.0) / (liJLBiao.Count)), "正在生成计量表台账表,已完成:" + i);
                }
            }
            // 计量表写表结束

            // ################ 开关写表开始 ############
            if (liKaiGuan.Count != 0)
            {
                // Runs last and makes no lookups. It writes a card only for switches not placed on
                // any earlier card, using the same rows 19–33 as FindAndRecord's 开关 case.
                for (int i = 0; i < liKaiGuan.Count; i++)
                {
                    properties = m_KaiGuanVL.GetPropertyFormID(liKaiGuan[i].EntityID, false);
                    tSheetName = "开关-";
                    tSheetName += properties[0] != "" ? properties[0] : "无命名" + wbook.Sheets.Count;
                    CreateCardSheet(tSheetName);
                    wSheet.Cells[1, 1] = tSheetName + "   (电房/箱式)中压设备台帐采集卡";
                    // 写表头
                    wSheet.Cells[19, 4] = properties[1]; //开关户名
                    wSheet.Cells[20, 4] = properties[0]; //开关编号
                    wSheet.Cells[21, 4] = properties[8]; //开关型号
                    wSheet.Cells[22, 4] = properties[9]; //额定电压
                    wSheet.Cells[23, 4] = properties[10]; //出线回路数
                    wSheet.Cells[24, 4] = properties[11]; //额定电流
                    wSheet.Cells[25, 4] = properties[12]; //短路动稳定电流/热稳定电流
                    wSheet.Cells[26, 4] = properties[2]; //运行位置
                    wSheet.Cells[27, 4] = properties[3]; //设备形式
                    wSheet.Cells[28, 4] = properties[4]; //生产厂家
                    wSheet.Cells[29, 4] = properties[13]; //遥控终端
                    wSheet.Cells[30, 4] = properties[14]; //通讯规约
                    wSheet.Cells[31, 4] = properties[5]; //生产日期
                    wSheet.Cells[32, 4] = properties[6]; //遥控功能介绍
                    wSheet.Cells[33, 4] = properties[7]; //遥测功能介绍

                    UpdateState((int)((i * 100.0) / (liKaiGuan.Count)), "正在生成开关台账表,已完成:" + i);
                }
            }
            // +++++++++++++ 开关写表结束 ++++++++++++++
        }

        /// <summary>
        ///  查找单位的对应坐标并记录关键属性
        /// </summary>
        /// <param name="tCoord">指定各点坐标</param>
        /// <param name="vl">设备层</param>
        /// <param name="pts">设备点列表</param>
        /// <param name="name">名称</param>
        private void FindAndRecord(ZenroLor.XCoord tCoord, ZenroLor.VectorLayer vl,
            ref List<ZenroLor.XPoint> pts, string name)
        {
            // Does nothing for a null layer or an empty list. Otherwise it takes every point in
            // pts at tCoord, removing them from pts, and writes their properties onto the current
            // wSheet.
            if (vl == null || pts.Count == 0)
                return;
            // Holds the matches for whichever device type name selects, despite the name.
            List<ZenroLor.XPoint> kaiguanList = new List<ZenroLor.XPoint>();
            string[] properties = new string[1];
            switch (name)
            {
                case "kaiguan":
                    {
                        // 开关
                        kaiguanList = GetTheSameCoordPoints(tCoord, ref pts);
                        for (int i = 0; i < kaiguanList.Count; i++)
                        {
                            properties = vl.GetPropertyFormID(kaiguanList[i].EntityID, false);
                            // Each match takes its own column, starting at 4. For example, with
                            // two switches found, the first fills column 4 of rows 19–33 and the
                            // second column 5.
                            wSheet.Cells[19, 4 + i] = properties[1];//开关户名
                            wSheet.Cells[20, 4 + i] = properties[0];//开关编号
                            wSheet.Cells[21, 4 + i] = properties[8];//开关型号
                            wSheet.Cells[22, 4 + i] = properties[9];//额定电压
                            wSheet.Cells[23, 4 + i] = properties[10];//出线回路数
                            wSheet.Cells[24, 4 + i] = properties[11];//额定电流       
                            wSheet.Cells[25, 4 + i] = properties[12];//短路动稳定电流/热稳定电流
                            wSheet.Cells[26, 4 + i] = properties[2];//运行位置
                            wSheet.Cells[27, 4 + i] = properties[3];//设备形式
                            wSheet.Cells[28, 4 + i] = properties[4];//生产厂家
                            wSheet.Cells[29, 4 + i] = properties[13];//遥控终端
                            wSheet.Cells[30, 4 + i] = properties[14];//通讯规约
                            wSheet.Cells[31, 4 + i] = properties[5];//生产日期
                            wSheet.Cells[32, 4 + i] = properties[6];//遥控功能介绍
                            wSheet.Cells[33, 4 + i] = properties[7];//遥测功能介绍
                        }
                        break;
                    }
                case "jlgui":
                    {
                        // 计量柜
                        kaiguanList = GetTheSameCoordPoints(tCoord, ref pts);
                        for (int i = 0; i < kaiguanList.Count; i++)
                        {
                            properties = vl.GetPropertyFormID(kaiguanList[i].EntityID, false);
                            wSheet.Cells[34, 4 + i] = properties[0];//计量柜户名
                            wSheet.Cells[35, 4 + i] = properties[1];//道路或楼盘名称
                            wSheet.Cells[36, 4 + i] = properties[2];//安装位置
                            wSheet.Cells[37, 4 + i] = properties[3];//产权分界
                            wSheet.Cells[38, 4 + i] = properties[4];//组屏形状
                            wSheet.Cells[39, 4 + i] = properties[5];//计量柜型号
                            wSheet.Cells[40, 4 + i] = properties[6];//运行编号
                            wSheet.Cells[41, 4 + i] = properties[7];//柜内装有多功能表
                            wSheet.Cells[42, 4 + i] = properties[8];//其他
                        }

                        break;
                    }
                case "jibiao":
                    {
                        // 计量表
                        kaiguanList = GetTheSameCoordPoints(tCoord, ref pts);
                        for (int i = 0; i < kaiguanList.Count; i++)
                        {
                            properties = vl.GetPropertyFormID(kaiguanList[i].EntityID, false);
                            // Every match writes the same cell, so with several co-located meters
                            // only the last one's number remains.
                            wSheet.Cells[43, 5] = properties[0];//表号
                        }
                        break;
                    }
                case "bianyaqi":
                    {
                        // 变压器
                        kaiguanList = GetTheSameCoordPoints(tCoord, ref pts);
                        for (int i = 0; i < kaiguanList.Count; i++)
                        {
                            properties = vl.GetPropertyFormID(kaiguanList[i].EntityID, false);
                            wSheet.Cells[44, 4 + i] = properties[0];    //变压器编号
                            wSheet.Cells[45, 4 + i] = properties[11]; //安装位置
                            wSheet.Cells[46, 4 + i] = properties[12]; //变压器型号
                            wSheet.Cells[47, 4 + i] = properties[13]; //高压侧额定电压
                            wSheet.Cells[48, 4 + i] = properties[10]; //生产厂家
                            wSheet.Cells[49, 4 + i] = properties[9];  //生产日期
                            wSheet.Cells[50, 4 + i] = properties[14]; //高压侧开关类型
                            wSheet.Cells[51, 4 + i] = properties[3]; //一次变比
                            wSheet.Cells[52, 4 + i] = properties[4]; //额定容量
                            wSheet.Cells[53, 4 + i] = properties[5]; //本期预定容量
                            wSheet.Cells[54, 4 + i] = properties[6]; //下期预定容量
                            wSheet.Cells[55, 4 + i] = properties[7]; //年预定增容量
                        }
                        break;
                    }
                case "peiwang":
                    {
                        // 配网
                        kaiguanList = GetTheSameCoordPoints(tCoord, ref pts);
                        for (int i = 0; i < kaiguanList.Count; i++)
                        {
                            properties = vl.GetPropertyFormID(kaiguanList[i].EntityID, false);
                            wSheet.Cells[56, 4 + i] = properties[0]; //生产厂家
                            wSheet.Cells[57, 4 + i] = properties[1]; //设备名称
                            wSheet.Cells[58, 4 + i] = properties[2]; //型号规格
                            wSheet.Cells[59, 4 + i] = properties[3]; //固定资产编号
                            wSheet.Cells[60, 4 + i] = properties[4]; //运行位置
                            wSheet.Cells[61, 4 + i] = properties[5]; //生产日期
                        }
                        break;
                    }
                // An unrecognised name writes nothing and removes no points.
                default:
                    break;
            }
        }

        /// <summary>
        /// 获取相同坐标的的那些设备
        /// </summary>
        /// <param name="tCoord">当前坐标</param>
        /// <param name="vl">设备点列表</param>
        /// <returns></returns>
        private List<ZenroLor.XPoint> GetTheSameCoordPoints(ZenroLor.XCoord tCoord, ref List<ZenroLor.XPoint> vl)
        {
            // Collects the points lying at tCoord and removes them from the caller's list. That
            // removal is what keeps a device from also getting its own card later.
            List<ZenroLor.XPoint> liRe = new List<ZenroLor.XPoint>();
            for (int i = 0; i < vl.Count; i++)
            {
                // Counts a point as co-located when X and Y each differ from tCoord by at most
                // 1e-9.
                if (Math.Abs(vl[i].Coord.X - tCoord.X) <= 0.000000001 && Math.Abs(vl[i].Coord.Y - tCoord.Y) <= 0.000000001)
                {
                    liRe.Add(vl[i]);
                    // Decrementing i after RemoveAt makes the loop re-check the element that
                    // shifted into slot i. For example, in [A, B, C] with B matching at i = 1, B
                    // is removed, i drops to 0, the loop steps to 1, and C is checked.
                    vl.RemoveAt(i--);
                }
            }
            return liRe;
        }
        /// <summary>
        /// 创建一张新表格页
        /// </summary>
        /// <param name="sheetName">工作表名称</param>
        private void CreateCardSheet(string sheetName)
        {
            // Clones the template sheet and makes the clone the current wSheet. While the
            // application's Sheets count is 1, the clone goes right after the template sheet.
            // Otherwise it goes after the previous card, so cards keep their creation order.
            if (wExcel.Sheets.Count == 1)
            {
                tmpSheet.Copy(missing, tmpSheet);
                wSheet = (Excel.Worksheet)tmpSheet.Next;
            }
            else
            {
                tmpSheet.Copy(missing, wSheet);
                wSheet = (Excel.Worksheet)wSheet.Next;
            }
            // Excel sheet names may not contain : \ / ? * [ ] and are limited to 31 characters, so
            // the name is cleaned before any comparison.
            sheetName = MakeValidSheetName(sheetName, "");
            int count = 0;
            // Matches are case-insensitive because Excel treats sheet names that differ only in
            // case as the same name.
            foreach (string s in m_ExistedSheetNames)
                if (string.Equals(s, sheetName, StringComparison.OrdinalIgnoreCase))
                    count++;
            if (count > 0)
            {
                // The suffix is the number of earlier uses of the same base name. For example, the
                // third "开关-K1" finds two entries and becomes "开关-K1_2".
                wSheet.Name = MakeValidSheetName(sheetName, "_" + count);

            }
            else
            {
                wSheet.Name = sheetName;
            }

            // Stores the base name without its suffix, so later duplicates of it keep counting up.
            m_ExistedSheetNames.Add(sheetName);
        }
        /// <summary>
        /// Replaces each forbidden character with '_', trims to 31 minus the suffix length, then
        /// appends the suffix. For example, a 40-character name with "_2" keeps 29 characters and
        /// ends at 31.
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
        /// 关闭文档
        /// </summary>
        private void Close(bool needDelete)
        {
            // Saves and shuts down the current Excel instance. Any exception is shown to the user
            // rather than rethrown, and the steps after the failing one are skipped.
            try
            {
                if (needDelete)
                {
                    // In card mode, the active workbook's first sheet is taken as the template
                    // sheet, both for the save and for the delete below.
                    wSheet = (Excel.Worksheet)wExcel.Sheets.get_Item(1);
                }
                wExcel.DisplayAlerts = false;
                // DisplayAlerts is off, so SaveAs overwrites the existing copy at excelSavePath
                // without asking.
                wSheet.SaveAs(excelSavePath, missing, missing, missing, missing, missing,
                           missing, missing, missing, missing);
                wSheet.Visible = Excel.XlSheetVisibility.xlSheetVisible;
                wExcel.DisplayAlerts = false;
                if (needDelete)
                {
                    // A single remaining sheet means no card was created, so nothing is deleted
                    // and the user is told the export failed.
                    if (wExcel.Sheets.Count > 1)
                    {
                        wSheet.Delete();
                    }
                    else
                        MessageBox.Show("该项目不包含有任何坐标数据,导出失败!");
                    // Saves Workbooks[1] again so the template-sheet deletion is kept on disk.
                    wExcel.Workbooks[1].Save();
                }
                // Workbooks must be closed before the process is killed below.
                wExcel.Workbooks.Close();

                // The process is killed, not just quit, and then the COM reference is released and
                // a collection forced to drop leftover interop references.
                KillTargetExcleProcess(wExcel);
                if (Marshal.IsComObject(wExcel)) Marshal.ReleaseComObject(wExcel);
                wExcel = null;
                GC.Collect();
                // File.Delete does not throw when the file is absent, so this is harmless when
                // ExcelTmp.xls was never created.
                if (m_CurrentState == CurrentState.ByTemplete)
                {
                    System.IO.File.Delete(AppPath + "\\ExcelTmp.xls");
                }
            }
            catch (Exception ex)
            {
                // Shows the stack trace followed by the message.
                MessageBox.Show(ex.StackTrace + ex.Message);
            }
        }

        /// <summary>
        /// 根据转换新的Excel的层柄,杀死进程
        /// </summary>
        /// <param name="targetExcel"></param>
        private void KillTargetExcleProcess(Excel.Application targetExcel)
        {
            // Finds the Excel process through the window handle of targetExcel and kills it. This
            // ends every workbook still open in that instance.
            int pid = 0;
            IntPtr TempIntptr = new IntPtr(targetExcel.Hwnd);
            BeldaVan.GetWindowThreadProcessId(TempIntptr, out pid);
            // GetProcessById throws if the ID does not match a running process, for example when
            // it is left as 0. Close would then catch and display the exception.
            Process wE = Process.GetProcessById(pid);
            wE.Kill();
        }
        /// <summary>
        /// 创建电力线路的Excel属性
        /// </summary> 
        private void CreatePowerLineList()
        {
            // Writes one worksheet row per line entity, starting at row 6, between
            // StartReadProperties and EndReadProperties on the layer.
            m_PowerLineVL.StartReadProperties();
            string[] properties = new string[10];
            // Current output row. It starts at 6 and goes up by one per entity written.
            int temp = 6;
            for (int i = 0; i < m_PowerLineVL.EntitesCounts; i++)
            {
                string[] pro = m_PowerLineVL.GetNextProperties(true);
                // Stops early when the layer returns null before EntitesCounts entities have been
                // read.
                if (pro == null)
                    break;
                // Only slots 0, 1 and 3 of the 10-slot array are assigned, taken from pro[1],
                // pro[2] and the second-to-last value. The other slots stay null, and the array is
                // reused row after row.
                properties[0] = pro[1];
                properties[1] = pro[2];
                properties[3] = pro[pro.Length - 2];
                // The 10 cells from column 2 through column 11 match the array's 10 slots. For
                // example, pro[1] lands in column 2 and the second-to-last value in column 5.
                wRange = (Excel.Range)wSheet.get_Range(wSheet.Cells[temp, 2], wSheet.Cells[temp, 11]);
                wRange.Value2 = properties;
                temp++;
            }
            m_PowerLineVL.EndReadProperties();
        }
    }
}
