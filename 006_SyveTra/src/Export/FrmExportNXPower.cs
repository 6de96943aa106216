/*
 * Exports all the given layers into one indented XML file when the base dialog is shown. Each
 * layer becomes a Layer element carrying its name and its numeric shape type. Each entity row from
 * Rows, with coordinates in degrees, becomes an Entity element. Each value becomes a Field named
 * by the header column at the same index. Exceptions pass to the base form, which reports them.
 */
using System.Xml;
using ZenroLor;

namespace NXPower
{
    /// <summary>
    /// 导出银川电力服务器数据：全部图层写入一个 xml 文件（ShapeType：1 点、2 线、3 面）
    /// <code>
    /// &lt;Layers&gt;
    ///   &lt;Layer Name="杆塔" ShapeType="1"&gt;
    ///     &lt;Entity&gt;&lt;Field Name="ID"&gt;0&lt;/Field&gt;&lt;Field Name="字段"&gt;值&lt;/Field&gt;…&lt;Field Name="坐标"&gt;纬度 经度 高程;…&lt;/Field&gt;&lt;/Entity&gt;
    /// </code>
    /// </summary>
    public class FrmExportNXPower : SyveTra.ExportProgressForm
    {
        private VectorLayer[] m_Layers;
        private string m_XmlPath;

        public FrmExportNXPower(VectorLayer[] layers, string xmlPath)
            : base("导出银川电力服务器数据")
        {
            m_Layers = layers;
            m_XmlPath = xmlPath;
            //调用者不报告结果
            m_ShowResult = true;
        }

        protected override void Export()
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter w = XmlWriter.Create(m_XmlPath, settings))
            {
                w.WriteStartElement("Layers");
                for (int i = 0; i < m_Layers.Length; i++)
                {
                    VectorLayer vl = m_Layers[i];
                    // Progress is reported before each layer, so 4 layers show 0, 25, 50 and 75;
                    // this loop never reports 100.
                    UpdateState(i * 100 / m_Layers.Length, "正在导出图层:" + vl.LayerName);
                    string[] header = Header(vl).ToArray();
                    w.WriteStartElement("Layer");
                    w.WriteAttributeString("Name", vl.LayerName);
                    // Writes the enum's numeric value, cast to byte, rather than its name.
                    w.WriteAttributeString("ShapeType", ((byte)vl.ShapeType).ToString());
                    foreach (string[] row in Rows(vl, Degrees))
                    {
                        w.WriteStartElement("Entity");
                        for (int j = 0; j < row.Length; j++)
                        {
                            w.WriteStartElement("Field");
                            // The field name comes from the header column at the same index, so
                            // each row is expected to have as many values as the header.
                            w.WriteAttributeString("Name", header[j]);
                            w.WriteString(row[j]);
                            w.WriteEndElement();
                        }
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
        }
    }
}
