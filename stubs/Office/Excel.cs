// 替代件：Microsoft Office 的 Excel 宿主程序（Microsoft.Office.Interop.Excel），只有代码调用的类型和成员。
// 工作簿模型（活动工作簿、复制并改名的表、Cells[r,c]、Range.Value2、SaveAs、图片）交给 NPOI 2.7.2，
// 打开和保存真实的 .xls/.xlsx 文件；格式设置（对齐、字体、边框、底色、列宽、合并、图片微移）不保留。
// 每个 Excel 是一个自己的进程：Hwnd 是该进程号，经 User32 替代件（stubs/User32）找回，代码的 Kill 结束它。
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlWBATemplate { xlWBATWorksheet }
    public enum XlSheetVisibility { xlSheetVisible }
    public enum XlHAlign { xlHAlignLeft, xlHAlignCenter }
    public enum XlVAlign { xlVAlignTop, xlVAlignCenter }
    public enum Constants { xlSolid }

    /// <summary>
    /// Excel 程序
    /// </summary>
    public abstract class _Application
    {
        internal readonly List<Workbook> books = new List<Workbook>();
        /// <summary>
        /// 活动工作簿
        /// </summary>
        internal Workbook active;
        /// <summary>
        /// 本程序的进程：等着读标准输入，Quit 或宿主退出时关闭输入即结束
        /// </summary>
        readonly Process host;

        protected _Application()
        {
            host = Process.Start(new ProcessStartInfo("cat") { UseShellExecute = false, RedirectStandardInput = true });
            Workbooks = new Workbooks(this);
        }

        public Application Application { get { return (Application)this; } }
        public Workbooks Workbooks { get; private set; }
        /// <summary>
        /// 活动工作簿的表
        /// </summary>
        public Sheets Sheets { get { return active.Sheets; } }
        /// <summary>
        /// 主窗口句柄：即本程序的进程号
        /// </summary>
        public int Hwnd { get { return host.Id; } }
        public bool Visible { get; set; }
        public bool AlertBeforeOverwriting { get; set; }
        public bool DisplayAlerts { get; set; }

        public void Quit()
        {
            books.Clear();
            active = null;
            if (!host.HasExited) host.StandardInput.Close();
        }
    }

    public class Application : _Application { }

    public class ApplicationClass : Application { }

    public class Workbooks
    {
        readonly _Application app;
        internal Workbooks(_Application app) { this.app = app; }

        /// <summary>
        /// 新建只有一张表的工作簿（.xls）并激活
        /// </summary>
        public Workbook Add(object Template)
        {
            IWorkbook book = new HSSFWorkbook();
            book.CreateSheet("Sheet1");
            return Activate(new Workbook(app, book, null));
        }

        /// <summary>
        /// 整个读入文件后即释放它，并激活该工作簿
        /// </summary>
        public Workbook Open(string Filename, params object[] options)
        {
            IWorkbook book = WorkbookFactory.Create(new MemoryStream(File.ReadAllBytes(Filename)));
            return Activate(new Workbook(app, book, Filename));
        }

        /// <summary>
        /// 第 index 个打开的工作簿（从 1 起）
        /// </summary>
        public Workbook this[object index] { get { return app.books[Convert.ToInt32(index) - 1]; } }

        /// <summary>
        /// 不保存，关闭全部工作簿
        /// </summary>
        public void Close()
        {
            app.books.Clear();
            app.active = null;
        }

        Workbook Activate(Workbook wb)
        {
            app.books.Add(wb);
            app.active = wb;
            return wb;
        }
    }

    public class _Workbook
    {
        internal readonly _Application app;
        internal readonly IWorkbook book;
        /// <summary>
        /// 工作簿的文件；SaveAs 之后为新文件
        /// </summary>
        internal string path;
        /// <summary>
        /// 最后 Select 的区域：插入图片的位置
        /// </summary>
        internal Range selection;

        internal _Workbook(_Application app, IWorkbook book, string path)
        {
            this.app = app;
            this.book = book;
            this.path = path;
        }

        public void Save()
        {
            Write(path);
        }

        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            app.books.Remove((Workbook)this);
            if (app.active == this) app.active = app.books.Count > 0 ? app.books[app.books.Count - 1] : null;
        }

        internal void Write(string file)
        {
            using (FileStream fs = File.Create(file))
            {
                book.Write(fs);
            }
            path = file;
        }
    }

    public class Workbook : _Workbook
    {
        internal Workbook(_Application app, IWorkbook book, string path) : base(app, book, path) { }

        public Sheets Sheets { get { return new Sheets(this); } }
        public Sheets Worksheets { get { return Sheets; } }

        /// <summary>
        /// 激活第 index 张表（从 0 起）及本工作簿
        /// </summary>
        internal void Activate(int index)
        {
            book.SetActiveSheet(index);
            book.SetSelectedTab(index);
            app.active = this;
        }
    }

    public class Sheets
    {
        readonly Workbook wb;
        internal Sheets(Workbook wb) { this.wb = wb; }

        public int Count { get { return wb.book.NumberOfSheets; } }

        [IndexerName("_Default")]
        public object this[object index] { get { return get_Item(index); } }

        /// <summary>
        /// 第 index 张表（从 1 起）
        /// </summary>
        public object get_Item(object index)
        {
            return new Worksheet(wb, wb.book.GetSheetAt(Convert.ToInt32(index) - 1));
        }

        /// <summary>
        /// 在活动表之前插入一张新表并激活它
        /// </summary>
        public object Add(object Before, object After, object Count, object Type)
        {
            int at = wb.book.ActiveSheetIndex;
            int n = wb.book.NumberOfSheets + 1;
            while (wb.book.GetSheet("Sheet" + n) != null) n++;
            ISheet sheet = wb.book.CreateSheet("Sheet" + n);
            wb.book.SetSheetOrder(sheet.SheetName, at);
            wb.Activate(at);
            return new Worksheet(wb, sheet);
        }
    }

    public class Worksheet
    {
        internal readonly Workbook wb;
        internal readonly ISheet sheet;
        internal Worksheet(Workbook wb, ISheet sheet)
        {
            this.wb = wb;
            this.sheet = sheet;
        }

        int Index { get { return wb.book.GetSheetIndex(sheet); } }

        /// <summary>
        /// 以 A1 为起点的单元格：Cells[r, c]
        /// </summary>
        public Range Cells { get { return new Range(this, 1, 1, 1, 1); } }

        public Range get_Range(object Cell1, object Cell2)
        {
            Range a = (Range)Cell1, b = (Range)Cell2;
            return new Range(this, a.row1, a.col1, b.row2, b.col2);
        }

        /// <summary>
        /// 表名：NPOI 与 Excel 一样要求唯一、不超过 31 个字符、不含 []:*?/\
        /// </summary>
        public string Name
        {
            get { return sheet.SheetName; }
            set { wb.book.SetSheetName(Index, value); }
        }

        /// <summary>
        /// 下一张表，没有时为 null
        /// </summary>
        public object Next
        {
            get { int i = Index + 1; return i < wb.book.NumberOfSheets ? new Worksheet(wb, wb.book.GetSheetAt(i)) : null; }
        }

        /// <summary>
        /// 把本表复制到同一工作簿的 After 之后，并激活这个副本
        /// </summary>
        public void Copy(object Before, object After)
        {
            ISheet copy = wb.book.CloneSheet(Index);
            int at = ((Worksheet)After).Index + 1;
            wb.book.SetSheetOrder(copy.SheetName, at);
            wb.Activate(at);
        }

        /// <summary>
        /// 把整个工作簿存为 Filename，此后工作簿的文件即为它
        /// </summary>
        public void SaveAs(string Filename, params object[] options)
        {
            wb.Write(Filename);
        }

        /// <summary>
        /// 代码只设为 xlSheetVisible
        /// </summary>
        public XlSheetVisibility Visible
        {
            set { wb.book.SetSheetHidden(Index, SheetState.Visible); }
        }

        public void Delete()
        {
            wb.book.RemoveSheetAt(Index);
        }

        public object Pictures(object Index)
        {
            return new Pictures(this);
        }
    }

    public class Range
    {
        internal readonly Worksheet ws;
        internal readonly int row1, col1, row2, col2;
        internal Range(Worksheet ws, int row1, int col1, int row2, int col2)
        {
            this.ws = ws;
            this.row1 = row1;
            this.col1 = col1;
            this.row2 = row2;
            this.col2 = col2;
        }

        /// <summary>
        /// 相对本区域左上角的单元格（从 1 起）；赋值写入该单元格
        /// </summary>
        [IndexerName("_Default")]
        public object this[object row, object col]
        {
            get
            {
                int r = row1 + Convert.ToInt32(row) - 1, c = col1 + Convert.ToInt32(col) - 1;
                return new Range(ws, r, c, r, c);
            }
            set { SetCell(row1 + Convert.ToInt32(row) - 1, col1 + Convert.ToInt32(col) - 1, value); }
        }

        /// <summary>
        /// 一维数组从左到右填入区域的第一行：超出区域的值舍去，null 留空
        /// </summary>
        public object Value2
        {
            set
            {
                Array values = (Array)value;
                for (int i = 0; i < values.Length && col1 + i <= col2; i++)
                {
                    if (values.GetValue(i) != null) SetCell(row1, col1 + i, values.GetValue(i));
                }
            }
        }

        public object HorizontalAlignment { set { } }
        public object VerticalAlignment { set { } }
        public object WrapText { set { } }
        public object ColumnWidth { set { } }
        public object NumberFormatLocal { set { } }
        public Font Font { get { return new Font(); } }
        public Borders Borders { get { return new Borders(); } }
        public Interior Interior { get { return new Interior(); } }

        public void Merge(object Across) { }

        /// <summary>
        /// 选中本区域：下一张插入的图片放在这里
        /// </summary>
        public void Select()
        {
            ws.wb.selection = this;
        }

        void SetCell(int r, int c, object value)
        {
            IRow row = ws.sheet.GetRow(r - 1) ?? ws.sheet.CreateRow(r - 1);
            ICell cell = row.GetCell(c - 1) ?? row.CreateCell(c - 1);
            if (value is string || value == null)
                cell.SetCellValue((string)value);
            else
                cell.SetCellValue(Convert.ToDouble(value));
        }
    }

    public class Font
    {
        public object Size { set { } }
        public object Bold { set { } }
    }

    public class Borders
    {
        public object LineStyle { set { } }
    }

    public class Interior
    {
        public object ColorIndex { set { } }
        public object Pattern { set { } }
    }

    public class Pictures
    {
        readonly Worksheet ws;
        internal Pictures(Worksheet ws) { this.ws = ws; }

        public ShapeRange ShapeRange { get { return new ShapeRange(); } }

        /// <summary>
        /// 立即读入图片文件（JPEG 或 PNG），放在本表最后选中的区域上（未选过时为 A1）
        /// </summary>
        public Picture Insert(string Filename, object Converter)
        {
            byte[] data = File.ReadAllBytes(Filename);
            Range at = ws.wb.selection != null && ws.wb.selection.ws.sheet == ws.sheet ? ws.wb.selection : ws.Cells;
            IDrawing drawing = ws.sheet.DrawingPatriarch ?? ws.sheet.CreateDrawingPatriarch();
            IClientAnchor anchor = drawing.CreateAnchor(0, 0, 0, 0, at.col1 - 1, at.row1 - 1, at.col2, at.row2);
            drawing.CreatePicture(anchor, ws.wb.book.AddPicture(data, data.Length > 0 && data[0] == 0x89 ? PictureType.PNG : PictureType.JPEG));
            return new Picture();
        }

        public void Select(object Replace) { }
    }

    public class Picture
    {
        public void Select(object Replace) { }
    }

    /// <summary>
    /// 图片的微移不保留
    /// </summary>
    public class ShapeRange
    {
        public void IncrementTop(float Increment) { }
        public void IncrementLeft(float Increment) { }
    }
}
