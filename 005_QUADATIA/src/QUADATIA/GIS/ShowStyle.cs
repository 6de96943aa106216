/*
 * Holds one layer's display settings: name, path, draw order, visibility, edit and select flags,
 * label field, shape and file type, plus its field names and symbol. The copy constructor gives
 * the copy its own field-name list and its own XSign, so changes to those on the copy leave the
 * original alone. DateStyle is assigned directly, with no clone.
 */
using System.Collections.Generic;

namespace QUADATIA.GIS
{
    /// <summary>
    /// 一个图层的显示设置
    /// </summary>
    public class ShowStyle
    {
        /// <summary>
        /// Set only by the constructors; DateStyle has no setter.
        /// </summary>
        private MyDateStyle m_DateStyle;
        private List<string> m_FieldNames = new List<string>();
        private XSign m_Sign = new XSign();

        public string LayerName = "";
        public string LayerFullPath = "";
        /// <summary>绘制顺序，0 在最上</summary>
        public byte LayerIndex;
        public bool Visiable = true;
        public bool Editable = false;
        public bool Selectable = true;
        /// <summary>标注字段序号，255 为不标注</summary>
        public byte MarkFieldIndex = 255;
        public ZenroLor.ShapeType ShapeType;
        public ZenroLor.CoordFileType FileType;

        public ShowStyle(MyDateStyle dateStyle)
        {
            m_DateStyle = dateStyle;
        }

        /// <summary>
        /// 深复制：对话框编辑副本，取消时原表不变
        /// </summary>
        public ShowStyle(ShowStyle style)
        {
            m_DateStyle = style.m_DateStyle;
            m_FieldNames = new List<string>(style.m_FieldNames);
            m_Sign = new XSign(style.m_Sign);
            LayerName = style.LayerName;
            LayerFullPath = style.LayerFullPath;
            LayerIndex = style.LayerIndex;
            Visiable = style.Visiable;
            Editable = style.Editable;
            Selectable = style.Selectable;
            MarkFieldIndex = style.MarkFieldIndex;
            ShapeType = style.ShapeType;
            FileType = style.FileType;
        }

        public MyDateStyle DateStyle
        {
            get { return m_DateStyle; }
        }

        public List<string> FieldNames
        {
            get { return m_FieldNames; }
            // The setter keeps the given list itself, so later changes the caller makes to it show
            // here.
            set { m_FieldNames = value; }
        }

        public XSign Sign
        {
            get { return m_Sign; }
            set { m_Sign = value; }
        }
    }
}
