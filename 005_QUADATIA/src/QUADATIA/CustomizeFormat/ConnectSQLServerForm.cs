/*
 * Connects to a SQL Server instance given an IP, user name and password. It lists tables whose
 * names begin with "gps", previews a selected table in the grid, and counts its records inside a
 * date range. Checked tables are exported to an .xls path. Connecting and exporting run on
 * background threads, which report to the UI thread only through BeginInvoke with the delegate
 * fields wired in the constructor. The connection and command objects created by a connect are
 * reused by preview, counting and export, so those only work after a connect has finished. Dates
 * are compared as yyyyMMdd integers held in m_StartDate and m_EndDate.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using QUADATIA.ComponentsForm;
using QUADATIA.ExcelIO;

namespace QUADATIA.CustomizeFormat
{
    /// <summary>
    /// 连接远程SQLServer服务器
    /// </summary>
    public partial class ConnectSQLServerForm : Form
    {
        /// <summary>
        /// Signals the UI thread that the connection opened and the table scan is starting.
        /// </summary>
        private delegate void ConnectedSQLServerHandle();
        private ConnectedSQLServerHandle ConnectedSQLServer;

        /// <summary>
        /// Carries one matching table name from the worker thread to the UI thread.
        /// </summary>
        private delegate void StateChangedHandle(string text);
        private StateChangedHandle StateChanged;

        /// <summary>
        /// Resets the UI after a failed or cancelled connect.
        /// </summary>
        private delegate void ConnectingErrorHandle();
        private ConnectingErrorHandle ConnectingError;

        /// <summary>
        /// Fires after every table name has been posted, to switch the form into the connected
        /// state.
        /// </summary>
        private delegate void ConnectedDoneHandle();
        private ConnectedDoneHandle ConnectedDone;

        /// <summary>
        /// Reports export progress text plus a percentage from 0 to 100 for the progress bar.
        /// </summary>
        private delegate void ExportExcelHandle(string text, int state);
        private ExportExcelHandle ExportExcel;

        /// <summary>
        /// Fires once after the last table is written and the workbook is closed.
        /// </summary>
        private delegate void EndExportExcelHandle();
        private EndExportExcelHandle EndExportExcel;

        /// <summary>
        /// 远程数据对象
        /// </summary>
        private SqlConnection sql_Connect;
        /// <summary>
        /// Sql命令对象
        /// </summary>
        private SqlCommand sql_Command;
        /// <summary>
        /// SQL阅读器对象
        /// </summary>
        private SqlDataReader sql_Reader;
        /// <summary>
        /// Sql适配器对象
        /// </summary>
        private SqlDataAdapter sql_Adapter;
        private DataSet sql_dset;
        /// <summary>
        /// Replaced by each preview, count or export query; after a preview it is also the grid's
        /// DataSource.
        /// </summary>
        private DataTable sql_Table;
        /// <summary>
        /// 是否已连接的标志符
        /// </summary>
        private bool isConnecting;
        /// <summary>
        /// 连接数据库的子线程
        /// </summary>
        private Thread thConnectServer;
        /// <summary>
        /// SQLServer数据库中所有用户数据表
        /// </summary>
        private List<string> m_UserTableName = new List<string>();
        /// <summary>
        /// Excel路径字符串
        /// </summary>
        string exportExcelPath = "";
        /// <summary>
        /// 当前表名
        /// </summary>
        string m_CurrentTableName = "";
        /// <summary>
        /// 起始时间
        /// </summary>
        int m_StartDate;
        /// <summary>
        /// 结束时间
        /// </summary>
        int m_EndDate;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ConnectSQLServerForm()
        {
            // Must run first, because the lines below read the date pickers that it creates.
            InitializeComponent();

            // Every handler is bound before any worker thread can call BeginInvoke with it.
            ConnectedSQLServer = new ConnectedSQLServerHandle(ConnectSuccessful);
            StateChanged = new StateChangedHandle(MyStateChanged);
            ConnectedDone = new ConnectedDoneHandle(MyConnectedDone);
            ConnectingError = new ConnectingErrorHandle(MyConnectError);

            ExportExcel = new ExportExcelHandle(MyExportExcel);
            EndExportExcel = new EndExportExcelHandle(MyEndExportExcel);

            // Moves the button out of its designer container onto the form itself, so it draws
            // against the form background.
            btn_connect.Parent = this;// 设置按键背景透明
            dtp_end.MaxDate = DateTime.Now.Date;// 获取最大日期
            // Concatenates a four-digit year with a two-digit month and a two-digit day. Integer
            // order then matches calendar order, which the range checks in export and counting
            // rely on.
            m_StartDate = int.Parse(dtp_start.Value.Year.ToString("0000") + dtp_start.Value.Month.ToString("00") + dtp_start.Value.Day.ToString("00"));
            m_EndDate = int.Parse(dtp_end.Value.Year.ToString("0000") + dtp_end.Value.Month.ToString("00") + dtp_end.Value.Day.ToString("00"));
        }

        /// <summary>
        /// 表名转为SQL标识符
        /// </summary>
        private static string QuoteTableName(string tableName)
        {
            // Wraps the name in brackets and doubles any closing bracket, so a name like a]b
            // becomes [a]]b] and stays one identifier in the concatenated SQL.
            return "[" + tableName.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// 前台数据库连接
        /// </summary>
        private void btn_connect_Click(object sender, EventArgs e)
        {
            // isConnecting makes this one button act as both connect and disconnect.
            if (!isConnecting)// 数据库未连接
            {
                // Rejects a malformed address before any thread is started.
                if (iptbox.IsErrorIP)
                {
                    System.Windows.Forms.MessageBox.Show("输入的IP地址不是有效的,请重新输入!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    iptbox.Focus();
                    return;
                }

                // Locks the inputs while connecting. MyConnectedDone or MyConnectError undoes this
                // on completion.
                gbox_connect.Enabled = false;// 禁用输入
                btn_Cancel.Enabled = true;
                pb.Visible = true;
                tsb_State.Text = "正在创建数据连接,请稍后...";// 给出提示信息
                // 启动连接数据库的子线程
                string ipString = this.iptbox.IP;
                // Control values are read here on the UI thread and passed in, so the worker never
                // touches controls.
                string userName = this.tbox_userID.Text;
                string password = this.tbox_pwd.Text;
                // The anonymous delegate captures the three locals taken above.
                thConnectServer = new Thread(new ThreadStart(delegate() { ConnetingSQLServer(ipString, userName, password); }));
                thConnectServer.Priority = System.Threading.ThreadPriority.BelowNormal;
                thConnectServer.Start();
            }
            else// 数据库已连接
            {
                // Disconnect path: clears the grid and the table list and closes the shared
                // connection, so preview, count and export need a new connect.
                gbox_connect.Enabled = true;// 允许输入
                this.dataGridView1.DataSource = null;
                this.btn_connect.Text = "连 接";
                this.lv_tables.Items.Clear();
                sql_Connect.Close();
                this.Text = "服务器连接 - 未连接";
                this.isConnecting = false;
                this.gbox_serverResult.Enabled = false;
                this.gbox_table.Text = "数据表内容:";
            }
        }

        /// <summary>
        /// -- 取消连接服务器 --
        /// </summary>
        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            // Abort raises ThreadAbortException in the worker, where it is swallowed. The UI reset
            // is then done here directly, on the UI thread.
            thConnectServer.Abort();
            MyConnectError();
        }

        /// <summary>
        /// 连接数据库方法
        /// </summary>
        /// <param name="ipString">服务器IP地址</param>
        /// <param name="userName">用户名</param>
        /// <param name="password">密码</param>
        private void ConnetingSQLServer(string ipString, string userName, string password)
        {
            // The ?? "" guards stop a null from reaching the builder properties.
            SqlConnectionStringBuilder connectBuilder = new SqlConnectionStringBuilder();
            connectBuilder.DataSource = ipString ?? "";
            // The catalog is fixed, so only tables in that one database are listed.
            connectBuilder.InitialCatalog = "移动站监测";
            // Keeps the password readable in ConnectionString after the connection opens.
            connectBuilder.PersistSecurityInfo = true;
            connectBuilder.UserID = userName ?? "";
            connectBuilder.Password = password ?? "";
            string myConnectString = connectBuilder.ConnectionString;

            // Each attempt creates fresh connection and command objects, which every later query
            // on this form shares.
            this.sql_Connect = new SqlConnection();
            this.sql_Command = new SqlCommand();
            try
            {
                this.sql_Connect.ConnectionString = myConnectString;
                this.sql_Connect.Open();
                if (this.sql_Connect.State == System.Data.ConnectionState.Open)// 连接数据库成功
                {
                    // BeginInvoke queues the status update without waiting for the UI thread.
                    this.BeginInvoke(this.ConnectedSQLServer);// 触发连接到服务器事件
                    // Emptied so a reconnect does not collect duplicate names.
                    this.m_UserTableName.Clear();
                    // 读取数据库中的表
                    this.sql_Command.CommandText = "Select name from sysobjects where xtype='u'";
                    this.sql_Command.Connection = this.sql_Connect;
                    // Reads the name column of every user table from the sysobjects catalog view.
                    this.sql_Reader = this.sql_Command.ExecuteReader();
                    string tableName = "";
                    while (this.sql_Reader.Read())
                    {
                        tableName = this.sql_Reader.GetValue(0).ToString();
                        // Keeps only names whose first three characters are "gps" in any letter
                        // case. The length test runs first, so Substring never sees a name shorter
                        // than three characters.
                        if (tableName.Length < 3 || tableName.Substring(0, 3).ToLower() != "gps")
                            continue;
                        this.m_UserTableName.Add(tableName);
                        // Names are posted one at a time, so the list fills while the scan is
                        // still running.
                        this.BeginInvoke(this.StateChanged, tableName);
                    }
                    this.sql_Reader.Close();

                    // Queued after every StateChanged post, so the list is complete before the
                    // results panel is enabled.
                    this.BeginInvoke(this.ConnectedDone);// 触发连接到服务器完毕事件
                }
                else// 数据库连接失败
                {
                    System.Windows.Forms.MessageBox.Show("远程数据库连接失败,请检查网络连接!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                // Shown from the worker thread. After the box is closed, the UI is reset through
                // ConnectingError.
                System.Windows.Forms.MessageBox.Show(ex.Message + "\r\n\r\n请确定IP地址是否正确并检查网络连接!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.BeginInvoke(this.ConnectingError);// 触发连接出错事件
            }
        }

        /// <summary>
        /// 提示连接成功状态
        /// </summary>
        private void MyStateChanged(string text)
        {
            this.tsb_State.Text = "检测到用户表:" + text;
            // The first column stays blank so it shows only the check box. The table name goes
            // into SubItems[1], which preview, export and counting all read.
            ListViewItem item = new ListViewItem();
            item.Checked = false;
            item.Text = "";
            item.SubItems.Add(text);
            this.lv_tables.Items.Add(item);
        }

        /// <summary>
        /// 保持数据库连接成功
        /// </summary>
        private void ConnectSuccessful()
        {
            this.tsb_State.Text = "数据库连接成功!正在检测已有数据表...";
        }

        /// <summary>
        /// 数据库连接出错
        /// </summary>
        private void MyConnectError()
        {
            // Returns the form to the state it was in before a connect attempt.
            this.pb.Visible = false;
            this.tsb_State.Text = "";
            this.gbox_connect.Enabled = true;// 启用输入
            this.btn_Cancel.Enabled = false;
            this.btn_connect.Enabled = true;// 启用连接按键
            this.Text = "服务器连接 - 未连接 ";// 修改标题栏
        }

        /// <summary>
        /// 数据库连接完成之后
        /// </summary>
        private void MyConnectedDone()
        {
            // Enables the results panel only after the table scan has finished.
            this.pb.Visible = false;
            this.tsb_State.Text = "就绪";// 修改提示信息
            this.gbox_connect.Enabled = false;
            this.gbox_serverResult.Enabled = true;
            this.btn_Cancel.Enabled = false;
            this.btn_connect.Enabled = true;// 启用连接按键
            // Selecting the first table raises SelectedIndexChanged, which counts that table's
            // records at once.
            if (this.lv_tables.Items.Count != 0)
            {
                lv_tables.Items[0].Selected = true;
                lv_tables.Items[0].EnsureVisible();
            }
            this.Text = "服务器连接 - 已连接 " + this.iptbox.IP;// 修改标题栏
            // The flag flips only now, so the next button click takes the disconnect path.
            this.isConnecting = true;// 修改连接状态标志符
            this.btn_connect.Text = "断 开";// 修改按键文字
        }


        /// <summary>
        /// 创建Excel文件的响应事件
        /// </summary>
        /// <param name="text">提示文本</param>
        /// <param name="state">进度条位置</param>
        private void MyExportExcel(string text, int state)
        {
            // Values above Maximum are skipped. Leaving Marquee style makes the numeric value
            // visible.
            if (state <= this.pb.Maximum)
            {
                this.pb.Value = state;
                this.pb.Style = ProgressBarStyle.Continuous;
            }
            this.tsb_State.Text = text;
        }

        /// <summary>
        /// 创建Excel文件完毕
        /// </summary>
        private void MyEndExportExcel()
        {
            this.tsb_State.Text = "导出完成";

            // Process.Start with a file path opens the file in the application associated with its
            // extension.
            if (System.Windows.Forms.MessageBox.Show("导出完毕,是否打开导出结果?", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.Yes)
                System.Diagnostics.Process.Start(this.exportExcelPath);

            // Resets the bar and re-enables the panel that btn_download_Click disabled.
            this.pb.Value = 0;
            this.pb.Visible = false;
            this.tsb_State.Text = "就绪";
            this.gbox_serverResult.Enabled = true;
        }

        /// <summary>
        /// 导出Excel文件响应事件
        /// </summary>
        private void btn_download_Click(object sender, EventArgs e)
        {
            // Gathers the names of checked tables, not selected ones, from SubItems[1].
            int selectNum = 0;
            List<string> files = new List<string>();
            for (int i = 0; i < this.lv_tables.Items.Count; i++)
            {
                if (lv_tables.Items[i].Checked)
                {
                    selectNum++;
                    files.Add(lv_tables.Items[i].SubItems[1].Text);
                }
            }
            if (selectNum == 0)
            {
                MessageBox.Show("请选择需要导出的数据表");
                return;
            }

            // Overwrite is handled manually below rather than through the dialog.
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = "选择保存路径";
            sfd.Filter = "Excel文件(*.xls)|*.xls";
            // Any result other than Cancel proceeds with the chosen file name.
            if (sfd.ShowDialog() != DialogResult.Cancel)
            {
                // 检查文件是否存在
                if (File.Exists(sfd.FileName))
                {
                    if (MessageBox.Show("是否覆盖已有文件?", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        return;
                    else
                    {
                        try
                        {
                            // Deleting first means a file locked by another program fails here,
                            // before any worker thread starts.
                            File.Delete(sfd.FileName);
                        }
                        catch
                        {
                            MessageBox.Show("文件无法覆盖,请关闭已打开的Excel文件!");
                            return;
                        }
                    }
                }
                // Kept in a field so MyEndExportExcel can open it after the worker finishes.
                this.exportExcelPath = sfd.FileName;

                this.tsb_State.Text = "正在创建Excel文件...";
                this.pb.Value = 0;
                this.pb.Style = ProgressBarStyle.Marquee;
                this.pb.Visible = true;
                // Disabling the panel blocks a second export, or a date change, while the worker
                // runs.
                this.gbox_serverResult.Enabled = false;
                // Read on the UI thread before the worker starts, because the worker must not
                // touch controls.
                bool exportNoTimeRecord = chbox_notime.Checked;

                Thread th = new Thread(new ThreadStart(delegate()
                {
                    // One workbook is opened at the chosen path, and each checked table gets its
                    // own sheet in it.
                    XExcelPropertiesList xExcelList = new XExcelPropertiesList();
                    xExcelList.CreateSQLServerXExcel(sfd.FileName);
                    for (int k = 0; k < files.Count; k++)
                    {
                        string tableName = files[k];
                        xExcelList.CreateNewSheet(tableName);
                        // Progress restarts at 0 for every table.
                        this.BeginInvoke(this.ExportExcel, "正在导出表:" + tableName, 0);

                        // Only the distinct Info column is fetched. Each value is one
                        // comma-separated record that is split below.
                        this.sql_Command.CommandText = "Select Distinct Info From " + QuoteTableName(tableName);
                        this.sql_Adapter = new SqlDataAdapter(this.sql_Command);
                        this.sql_Table = new DataTable(tableName);
                        this.sql_Adapter.Fill(this.sql_Table);
                        string[] recordItems = new string[1];
                        int dateIndex = 0;
                        int len = 0;
                        for (int m = sql_Table.Rows.Count, i = 0; i < m; i++)
                        {
                            recordItems = sql_Table.Rows[i].ItemArray[0].ToString().Split(',');// 分割数据记录

                            // A record with fewer than 10 fields counts as having no time. It is
                            // exported only when the no-time check box was checked.
                            len = recordItems.Length;// 无时间记录的远程数据有N个分段(N<10)
                            if (len < 10)
                            {
                                if (exportNoTimeRecord)
                                    xExcelList.AddSQLServerEntity(recordItems);
                            }
                            else
                            {
                                // The second-to-last field is read as a yyyyMMdd integer. An empty
                                // field becomes 0, which lies below any picker date and so is
                                // never exported. A non-numeric field makes int.Parse throw on
                                // this thread.
                                dateIndex = recordItems[len - 2] == ""
                                    ? 0
                                    : int.Parse(recordItems[len - 2]);
                                // Both ends of the range are inclusive.
                                if (dateIndex >= m_StartDate && dateIndex <= m_EndDate)
                                    xExcelList.AddSQLServerEntity(recordItems);
                            }

                            // Percent of rows done. For example, row index 2 of 8 rows gives (3 *
                            // 100.0) / 8 = 37.5, truncated to 37. The loop only runs when m is at
                            // least 1, so the division never has a zero divisor.
                            this.BeginInvoke(this.ExportExcel, "正在导出表:" + tableName, (int)(((i + 1) * 100.0) / m));
                        }
                    }
                    // Closes the workbook before the completion handler offers to open the file.
                    xExcelList.CloseSQLServer();
                    this.BeginInvoke(this.EndExportExcel);
                }));
                th.Priority = ThreadPriority.BelowNormal;
                th.Start();
            }
        }

        /// <summary>
        /// 查看数据表
        /// </summary>
        private void btn_checkTable_Click(object sender, EventArgs e)
        {
            // With MultiSelect off, at most one table can be selected.
            if (this.lv_tables.SelectedIndices.Count == 0)
            {
                this.tsb_State.Text = "请选择需要查询的数据表名称!";
                return;
            }
            string tableName = this.lv_tables.SelectedItems[0].SubItems[1].Text;
            // Unlike export and counting, the preview loads all columns.
            this.sql_Command.CommandText = "Select Distinct * From " + QuoteTableName(tableName);
            this.sql_Adapter = new SqlDataAdapter(this.sql_Command);
            this.sql_Table = new DataTable(tableName);
            this.sql_Adapter.Fill(this.sql_Table);
            this.dataGridView1.DataSource = this.sql_Table;
            // Widens the last column, where the long records are expected to show.
            this.dataGridView1.Columns[this.sql_Table.Columns.Count - 1].Width = 500;
            this.tsb_State.Text = "就绪";
            this.gbox_table.Text = "数据表内容 - " + tableName + " :";

            // 行号处理
            int i = 1;
            // Numbers the row headers from 1 in display order.
            foreach (DataGridViewRow item in dataGridView1.Rows)
            {
                item.HeaderCell.Value = i.ToString();
                i++;
            }
        }

        /// <summary>
        /// 数据表双击事件
        /// </summary>
        private void lv_tables_DoubleClick(object sender, EventArgs e)
        {
            // A double-click both previews the table and flips its export check box.
            this.btn_checkTable_Click(new object(), new EventArgs());

            if (lv_tables.SelectedIndices.Count != 0)
                lv_tables.SelectedItems[0].Checked = !lv_tables.SelectedItems[0].Checked;
        }

        /// <summary>
        /// 全选ListView中的读取表
        /// </summary>
        private void chbox_selectall_CheckedChanged(object sender, EventArgs e)
        {
            // BeginUpdate and EndUpdate keep the list from repainting once per item.
            lv_tables.BeginUpdate();
            for (int i = 0; i < lv_tables.Items.Count; i++)
                lv_tables.Items[i].Checked = chbox_selectall.Checked;
            lv_tables.EndUpdate();
        }

        /// <summary>
        /// 起始时间改变
        /// </summary>
        private void dtp_start_ValueChanged(object sender, EventArgs e)
        {
            // Each picker limits the other, so the start date can never pass the end date.
            dtp_end.MinDate = dtp_start.Value.Date;// 设置最小时间
            m_StartDate = int.Parse(dtp_start.Value.Year.ToString("0000") + dtp_start.Value.Month.ToString("00") + dtp_start.Value.Day.ToString("00"));

            // Recounts the current table whenever the start date changes.
            CountRecordNumbers();
        }

        /// <summary>
        /// 结束时间改变
        /// </summary>
        private void dtp_end_ValueChanged(object sender, EventArgs e)
        {
            // Mirrors the start-date handler. The end is held at or after the start.
            dtp_start.MaxDate = dtp_end.Value.Date;// 设置最大时间
            m_EndDate = int.Parse(dtp_end.Value.Year.ToString("0000") + dtp_end.Value.Month.ToString("00") + dtp_end.Value.Day.ToString("00"));

            // Recounts the current table whenever the end date changes.
            CountRecordNumbers();
        }

        /// <summary>
        /// -- 统计记录数 --
        /// </summary>
        private void CountRecordNumbers()
        {
            // The name stays empty until a table has been selected, so nothing is queried before a
            // connect.
            if (m_CurrentTableName != "")
            {
                // Uses the same split and date test as the export. Records without a time are
                // never counted, whatever the no-time check box says.
                this.sql_Command.CommandText = "Select Distinct Info From " + QuoteTableName(m_CurrentTableName);
                this.sql_Adapter = new SqlDataAdapter(this.sql_Command);
                this.sql_Table = new DataTable(m_CurrentTableName);
                this.sql_Adapter.Fill(this.sql_Table);
                string[] recordItems = new string[1];
                int val = 0;
                int len = 0;
                int m = sql_Table.Rows.Count;// 记录数
                int rNum = 0;
                for (int i = 0; i < m; i++)// 遍历记录
                {
                    recordItems = sql_Table.Rows[i].ItemArray[0].ToString().Split(',');// 分割数据记录
                    len = recordItems.Length;
                    // Records with fewer than 10 fields count as having no time and are skipped.
                    if (len >= 10)
                    {
                        val = recordItems[len - 2] == ""
                            ? 0
                            : int.Parse(recordItems[len - 2]);
                        // Inclusive range, matching the export filter.
                        if (val >= m_StartDate && val <= m_EndDate)
                            rNum++;
                    }
                }
                // 输出提示
                tsb_State.Text = "满足时间条件记录数: " + rNum + " 条";
            }
        }

        /// <summary>
        /// SelectedIndexChanged also fires when the selection is cleared. Counting happens only
        /// when exactly one table is selected.
        /// </summary>
        private void lv_tables_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lv_tables.SelectedIndices.Count == 1)
            {
                // Stores the table that CountRecordNumbers queries again when either date changes.
                this.m_CurrentTableName = lv_tables.SelectedItems[0].SubItems[1].Text;
                CountRecordNumbers();
            }
        }
    }
}
