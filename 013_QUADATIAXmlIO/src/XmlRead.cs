/*
 * Loads an XML file as a two-level tree: each child of the root is a device-type group, and each
 * group's children are devices. ReadLORDALIOXml must run first; it puts a cursor on the first
 * device of the first group and counts devices. Each GetNextEntity call turns one device into a
 * list of strings, advances the cursor across groups, and returns null when all are read. Helpers
 * map the enums to and from digit strings.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace QUADATIA.XmlIO
{
    public class XmlRead
    {
        /// <summary>
        /// Current group and current device; together they are the read cursor shared between
        /// calls.
        /// </summary>
        private XmlNode m_DeviceTypeNode;
        private XmlNode m_DeviceInfoNode;

        private XmlNode tmpNode;

        /// <summary>
        /// Added to on every load and never reset.
        /// </summary>
        private int allEntities;

        public int AllEntities
        {
            get { return allEntities; }
        }

        /// <summary>
        /// 读取xml文件
        /// </summary>
        /// <param name="path"></param>
        public void ReadLORDALIOXml(String path)
        {
            XmlDocument doc = new XmlDocument();
            // External DTDs and entities are not resolved.
            doc.XmlResolver = null;
            doc.Load(path);

            XmlElement root = doc.DocumentElement;

            // If the root has no children this is null and the next line throws.
            m_DeviceTypeNode = root.FirstChild;
            m_DeviceInfoNode = m_DeviceTypeNode.FirstChild;

            //统计元素数量
            for (XmlNode node = root.FirstChild;node!=null ;node=node.NextSibling)
            {
                // Counts every child node of each group, so this matches the devices returned only
                // when groups hold nothing else.
                allEntities += node.ChildNodes.Count;
            }
        }

        /// <summary>
        /// 按顺序返回实体属性
        /// </summary>
        /// <returns></returns>
        public List<String> GetNextEntity()
        {
            List<String> entityInfo = new List<String>();

            while (true)
            {
                if (m_DeviceInfoNode != null)
                {
                    // The result is [first child, device type, second child, fifth child onward];
                    // the third and fourth are skipped, so each device needs at least four
                    // children or a null sibling throws.
                    tmpNode = m_DeviceInfoNode.FirstChild;

                    //判断是什么设备，如果不检查xml中的设备类型会读配线
                    entityInfo.Add(GetDevType(m_DeviceTypeNode.OuterXml.Substring(17,3)).ToString());
                    entityInfo.Insert(0,tmpNode.InnerText);

                    tmpNode = tmpNode.NextSibling;//备用
                    entityInfo.Add(tmpNode.InnerText);

                    tmpNode = tmpNode.NextSibling;
                    tmpNode = tmpNode.NextSibling;//x坐标

                    while ((tmpNode = tmpNode.NextSibling) != null)//y坐标之后
                    {
                        entityInfo.Add(tmpNode.InnerText);
                    }

                    // Advanced before returning so the next call resumes at the following device.
                    m_DeviceInfoNode = m_DeviceInfoNode.NextSibling;

                    return entityInfo;

                }
                else
                {
                    // Looping again skips groups that have no children.
                    if (m_DeviceTypeNode.NextSibling != null)
                    {

                        m_DeviceTypeNode = m_DeviceTypeNode.NextSibling;
                        m_DeviceInfoNode = m_DeviceTypeNode.FirstChild;
                    }
                    else break;
                }
            }

            // Further calls also return null, since the cursor stays at the end.
            return null;//如果读完了，就返回空，读取时检查引用是否为空即可
        }

        private int GetDevType(String value)
        {
            int index = value.IndexOf('\"');
            return Int32.Parse(value.Substring(0,index));
        }


        /// <summary>
        /// 枚举类转换为字符串
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        public static String DirectionToString(LORDALIO_Direction dir)
        {
            if (dir == LORDALIO_Direction.East)
                return "4";
            if (dir == LORDALIO_Direction.North)
                return "2";
            if (dir == LORDALIO_Direction.South)
                return "1";
            if (dir == LORDALIO_Direction.West)
                return "3";
            else return "0";
        }
        /// <summary>
        /// Every value other than Broken or Fixing, New included, gives "1".
        /// </summary>
        public static String StateToString(LORDALIO_State state)
        {
            if (state==LORDALIO_State.Broken)
                return "2";
            if (state==LORDALIO_State.Fixing)
                return "3";
            else return "1";
        }
        /// <summary>
        /// 字符串转换枚举
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public LORDALIO_Direction StringToDirection(String value)
        {
            if (value == ""||value=="0")
                return LORDALIO_Direction.None;
            if (value == "1")
                return LORDALIO_Direction.South;
            if (value == "2")
                return LORDALIO_Direction.North;
            if (value == "3")
                return LORDALIO_Direction.West;
            if (value == "4")
                return LORDALIO_Direction.East;
            else return LORDALIO_Direction.None;
        }
        public LORDALIO_State StringToState(String value)
        {
            // Any unrecognised string, including empty, maps to Fixing.
            if (value == "1")
                return LORDALIO_State.New;
            if (value == "2")
                return LORDALIO_State.Broken;
            else return LORDALIO_State.Fixing;
        }

    }
}
