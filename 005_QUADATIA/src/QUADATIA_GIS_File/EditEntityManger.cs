using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using QUADATIA.CoordLib;
using ZenroLor;

namespace QUADATIA_GIS_File
{
    /// <summary>
    /// 地图窗口的编辑：加点线面、选中实体、移动顶点或整个实体、删除，结果交图层的编辑缓冲。
    /// 现在只有“无编辑”的状态；编辑本身在 issue 9 写
    /// </summary>
    public class EditEntityManger
    {
        public delegate void EditPropertiesHandle(VectorLayer vl, int entityID);
        public delegate void AddEntityFinishedHandle(VectorLayer vl, int entityID);
        /// <summary>选中了要编辑属性的实体</summary>
        public event EditPropertiesHandle EditProperties;
        /// <summary>新实体已存入图层</summary>
        public event AddEntityFinishedHandle AddEntityFinished;

        /// <summary>光标是否落在编辑中的实体上</summary>
        public class EditEntityCaptureInfo
        {
            public bool bCaptureEditingEntity;
        }

        /// <summary>编辑中的图层，null 为无</summary>
        public VectorLayer editingVL;
        /// <summary>正在采集新线、面的顶点</summary>
        public bool bAddingCoord;
        /// <summary>显示编辑实体的顶点</summary>
        public bool bNeedShowEditVertex;
        /// <summary>正在拖动顶点、整个实体</summary>
        public bool bMovingVertex, bMovingEditingEntity;
        public EditEntityCaptureInfo editEntityCaptureInfo = new EditEntityCaptureInfo();
        /// <summary>编辑实体的屏幕点，无编辑实体时为 null</summary>
        public List<Point> liEditingEntityScreenInfos;
        /// <summary>拖动的起点与当前点（地图坐标）</summary>
        public PointD EditPrimaryCoord, EditLastCoord;

        private List<XCoord> m_AddingCoords = new List<XCoord>();

        /// <summary>已采集的顶点数</summary>
        public int AddingCoordCounts
        {
            get { return m_AddingCoords.Count; }
        }

        /// <summary>有选中要编辑坐标的实体</summary>
        public bool bHaveEditEntity
        {
            get { return liEditingEntityScreenInfos != null; }
        }

        /// <summary>光标捕捉到顶点</summary>
        public bool bSnapVertex
        {
            get { return false; }
        }

        /// <summary>编辑实体外接矩形的中心</summary>
        public PointD EditMBRCenter
        {
            get { return new PointD(); }
        }

        public void AddCoord(XCoord client, Point screen, Graphics g)
        {
            throw new NotImplementedException("issue 9");
        }

        public void FinishedAddEntityCoord(QUADATIADatumPar datumPar, QUADATIATempPar tempPar)
        {
            throw new NotImplementedException("issue 9");
        }

        /// <summary>去掉最后一个已采集的顶点</summary>
        public void CancelOneCoord()
        {
            if (m_AddingCoords.Count > 0) m_AddingCoords.RemoveAt(m_AddingCoords.Count - 1);
        }

        /// <summary>去掉全部已采集的顶点</summary>
        public void CancelAllCoord()
        {
            m_AddingCoords.Clear();
        }

        public void ReCalculateAddingScreenCoord(CoordConvertParams cParams, Graphics g)
        {
            throw new NotImplementedException("issue 9");
        }

        public void SnapEditEntity(XCoord cursor)
        {
            throw new NotImplementedException("issue 9");
        }

        public void SelectVertex(bool add)
        {
            throw new NotImplementedException("issue 9");
        }

        public void FinishedEditEntityCoord(QUADATIADatumPar datumPar, QUADATIATempPar tempPar)
        {
            throw new NotImplementedException("issue 9");
        }

        public void RemoveEntityCoord()
        {
            throw new NotImplementedException("issue 9");
        }

        /// <summary>清除顶点、编辑实体与标志</summary>
        public void ClearAllEditInfo()
        {
            m_AddingCoords.Clear();
            liEditingEntityScreenInfos = null;
            bAddingCoord = bMovingVertex = bMovingEditingEntity = false;
            editEntityCaptureInfo.bCaptureEditingEntity = false;
        }

        /// <summary>编辑实体的轮廓（偏移 dx, dy 像素），同一偏移画两次即擦去；无编辑实体时不画</summary>
        public void DrawXorEditEntity(Graphics g, int dx, int dy, bool b, Color color, int width, DashStyle style)
        {
            if (liEditingEntityScreenInfos == null) return;
            throw new NotImplementedException("issue 9");
        }

        public void DrawXorMovingVertexLine(GDI32.GDI32 gdi, int dx, int dy)
        {
            throw new NotImplementedException("issue 9");
        }

        public void ReLoadSelectedEditEntity(CoordConvertParams cParams, EdgeBox showBox, Rectangle client)
        {
            throw new NotImplementedException("issue 9");
        }
    }
}
