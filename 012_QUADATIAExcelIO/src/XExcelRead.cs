/*
 * Loads one worksheet of an Excel workbook through OLE DB into an in-memory DataSet table named
 * "CZ", then hands it out one row at a time as lists of 27 trimmed strings. ReadCangZhouExcel must
 * run first: it fills the table, builds the three parallel field lists through ConstructFields and
 * sets the row limit that both row readers check. The two readers share one row cursor, so mixing
 * their calls advances the same position. Close empties the data and the field lists and puts the
 * cursor back to the start.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using ZenroLor;
namespace QUADATIA.ExcelIO
{
    /// <summary>
    /// Instances keep state between calls, so one instance reads one workbook at a time; a new read
    /// does not reset the row cursor, only Close does.
    /// </summary>
    public class XExcelRead
    {
        /// <summary>
        /// Excel DataSet
        /// </summary>
        private DataSet m_DataSet;
        /// <summary>
        /// 属性字段名称
        /// </summary>
        private List<string> m_FieldNames;
        /// <summary>
        /// 属性字段长度
        /// </summary>
        private List<int> m_FieldLengths;
        /// <summary>
        /// 属性字段类型
        /// </summary>
        private List<FieldType> m_FieldTypes;
        /// <summary>
        /// 当前行
        /// </summary>
        private int m_CurrentRow;
        /// <summary>
        /// 当前列
        /// </summary>
        private int m_CurrentColumn;
        /// <summary>
        /// 读取的最大行数
        /// </summary>
        private int m_MaxRow;
        /// <summary>
        /// 读取的最大列数
        /// </summary>
        private int m_MaxColumn;

        /// <summary>
        /// 当前行
        /// </summary>
        public int CurrentRow
        {
            // Zero-based index of the next data row a reader will look at; it counts rows the
            // spatial reader skipped as well as rows returned.
            get { return m_CurrentRow; }
        }
        /// <summary>
        /// 属性字段名称
        /// </summary>
        public List<string> FieldNames
        {
            // The getters hand out the same list object that Close later empties, and the setters
            // replace the whole list, so entry i here must stay aligned with entry i of
            // FieldLengths and FieldTypes.
            get { return m_FieldNames; }
            set { m_FieldNames = value; }
        }
        /// <summary>
        /// 属性字段长度
        /// </summary>
        public List<int> FieldLengths
        {
            get { return m_FieldLengths; }
            set { m_FieldLengths = value; }
        }
        /// <summary>
        /// 属性字段类型
        /// </summary>
        public List<FieldType> FieldTypes
        {
            get { return m_FieldTypes; }
            set { m_FieldTypes = value; }
        }

        /// <summary>
        /// 总行数
        /// </summary>
        public int Rows
        {
            get
            {
                try
                {
                    // The data row count is returned as is, since the header row is already excluded. Any
                    // exception, such as a null DataSet before a read, gives 0.
                    return m_DataSet.Tables[0].Rows.Count;
                }
                catch
                {
                    return 0;
                }
            }
        }


        /// <summary>
        /// 读取地税局的Excel表格
        /// </summary>
        /// <param name="excelPath">Excel文件的路径</param>
        public void ReadCangZhouExcel(string excelPath)
        {

            // Jet 4.0 with Excel 8.0 reads the older binary workbook format; HDR=Yes takes the
            // first sheet row as column names, and IMEX=1 reads mixed-type columns as text, which
            // suits the string output of the readers.
            string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data source="
                   + excelPath
                   + ";Extended Properties=\"Excel 8.0;HDR=Yes;IMEX=1;\" ";
 
            OleDbConnection excelConnection = new OleDbConnection(strConn);

            excelConnection.Open();

            // The workbook must contain a sheet named Sheet1; the "$" suffix addresses the whole
            // worksheet.
            OleDbDataAdapter excelAdapter = new OleDbDataAdapter("select * from [Sheet1$]", excelConnection);

            m_DataSet = new DataSet();
            // Both readers and the limits below look the table up by the name "CZ"; Rows reaches
            // the same table as Tables[0].
            excelAdapter.Fill(m_DataSet,"CZ");
            // Closing right after Fill works because the DataSet holds a disconnected copy of the
            // rows.
            excelConnection.Close();

            ConstructFields();

            // m_MaxRow bounds the shared cursor; m_MaxColumn is used only as the starting capacity
            // of the lists the readers build.
            m_MaxRow = m_DataSet.Tables["CZ"].Rows.Count;
            m_MaxColumn = m_DataSet.Tables["CZ"].Columns.Count;
        }

        /// <summary>
        /// Builds three parallel lists with 27 entries each, a name, a length and a FieldType per
        /// position, the same count as the strings each reader returns. Each call replaces the
        /// earlier lists instead of appending to them, and the capacity of 26 is only a starting
        /// size that grows to 27.
        /// </summary>
        public void ConstructFields()
        {
            m_FieldNames = new List<string>(26);
            m_FieldLengths = new List<int>(26);
            m_FieldTypes = new List<FieldType>(26);
            m_FieldNames.Add("计算机代码");
            m_FieldNames.Add("地块号");
            m_FieldNames.Add("纳税人名称");
            m_FieldNames.Add("实际占用土地面积");
            m_FieldNames.Add("免税土地面积");
            m_FieldNames.Add("应税土地面积");
            m_FieldNames.Add("所属地段等级");
            m_FieldNames.Add("单位税额");
            m_FieldNames.Add("年应纳税额");
            m_FieldNames.Add("年应免纳税额");
            m_FieldNames.Add("税务机关代码");
            m_FieldNames.Add("税务机关名称");
            m_FieldNames.Add("土地坐落地");
            m_FieldNames.Add("登记注册类型代码");
            m_FieldNames.Add("登记注册类型");
            m_FieldNames.Add("行业门类代码");
            m_FieldNames.Add("行业门类");
            m_FieldNames.Add("法人代表");
            m_FieldNames.Add("土地证号");
            m_FieldNames.Add("所属地段等级代码");
            m_FieldNames.Add("税务部门代码");
            m_FieldNames.Add("税务部门名称");
            m_FieldNames.Add("税务人员代码");
            m_FieldNames.Add("税务人员名称");
            m_FieldNames.Add("土地取得时间");
            m_FieldNames.Add("地税局测量人员");
            m_FieldNames.Add("纳税人签字人员");
            m_FieldLengths.Add(10);
            m_FieldLengths.Add(4);
            m_FieldLengths.Add(50);
            m_FieldLengths.Add(8);
            m_FieldLengths.Add(8);
            m_FieldLengths.Add(8);
            m_FieldLengths.Add(20);
            m_FieldLengths.Add(8);
            m_FieldLengths.Add(8);
            m_FieldLengths.Add(8);
            m_FieldLengths.Add(15);
            m_FieldLengths.Add(50);
            m_FieldLengths.Add(50);
            m_FieldLengths.Add(8);
            m_FieldLengths.Add(50);
            m_FieldLengths.Add(8);
            m_FieldLengths.Add(50);
            m_FieldLengths.Add(10);
            m_FieldLengths.Add(30);
            m_FieldLengths.Add(10);
            m_FieldLengths.Add(15);
            m_FieldLengths.Add(50);
            m_FieldLengths.Add(15);
            m_FieldLengths.Add(10);
            m_FieldLengths.Add(30);
            m_FieldLengths.Add(10);
            m_FieldLengths.Add(10);
            // Type entry i pairs with name and length entry i; for example the fourth entries are
            // a length of 8 and FieldType.Double.
            m_FieldTypes.Add(FieldType.Long);    
            m_FieldTypes.Add(FieldType.Float);   
            m_FieldTypes.Add(FieldType.Long);    
            m_FieldTypes.Add(FieldType.Double);  
            m_FieldTypes.Add(FieldType.Double);  
            m_FieldTypes.Add(FieldType.Double);  
            m_FieldTypes.Add(FieldType.Short);   
            m_FieldTypes.Add(FieldType.Short);   
            m_FieldTypes.Add(FieldType.Double);  
            m_FieldTypes.Add(FieldType.Double);  
            m_FieldTypes.Add(FieldType.Long); 
            m_FieldTypes.Add(FieldType.Long); 
            m_FieldTypes.Add(FieldType.Long); 
            m_FieldTypes.Add(FieldType.Long);
            m_FieldTypes.Add(FieldType.Long); 
            m_FieldTypes.Add(FieldType.Long); 
            m_FieldTypes.Add(FieldType.Long);  
            m_FieldTypes.Add(FieldType.Long);  
            m_FieldTypes.Add(FieldType.Long);  
            m_FieldTypes.Add(FieldType.Long);  
            m_FieldTypes.Add(FieldType.Long);  
            m_FieldTypes.Add(FieldType.Long);  
            m_FieldTypes.Add(FieldType.Long);  
            m_FieldTypes.Add(FieldType.Long);  
            m_FieldTypes.Add(FieldType.Long);  
            m_FieldTypes.Add(FieldType.Long);  
            m_FieldTypes.Add(FieldType.Long);  
        }

        /// <summary>
        /// 读取地税局表中的下一行属性
        /// </summary>
        /// <returns>属性</returns>
        public List<string> ReadCangZhouNextProperties()
        {
            // Capacity only; the list always ends with 27 entries whatever the sheet's column
            // count.
            List<string> data = new List<string>(m_MaxColumn+1);
            // Past the last row the method returns null, which is the end signal for a caller
            // looping over rows.
            if (m_CurrentRow < m_MaxRow)
            {
                DataRowCollection dataRows = m_DataSet.Tables["CZ"].Rows;
                DataRow dr;
                // The post-increment hands out the current row and moves the cursor in one step,
                // so each row is returned once.
                dr = dataRows[m_CurrentRow++];
                data.Clear();
                // Output positions do not follow sheet column order: position 0 is column 0,
                // position 1 is the constant "1", position 2 is column 1, positions 3 to 11 take
                // columns 9 to 11 and 13 to 18, position 12 takes column 8, positions 13 to 18
                // take columns 2 to 7, position 19 takes column 12 and positions 20 to 26 take
                // columns 19 to 25. The sheet needs at least 26 columns or the indexing throws;
                // Trim(' ') strips only spaces, and an empty cell gives "".
                data.Add(dr[0].ToString().Trim(' '));      
                data.Add("1");                 
                data.Add(dr[1].ToString().Trim(' '));
                data.Add(dr[9].ToString().Trim(' '));      
                data.Add(dr[10].ToString().Trim(' '));    
                data.Add(dr[11].ToString().Trim(' '));     
                data.Add(dr[13].ToString().Trim(' '));    
                data.Add(dr[14].ToString().Trim(' '));    
                data.Add(dr[15].ToString().Trim(' '));   
                data.Add(dr[16].ToString().Trim(' '));     
                data.Add(dr[17].ToString().Trim(' ')); 
                data.Add(dr[18].ToString().Trim(' ')); 
                data.Add(dr[8].ToString().Trim(' '));      
                data.Add(dr[2].ToString().Trim(' '));     
                data.Add(dr[3].ToString().Trim(' '));     
                data.Add(dr[4].ToString().Trim(' '));     
                data.Add(dr[5].ToString().Trim(' '));     
                data.Add(dr[6].ToString().Trim(' '));     
                data.Add(dr[7].ToString().Trim(' '));      
                data.Add(dr[12].ToString().Trim(' '));     
                data.Add(dr[19].ToString().Trim(' '));     
                data.Add(dr[20].ToString().Trim(' '));    
                data.Add(dr[21].ToString().Trim(' '));    
                data.Add(dr[22].ToString().Trim(' '));    
                data.Add(dr[23].ToString().Trim(' '));    
                data.Add(dr[24].ToString().Trim(' '));    
                data.Add(dr[25].ToString().Trim(' '));    
                return data;
            }
            return null;
        }
        /// <summary>
        /// 读取图号的Excel表格
        /// </summary>
        /// <returns>属性</returns>
        public List<string> ReadSpatialExcelProperties()
        {
            List<string> data = new List<string>(m_MaxColumn + 1);
            DataRow dr = null;
            // Rows are passed over while the column 0 text is shorter than 8 characters or
            // contains "-" or "rows"; for example "12345" and an empty cell are skipped, while
            // "AB123456" is kept. Length is measured before trimming, so spaces count. Skipped
            // rows are consumed from the shared cursor, and running out of rows while skipping
            // returns null.
            do
            {
                if (m_CurrentRow < m_MaxRow)
                {
                    DataRowCollection dataRows = m_DataSet.Tables["CZ"].Rows;
                    dr = dataRows[m_CurrentRow++];
                }
                else
                {
                    return null;
                }
            } while(dr[0].ToString().Length<8 || dr[0].ToString().Contains("-") || dr[0].ToString().Contains("rows"));
            // Builds the same 27-slot shape as ReadCangZhouNextProperties, filling slots this
            // sheet lacks with "0.0" or "": position 0 is column 0, 1 is "1", 2 is column 1, 10
            // and 11 are columns 7 and 8, 13 to 17 are columns 2 to 6, and 20 to 23 are columns 9
            // to 12. Only columns 0 to 12 are read, so 13 columns are enough here.
            data.Clear();
            data.Add(dr[0].ToString().Trim(' '));      
            data.Add("1");                    
            data.Add(dr[1].ToString().Trim(' '));
            data.Add("0.0");                          
            data.Add("0.0");                          
            data.Add("0.0");                           
            data.Add("");                             
            data.Add("0.0");                        
            data.Add("0.0");                          
            data.Add("0.0");                          
            data.Add(dr[7].ToString().Trim(' '));     
            data.Add(dr[8].ToString().Trim(' '));      
            data.Add("");                             
            data.Add(dr[2].ToString().Trim(' '));     
            data.Add(dr[3].ToString().Trim(' '));     
            data.Add(dr[4].ToString().Trim(' '));    
            data.Add(dr[5].ToString().Trim(' '));     
            data.Add(dr[6].ToString().Trim(' '));    
            data.Add("");                             
            data.Add("");                             
            data.Add(dr[9].ToString().Trim(' '));     
            data.Add(dr[10].ToString().Trim(' '));    
            data.Add(dr[11].ToString().Trim(' '));     
            data.Add(dr[12].ToString().Trim(' '));    
            data.Add(""); 
            data.Add(""); 
            data.Add("");  
            return data;
        }


        /// <summary>
        /// 关闭Excel文件
        /// </summary>
        public void Close()
        {
            // Resetting the cursor and limits makes the next read start from the first data row
            // again.
            m_CurrentColumn = 0;
            m_CurrentRow = 0;
            // DataSet.Clear removes the rows but keeps the tables, so Rows reports 0 afterwards.
            // Close expects a prior ReadCangZhouExcel, since the DataSet and the field lists are
            // created there.
            m_DataSet.Clear();
            m_FieldLengths.Clear();
            m_FieldNames.Clear();
            m_FieldTypes.Clear();
            m_MaxColumn = 0;
            m_MaxRow = 0;
        }
    }
}
