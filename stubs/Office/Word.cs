// 替代件：Microsoft Office 的 Word 宿主程序（Microsoft.Office.Interop.Word），只有代码调用的类型和成员。
// 文档记下键入的文字，光标每移动一次另起一行；Save 把这些文字作为纯文本（UTF-8）写入文档的文件，
// 覆盖由模板复制来的内容。下划线等格式不保留。
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    public enum WdKey { wdKeyControl }
    public enum WdUnits { wdCharacter, wdLine, wdStory, wdCell }
    public enum WdUnderline { wdUnderlineNone, wdUnderlineSingle }

    /// <summary>
    /// Word 程序
    /// </summary>
    public abstract class _Application
    {
        internal readonly List<Document> docs = new List<Document>();

        protected _Application()
        {
            Documents = new Documents(this);
        }

        public Application Application { get { return (Application)this; } }
        public Documents Documents { get; private set; }

        /// <summary>
        /// 不保存，关闭全部文档
        /// </summary>
        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            docs.Clear();
        }
    }

    public class Application : _Application { }

    public class ApplicationClass : Application { }

    public class Documents
    {
        readonly _Application app;
        internal Documents(_Application app) { this.app = app; }

        /// <summary>
        /// 打开 FileName：文档从空白开始，保存时写回该文件
        /// </summary>
        public Document Open(ref object FileName, ref object o2, ref object o3, ref object o4, ref object o5, ref object o6,
            ref object o7, ref object o8, ref object o9, ref object o10, ref object o11, ref object o12, ref object o13,
            ref object o14, ref object o15, ref object o16)
        {
            Document doc = new Document(app, (string)FileName);
            app.docs.Add(doc);
            return doc;
        }
    }

    public class Document
    {
        readonly _Application app;
        readonly string path;
        internal Document(_Application app, string path)
        {
            this.app = app;
            this.path = path;
            ActiveWindow = new Window();
        }

        public Window ActiveWindow { get; private set; }

        public void Activate() { }

        public void Save()
        {
            File.WriteAllText(path, ActiveWindow.Selection.text.ToString(), Encoding.UTF8);
        }

        /// <summary>
        /// 不保存，关闭文档
        /// </summary>
        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            app.docs.Remove(this);
        }
    }

    public class Window
    {
        public Selection Selection { get; private set; }
        internal Window() { Selection = new Selection(); }
    }

    public class Selection
    {
        /// <summary>
        /// 文档中键入的文字
        /// </summary>
        internal readonly StringBuilder text = new StringBuilder();

        public Font Font { get; private set; }
        internal Selection() { Font = new Font(); }

        public void TypeText(string Text)
        {
            text.Append(Text);
        }

        /// <summary>
        /// Always 0 here, whereas Word returns how many characters the selection actually moved.
        /// </summary>
        public int HomeKey(ref object Unit, ref object Extend) { return Move(0); }
        public int EndKey(ref object Unit, ref object Extend) { return Move(0); }
        /// <summary>
        /// Returns the requested Count even where Word would move fewer units, such as at the end
        /// of the document.
        /// </summary>
        public int MoveUp(ref object Unit, ref object Count, ref object Extend) { return Move(Count); }
        public int MoveDown(ref object Unit, ref object Count, ref object Extend) { return Move(Count); }
        public int MoveLeft(ref object Unit, ref object Count, ref object Extend) { return Move(Count); }
        public int MoveRight(ref object Unit, ref object Count, ref object Extend) { return Move(Count); }

        /// <summary>
        /// 移动光标：此前键入的文字结束一行；返回移动的数目
        /// </summary>
        int Move(object count)
        {
            if (text.Length > 0 && text[text.Length - 1] != '\n') text.Append(Environment.NewLine);
            return Convert.ToInt32(count);
        }
    }

    public class Font
    {
        public WdUnderline Underline { get; set; }
    }
}
