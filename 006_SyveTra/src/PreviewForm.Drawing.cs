using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.IO;
using QUADATIA.GIS;
using ZenroLor;
using QUADATIA.CoordLib;
using QUADATIA.ComponentsForm;

namespace SyveTra
{
    public partial class PreviewForm
    {
        /// <summary>向量文件转格网文件</summary>
        public void VectorToGrid()
        {
            FrmV2G.DrawMapHandle drawMapHandle = new FrmV2G.DrawMapHandle(DrawOrignalMap);
            FrmV2G.DrawMapHandle drawBMapHandle = new FrmV2G.DrawMapHandle(GetThumbImage);
            FrmV2G.GetClientPosHandle showPosHandle = new FrmV2G.GetClientPosHandle(GetShowStylePosition2);
            // Hands over the full renderer for the grid output, the overview renderer for the
            // preview and the position formatter. The dialog is modal and disposed once it closes.
            FrmV2G vf = new FrmV2G(drawMapHandle, drawBMapHandle, showPosHandle, GetAllLayerBound(), datumPar);

            vf.ShowDialog();
            vf.Dispose();
            vf = null;
        }

        /// <summary>保存编辑数据</summary>
        public void SaveEditBuffer()
        {
            if (liVectorLayers == null || liVectorLayers.Count == 0)
                return;
            foreach (VectorLayer layer in liVectorLayers)
                layer.SaveBufferCoord();
        }

        /// <summary>检查是否有可编辑图层，并使编辑属性窗对应然层完持同</summary>
        private bool CheckAnyEditableLayer()
        {
            if (liShowStyles == null || liShowStyles.Count == 0)
                return false;
            bool isEdit = false;
            string layerName = "";
            // The first editable style in list order decides which layer becomes current in the
            // attribute window.
            foreach (ShowStyle xss in liShowStyles)
            {
                if (xss.Editable)
                {
                    isEdit = true;
                    layerName = xss.LayerName;
                    break;
                }
            }
            //只要有一个可编辑图层即可以编辑，同时通知属性编辑窗把选定可编辑层设为当前层
            if (frmEditPro != null && frmEditPro.Visible)
            {
                // With no editable layer left, a visible attribute window is hidden.
                if (!isEdit)
                    frmEditPro.Visible = false;
                else
                {
                    if (layerName != frmEditPro.CurrentVectorLayer.LayerName)
                    {
                        // If no vector layer has that name, the window keeps its current layer.
                        foreach (VectorLayer layer in liVectorLayers)
                        {
                            if (layer.LayerName == layerName)
                            {
                                frmEditPro.CurrentVectorLayer = layer;
                                break;
                            }
                        }
                    }
                }
            }
            return isEdit;
        }

        /// <summary>显示选中的对手坐标</summary>
        private void ShowSelectedVertex()
        {
            // An empty selection returns before the list is rebuilt, so the previous vertex list
            // remains.
            if (liSelectedEntities == null || liSelectedEntities.Count == 0)
                return;
            liSelectedCoords = new List<XCoord>();
            object entity = new object();
            foreach (SelectedEntity se in liSelectedEntities)
            {
                foreach (VectorLayer layer in liVectorLayers)
                {
                    // Only the first layer with the entity's name is used. Areas add every
                    // island's outer ring and then its inner rings, and other shape types add
                    // nothing.
                    if (se.LayerName == layer.LayerName)
                    {
                        entity = layer.GetCoordInCurrent(se.EntityID, true);
                        if (entity != null)
                        {
                            if (layer.ShapeType == ShapeType.Point)
                            {
                                liSelectedCoords.Add(new XCoord(((XPoint)entity).Coord));
                                break;
                            }
                            else if (layer.ShapeType == ShapeType.Area)
                            {
                                XArea xa = (XArea)entity;
                                foreach (XIsland xi in xa.Islands)
                                {
                                    liSelectedCoords.AddRange(xi.OutRing);
                                    foreach (XPart part in xi.InRings)
                                        liSelectedCoords.AddRange(part.Points);
                                }
                                break;
                            }
                            else if (layer.ShapeType == ShapeType.Line)
                            {
                                XLine xl = (XLine)entity;
                                foreach (XPart part in xl.Parts)
                                    liSelectedCoords.AddRange(part.Points);
                                break;
                            }
                            else
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>选择可编辑层并吸附顶点</summary>
        private void SnapVertex(PointD currentPos)
        {
            if (liVectorLayers == null || liVectorLayers.Count == 0)
                return;
            if (bMouseDown) return;
            if (currentTool == MyToolType.AddBreakVertex || currentTool == MyToolType.AutoCircle) 
                if (bMouseDown) return;
            // The snap radius is one pixel's map width times SnapSense. For example, 0.5 units per
            // pixel with SnapSense 5 gives 2.5 map units in both X and Y.
            double offset = VectorLayer.OnePixelDistance(currentCParams).X * m_WorkOption.SnapSense;
            // While the cursor stays within the radius of the last snapped vertex, the current
            // snap and tooltip are kept and nothing is searched.
            if (m_SnapClientPos != null)
                if (Math.Abs(currentPos.X - m_SnapClientPos.X) <= offset &&
                    Math.Abs(currentPos.Y - m_SnapClientPos.Y) <= offset)
                    return;
            Point oldSnapScreenPos = new Point();
            bool foundSnap = false;
            // Layers are searched in list order and the first layer with a vertex in range wins.
            // m_SnapClientPos is overwritten for each layer, so it ends up null when nothing is
            // found.
            foreach (VectorLayer layer in liVectorLayers)
            {
                m_SnapClientPos = layer.GetOneCoordInCurrent(new XCoord(currentPos.X, currentPos.Y), offset);
                if (m_SnapClientPos != null)
                {
                    //吸附到顶点
                    m_SnapScreenPos = VectorLayer.ClientToScreen(currentCParams, m_SnapClientPos.X, m_SnapClientPos.Y);
                    m_bSnaped = true;
                    m_SnapedCoord = new XCoord(m_SnapClientPos);
                    m_Gdi32byCavans.FillPointBigRect(m_SnapScreenPos);
                    if (m_WorkOption.ShowVertexCoordWhileSnaped)
                    {
                        // A snapped vertex shows its tooltip after 500 ms.
                        toolTip1.InitialDelay = 500;
                        string[] xyh = GetShowStylePosition(m_SnapClientPos.X, m_SnapClientPos.Y, m_SnapClientPos.H);
                        this.toolTip1.SetToolTip(pn_Canvas, Properties.Resources.Str_B_X + ":" + xyh[0] + '\n' +
                            Properties.Resources.Str_L_y + ":" + xyh[1] + '\n' +
                            Properties.Resources.Str_H_h + ":" + xyh[2]);
                    }
                    foundSnap = true;
                    break;
                }
            }
            if (!m_OldSnapScreenPos.IsEmpty)
                if (Math.Abs(m_OldSnapScreenPos.X - oldSnapScreenPos.X) <= 20 ||
                    Math.Abs(m_OldSnapScreenPos.Y - oldSnapScreenPos.Y) <= 20)
                {
                    m_Gdi32byCavans.FillPointBigRect(m_OldSnapScreenPos);
                    m_OldSnapScreenPos = oldSnapScreenPos;
                }
            if (!foundSnap)
            {
                m_SnapScreenPos = new Point();
                this.toolTip1.Hide(pn_Canvas);
                // An InitialDelay of 1,000,000 ms keeps the tooltip from popping up by hovering
                // while nothing is snapped.
                toolTip1.InitialDelay = 1000000;
                m_bSnaped = false;
            }
        }

        /// <summary>检测现有属性表中与新加图层的名称冲突否，有则返回其序号，否则返回-1</summary>
        private int CheckRightShowStyle(List<XEssential> liEsses, string essName)
        {
            int i = 0;
            foreach (XEssential xe in liEsses)
            {
                // Names are compared exactly, case included, and the first match wins. An empty
                // list returns -1.
                if (essName == xe.EssName)
                    return i;
                i++;
            }
            return -1;
        }

        /// <summary>载入参数文件并设置坐标基准</summary>
        private void LoadDam(string damPath)
        {
            // A missing file leaves datumPar, tempPar and initialDatum as they were.
            if (File.Exists(damPath))
            {
                ProjectionForm pf = new ProjectionForm(damPath);
                datumPar = pf.DatumPar;
                tempPar = pf.TempPar;
                initialDatum = true;
                pf.Dispose();
            }
        }

        /// <summary>向量化数据保存为字典文件(edt)，其中所有字段属性都取默认值</summary>
        public void AbstractDintionary(string savePath)
        {
            List<XEssential> liEsses = new List<XEssential>();
            XEssential essT;
            XField fieldT;
            // Styles are walked last to first, so the dictionary lists layers in drawing order.
            // Layers without a style and grid layers are not written, and duplicate names give
            // duplicate entries.
            for (int i = liShowStyles.Count - 1; i >= 0; i--)
                foreach (VectorLayer vl in liVectorLayers)
                    if (vl.LayerName == liShowStyles[i].LayerName)
                    {
                        essT = new XEssential();
                        essT.EssName = vl.LayerName;
                        essT.EssSign = liShowStyles[i].Sign;
                        essT.EssType = vl.ShapeType;
                        // FieldTypes and FieldLens are read by the same index as FieldName, so
                        // they must be at least as long.
                        for (int j = 0; j < vl.FieldName.Count; j++)
                        {
                            fieldT = new XField();
                            fieldT.NAME = vl.FieldName[j];
                            fieldT.TYPE = vl.FieldTypes[j];
                            fieldT.Length = vl.FieldLens[j];
                            essT.EssFields.Add(fieldT);
                        }
                        liEsses.Add(essT);
                    }
            FileIO.SaveDictionary(savePath, liEsses);
        }

        private void AddBackViewStack(ViewStrack newBVS)
        {
            // Each stack holds at most 20 views as long as entries are added only here. The oldest
            // entry, at index 0, is dropped first and the newest is at the end.
            if (liBackViewStracks.Count == 20)
                liBackViewStracks.RemoveAt(0);
            liBackViewStracks.Add(newBVS);
        }

        private void AddNextViewStack(ViewStrack newNVS)
        {
            if (liNextViewStracks.Count == 20)
                liNextViewStracks.RemoveAt(0);
            liNextViewStracks.Add(newNVS);
        }

        /// <summary>图像鸟瞰图窗口图像、范围、焦点窗口等的设置</summary>
        /// <param name="need2ChangeImage">是否需要重新生成图像</param>
        private void SetBirdEyeImage(bool need2ChangeImage)
        {
            // Returns only when there are no vector and no grid layers.
            if (liVectorLayers == null)
                if (liGridImages == null)
                    return;
            allLayerBound = GetAllLayerBound();
            if (need2ChangeImage)
            {
                Graphics g = Graphics.FromImage(frmBEF.ShowImage);
                g.Clear(Color.White);
                EdgeBox edge = allLayerBound;
                CoordConvertParams cParams = new CoordConvertParams();
                // Fits the whole extent into the overview window and may adjust edge to the
                // window's proportions.
                VectorLayer.GetFullCanvasCParams(ref cParams, ref edge, frmBEF.ClientRectangle);
                this.GetThumbImage(g, cParams, edge, frmBEF.ClientRectangle);
                g.Dispose();
            }
            frmBEF.AllBound = allLayerBound;
            // Points the overview back at this form and the visible box so it can draw the focus
            // frame.
            frmBEF.FocusFrm = (Form)this;
            frmBEF.SeeBound = currentShowBox;
        }

        private EdgeBox GetAllLayerBound()
        {
            EdgeBox eb = new EdgeBox();
            bool getFirst = true;
            if (liVectorLayers != null)
            {                              
                foreach (VectorLayer layer in liVectorLayers)
                {
                    if (getFirst)
                    {
                        // Empty vector bounds are skipped. Grid bounds are always merged, and with
                        // no layers at all the default EdgeBox is returned.
                        if (!layer.LayerBound.IsEmpty())
                        {
                            eb = layer.LayerBound;
                            getFirst = false;
                        }
                    }
                    else
                        if (!layer.LayerBound.IsEmpty())
                            eb = eb.GetLargeMBR(layer.LayerBound);
                }
            }
            if (liGridImages != null)
            {
                foreach (GridImageData gid in liGridImages)
                {
                    if (getFirst)
                    {
                        eb = gid.LayerBound;
                        getFirst = false;
                    }
                    else
                        eb = eb.GetLargeMBR(gid.LayerBound);
                }
            }
            return eb;
        }

        private EdgeBox GetAllVisiableLayerBound()
        {
            EdgeBox eb = new EdgeBox();            
            // Needs a non-null vector list and merges only visible vector layers. Grid images are
            // not included.
            for(int i = 0; i < liVectorLayers.Count; i++)
            {
                if (liVectorLayers[i].Visiable)
                {
                    if (eb.IsEmpty())
                        eb = liVectorLayers[i].LayerBound;
                    else
                    {
                        eb.Xmin = Math.Min(eb.Xmin, liVectorLayers[i].LayerBound.Xmin);
                        eb.Ymin = Math.Min(eb.Ymin, liVectorLayers[i].LayerBound.Ymin);
                        eb.Xmax = Math.Max(eb.Xmax, liVectorLayers[i].LayerBound.Xmax);
                        eb.Ymax = Math.Max(eb.Ymax, liVectorLayers[i].LayerBound.Ymax);
                    }
                }
            }
            return eb;
        }

        /// <summary>读数据并在缓冲中绘制地图，然后绘画</summary>
        private void ReadAndDraw()
        {
            if (m_BufferMap == null) return;
            Graphics g = Graphics.FromImage(m_BufferMap);
            g.Clear(System.Drawing.Color.White);
            // The mark grid has one cell per 10 by 10 pixels, and integer division drops a partial
            // cell, so an 805 by 603 canvas gives 80 by 60 cells.
            m_MarkGrid = new bool[pn_Canvas.Width / 10, pn_Canvas.Height / 10];
            SortShowLayer();
            // Styles are walked from last to first, so the last style is painted first and the
            // first style ends up on top. SortShowLayer must run before this loop.
            for (int j = liShowStyles.Count - 1; j >= 0; j--)
            {
                if (liShowStyles[j].Visiable == false)
                    continue;
                for (int i = 0; liVectorLayers != null && i < liVectorLayers.Count; i++)
                    if (liVectorLayers[i].LayerName == liShowStyles[j].LayerName)
                    {
                        //将此文件重显示范围
                        liVectorLayers[i].GetCoord(currentShowBox, pn_Canvas.ClientRectangle);

                        if (liShowStyles[j].Sign.AreaFillStyle == 1)
                        {
                            DrawLayer(currentCParams, currentShowBox, g, liVectorLayers[i], true, liShowStyles[j]);
                            break;
                        }
                        else
                        {
                            DrawLayer(currentCParams, currentShowBox, g, liVectorLayers[i], false, liShowStyles[j]);
                            break;
                        }
                    }
                // A style is checked against grid images as well as vector layers. The break above
                // leaves only the vector loop.
                for (int i = 0; liGridImages != null && i < liGridImages.Count; i++)
                    if (liGridImages[i].LayerName == liShowStyles[j].LayerName)
                    {
                        if (!liShowStyles[j].Visiable)
                            break;
                        Image image = liGridImages[i].GetImage(currentShowBox, pn_Canvas.ClientRectangle);
                        if (image != null)
                        {
                            // Grid images are drawn at the canvas origin at their own size and
                            // disposed right after, so each call must return a new image.
                            g.DrawImage(image, new Point(0, 0));
                            image.Dispose();
                        }
                    }
            }
            SetScale();
            g.Dispose();
            // The buffer now matches the current view, so any pan offset from dragging is reset to
            // zero.
            m_PanX = m_oldPanX = 0;
            m_PanY = m_oldPanY = 0;

            // Edit and GPS overlays hold screen positions that depend on currentCParams, so they
            // are recomputed after every redraw of the buffer.
            if (m_EditEntityManager.liEditingEntityScreenInfos != null)
                m_EditEntityManager.ReLoadSelectedEditEntity(currentCParams, currentShowBox, pn_Canvas.ClientRectangle);
            m_DueNetReceivedData.ReCalculateGPSCoord(currentCParams, currentShowBox);
            DrawCanvas(DrawCanvasExecutor.FromRedrawBufferMap);
            //通知鸟瞰图刷新
            if (frmBEF != null)
                frmBEF.SeeBound = currentShowBox; 
        }

        /// <summary>在缓冲中绘制地图，然后绘画</summary>
        public void GetThumbImage(Graphics g, CoordConvertParams cParams,
            EdgeBox showMBR, Rectangle screenRect)
        {

            for (int j = liShowStyles.Count - 1; j >= 0; j--)
            {
                if (liShowStyles[j].Visiable == false)
                    continue;
                for (int i = 0; liVectorLayers != null && i < liVectorLayers.Count; i++)
                    if (liVectorLayers[i].LayerName == liShowStyles[j].LayerName)
                    {
                        // Works on a copy of the sign so the thin overview sizes never change the
                        // layer's own style.
                        XSign xSign = new XSign(liShowStyles[j].Sign);
                        xSign.SymbolSize = 5;
                        xSign.LineWidth = 1;
                        xSign.AreaOutLineWidth = 1;
                        //将此文件重显示范围
                        liVectorLayers[i].GetCoord(showMBR, screenRect);

                        object entity;                              
                        // GetNextEntityByScreenCut walks the extent set by the GetCoord call above
                        // and returns null when it is done. GetCoord must come first.
                        while (true)
                        {
                            entity = liVectorLayers[i].GetNextEntityByScreenCut(showMBR);
                            if (entity == null)
                                break;
                            if (liVectorLayers[i].ShapeType == ShapeType.Area)
                            {
                                SolidBrush sb = new SolidBrush(liShowStyles[j].Sign.AreaFillColor);
                                Pen pen = new Pen(liShowStyles[j].Sign.AraeOutLineColor, 1f);
                                if (liShowStyles[j].Sign.AreaFillStyle == 1)
                                    DrawAnArea(cParams, g, (XArea)entity, sb, pen, true, "");
                                else
                                    DrawAnArea(cParams, g, (XArea)entity, sb, pen, false, "");
                                pen.Dispose();
                                sb.Dispose();
                            }
                            else if (liVectorLayers[i].ShapeType == ShapeType.Line)
                            {
                                Pen pen = new Pen(liShowStyles[j].Sign.LineColor, 1f);
                                DrawAnLine(cParams, g, (XLine)entity, pen, "");
                                pen.Dispose();
                            }
                            else if (liVectorLayers[i].ShapeType == ShapeType.Point)
                                DrawAnPoint(cParams, g, (XPoint)entity, xSign, "");
                        }
                        break;
                    }
                for (int i = 0; liGridImages != null  && i < liGridImages.Count; i++)
                    if (liGridImages[i].LayerName == liShowStyles[j].LayerName)
                    {
                        //read current extend grid data,draw image
                        if (!liShowStyles[j].Visiable)
                            break;
                        Image image = liGridImages[i].GetBirdEyeImage(showMBR, screenRect);
                        if (image != null)
                        {
                            g.DrawImage(image, new Point(0, 0));
                            image.Dispose();
                        }
                    }
            }                            
        }

        /// <summary>在缓冲中绘制地图，然后绘画</summary>
        public void DrawOrignalMap(Graphics g, CoordConvertParams cParams,
            EdgeBox showMBR, Rectangle screenRect)
        { 
            // The mark grid is sized from screenRect, not the canvas, so this replaces the grid
            // used by the main view.
            m_MarkGrid = new bool[screenRect.Width / 10, screenRect.Height / 10];
            for (int j = liShowStyles.Count - 1; j >= 0; j--)
            {
                if (liShowStyles[j].Visiable == false)
                    continue;
                for (int i = 0; liVectorLayers != null && i < liVectorLayers.Count; i++)
                    if (liVectorLayers[i].LayerName == liShowStyles[j].LayerName)
                    {
                        List<int> liEntityIDs = liVectorLayers[i].GetEntityIDsFromShowBox(showMBR);                       
                        if (liVectorLayers[i].ShapeType == ShapeType.Area)
                        {
                            SolidBrush sb = new SolidBrush(liShowStyles[j].Sign.AreaFillColor);
                            Pen pen = new Pen(liShowStyles[j].Sign.AraeOutLineColor, liShowStyles[j].Sign.AreaOutLineWidth);
                            foreach (int id in liEntityIDs)
                            {
                                XArea xa = (XArea)liVectorLayers[i].GetCoord(id);
                                // Areas are always filled here, whatever AreaFillStyle says.
                                DrawAnArea(cParams, g, xa, sb, pen, true,"");
                            }
                            pen.Dispose();
                            sb.Dispose();
                            break;
                        }
                        else if (liVectorLayers[i].ShapeType == ShapeType.Line)
                        {
                            Pen pen = new Pen(liShowStyles[j].Sign.LineColor, liShowStyles[j].Sign.LineWidth);
                            foreach (int id in liEntityIDs)
                            {
                                XLine xl = (XLine)liVectorLayers[i].GetCoord(id);
                                DrawAnLine(cParams, g, xl, pen,"");
                            }
                            pen.Dispose();
                            break;
                        }
                        else if (liVectorLayers[i].ShapeType == ShapeType.Point)
                        {
                            foreach (int id in liEntityIDs)
                            {
                                XPoint xp = (XPoint)liVectorLayers[i].GetCoord(id);
                                DrawAnPoint(cParams, g, xp, liShowStyles[j].Sign, "");
                            }
                            break;
                        }
                        else
                            break;
                    }
                for (int i = 0; liGridImages != null && i < liGridImages.Count; i++)
                    if (liGridImages[i].LayerName == liShowStyles[j].LayerName)
                    {
                        //read current extend grid data,draw image
                        if (!liShowStyles[j].Visiable)
                            break;
                        Image image = liGridImages[i].GetImage(showMBR, screenRect);
                        if (image != null)
                        {
                            g.DrawImage(image, new Point(0, 0));
                            image.Dispose();
                        }
                    }
            } 
            //必要时执行附加手段，一些事件需要在地图之上进绘制
            if (drawCanvasEndHandler != null)
                drawCanvasEndHandler(g);
        }

        /// <summary>画布显示</summary>
        private void DrawCanvas(DrawCanvasExecutor myExecutor)
        {
            if (m_CanvasBufferImg == null)
                return;
            // Two stages: the plain map plus selection goes into m_CanvasBufferImg, then that is
            // copied to m_CanvasImg under the custom and network overlays. This keeps m_BufferMap
            // free of overlays.
            Graphics g = Graphics.FromImage(m_CanvasBufferImg);
            g.DrawImage(m_BufferMap, new Point(0, 0));
            DrawSelected(g);
            DrawCapureEntity(g);
            g.Dispose();

            g = Graphics.FromImage(m_CanvasImg);
            g.DrawImage(m_CanvasBufferImg, new Point(0, 0));

            if (drawCanvasEndHandler != null)           //后自定义层
                drawCanvasEndHandler(g);
            m_DueNetReceivedData.Show(g, pn_Canvas.ClientRectangle);
            // XOR feedback for moving entities, moving vertices and adding coordinates is skipped
            // when the redraw comes from a mouse click.
            if (myExecutor != DrawCanvasExecutor.FromMouseClick)
            {
                if (m_EditEntityManager.bMovingEditingEntity)
                {
                    first_ZP_ClientPoint = VectorLayer.ClientToScreen(currentCParams,
                        m_EditEntityManager.EditMBRCenter.X, m_EditEntityManager.EditMBRCenter.Y);
                    Point scpos = VectorLayer.ClientToScreen(currentCParams,
                        m_CurrentClientPos.X, m_CurrentClientPos.Y);
                    // The pan is the screen offset from the centre of the edit box to the current
                    // cursor position. It is stored in both current and old pan so the next XOR
                    // pass erases from the same place.
                    m_PanX = m_oldPanX = scpos.X - first_ZP_ClientPoint.X;
                    m_PanY = m_oldPanY = scpos.Y - first_ZP_ClientPoint.Y;
                    // Drawn straight onto the panel, not into m_CanvasImg, so it is not kept in
                    // the background image.
                    Graphics tg = pn_Canvas.CreateGraphics();
                    m_EditEntityManager.DrawXorEditEntity(tg, m_PanX, m_PanY,
                        true,Color.Green, 1, DashStyle.Solid);
                    tg.Dispose();
                }
                if (m_EditEntityManager.bMovingVertex)
                {
                    first_ZP_ClientPoint = VectorLayer.ClientToScreen(currentCParams,
                        m_EditEntityManager.EditPrimaryCoord.X, m_EditEntityManager.EditPrimaryCoord.Y);
                    // Vertex moves measure from the edited vertex to the cursor's screen position
                    // directly.
                    m_PanX = m_oldPanX = cursorCurPos.X - first_ZP_ClientPoint.X;
                    m_PanY = m_oldPanY = cursorCurPos.Y - first_ZP_ClientPoint.Y;
                    m_EditEntityManager.DrawXorMovingVertexLine(m_Gdi32byCavans, m_PanX, m_PanY);
                }
                if (m_EditEntityManager.bAddingCoord)
                    m_EditEntityManager.ReCalculateAddingScreenCoord(currentCParams, g);
            }
            // Both the temporary and the current tool are checked, so the edit outline also shows
            // while another tool is held temporarily.
            if (tmpToolType == MyToolType.EditTool || currentTool == MyToolType.EditTool)
                m_EditEntityManager.DrawXorEditEntity(g, 0, 0, true, System.Drawing.Color.Yellow,3, DashStyle.Solid);
            g.Dispose();
            pn_Canvas.BackgroundImage = m_CanvasImg;
            pn_Canvas.Refresh();
        }

        private void DrawSelected(Graphics g)
        {
            if (liSelectedEntities == null || liSelectedEntities.Count == 0)
            {
                // The cancel-selection menu item is shown only while something is selected.
                CM_CancelSelectedNone.Visible = false;
                return;
            }
            else
                CM_CancelSelectedNone.Visible = true;
            // Selection highlighting is drawn only when no edit tool is active. With the edit
            // tool, DrawCanvas draws the yellow edit outline instead.
            if (currentTool != MyToolType.EditTool && tmpToolType != MyToolType.EditTool)
            {
                for (int j = liShowStyles.Count - 1; j >= 0; j--)
                {
                    for (int i = 0; liVectorLayers != null && i < liVectorLayers.Count; i++)
                        if (liVectorLayers[i].LayerName == liShowStyles[j].LayerName                            
                            && liShowStyles[j].Visiable)
                        {
                            if (liVectorLayers[i].ShapeType == ShapeType.Area)
                            {
                                using (SolidBrush sb = new SolidBrush(Color.Green))
                                {
                                    Pen pen = new Pen(Color.Red, 2f);
                                    for (int z = 0; z < liSelectedEntities.Count; z++)
                                        if (liSelectedEntities[z].LayerName == liVectorLayers[i].LayerName)
                                        {
                                            XArea xa = (XArea)liVectorLayers[i].GetCoordInCurrent(liSelectedEntities[z].EntityID, true);
                                            DrawAnArea(currentCParams, g, xa, sb, pen, true, "");
                                        }
                                    pen.Dispose();
                                }
                            }
                            else if (liVectorLayers[i].ShapeType == ShapeType.Line)
                            {
                                using (Pen pen = new Pen(Color.Cyan, 3f))
                                {
                                    for (int z = 0; z < liSelectedEntities.Count; z++)
                                        if (liSelectedEntities[z].LayerName == liVectorLayers[i].LayerName)
                                        {
                                            XLine xl = (XLine)liVectorLayers[i].GetCoordInCurrent(liSelectedEntities[z].EntityID, true);
                                            DrawAnLine(currentCParams, g, xl, pen, "");
                                        }                                        
                                }
                            }
                            else if (liVectorLayers[i].ShapeType == ShapeType.Point)
                            {
                                using (SolidBrush sb = new SolidBrush(Color.Cyan))
                                {
                                    for (int z = 0; z < liSelectedEntities.Count; z++)
                                        if (liSelectedEntities[z].LayerName == liVectorLayers[i].LayerName)
                                        {
                                            XPoint xp = (XPoint)liVectorLayers[i].GetCoordInCurrent(liSelectedEntities[z].EntityID, true);
                                            xp = (XPoint)liVectorLayers[i].GetCoord(liSelectedEntities[z].EntityID);
                                            DrawAnSelectedPoint(currentCParams, g, xp, sb);

                                        }
                                }
                            }
                        }                    
                }
                if (liSelectedCoords != null && liSelectedCoords.Count != 0)
                {
                    Point p = new Point();
                    Pen pen = new Pen(Color.Blue);
                    // Each vertex gets a semi-transparent white 4 by 4 fill centred on it and a
                    // blue 6 by 6 frame around that.
                    SolidBrush sb = new SolidBrush(Color.FromArgb(150, Color.White));
                    foreach (XCoord xc in liSelectedCoords)
                    {
                        p = VectorLayer.ClientToScreen(currentCParams, xc.X, xc.Y);
                        g.FillRectangle(sb, p.X - 2, p.Y - 2, 4, 4);
                        g.DrawRectangle(pen, p.X - 3, p.Y - 3, 6, 6);
                    }
                    pen.Dispose();
                    sb.Dispose();
                }
            }
        }

        private void DrawCapureEntity(Graphics g)
        {
            if (m_CursorStopCaptureEntity.bInitial)
            {
            }
        }

        private void DrawArrow(Graphics g)
        {
            // Copies the 88 by 88 arrow image at (10, 10) without scaling.
            if (m_WorkOption.ShowArrow)
                g.DrawImage(Properties.Resources.Arrow, new Rectangle(10, 10, 88, 88),
                    new Rectangle(0, 0, 88, 88), GraphicsUnit.Pixel);
        }

        #region 比例尺操作相关
        private double GetScale(EdgeBox theBox)
        {
            double xw1 = 0, yw1 = 0, hw1 = 0;
            double xw2 = 0, yw2 = 0, hw2 = 0;
            EdgeBox eb = theBox;
            Coord.BLHtoxyh(datumPar, tempPar, eb.Xmin, eb.Ymin, 0, ref xw1, ref yw1, ref hw1);
            Coord.BLHtoxyh(datumPar, tempPar, eb.Xmin, eb.Ymax, 0, ref xw2, ref yw2, ref hw2);
            // Converts the lower-left and upper-left corners of the box from B/L to plane x/y with
            // height 0. It then divides their distance by the canvas width in pixels and
            // multiplies by 25. For example, a distance of 2000 on an 800-pixel canvas gives 2000
            // / 800 * 25 = 62.5.
            return (Math.Sqrt((xw2 - xw1) * (xw2 - xw1) + (yw2 - yw1) * (yw2 - yw1))) / pn_Canvas.Width * 25;
        }

        private void SetScale()
        {
            double scale = GetScale(currentShowBox);
            // Rounds the stored scale to one decimal by formatting and parsing with the same
            // current culture, so 62.53 is stored as 62.5. The label below still shows two
            // decimals.
            currentScale = float.Parse(scale.ToString("0.0"));
            string unit = " mm";
            // Values above 1000 are divided by 1000 and labelled in m instead of mm, so 2500 is
            // shown as "2.50 m".
            if (scale > 1000)
            {
                scale /= 1000;
                unit = " m";
            }
            myScale1.ScaleText = Properties.Resources.Str_MySCaleAccement + scale.ToString("0.00") + unit;
        }
        #endregion

        public Point Projection(Point p, float h, float F)
        { return new Point((int)Math.Min(p.X * F / h, 9999), (int)Math.Min(p.Y * F / h, 9999)); }

        private void DrawAnArea(CoordConvertParams cParams,Graphics g, XArea theArea, SolidBrush sb, Pen pen, 
            bool needFill, string mark)
        {
            if (theArea == null) return;
            for (int m = 0; m < theArea.Islands.Count; m++)
            {
                XIsland xi = theArea.Islands[m];
                List<XCoord> ptT = xi.OutRing;
                Point[] pot = new Point[ptT.Count];
                GraphicsPath gp = new GraphicsPath();
                Point ptTe = new Point();
                Point sorgin = VectorLayer.ClientToScreen(cParams, 0, 0);
                for (int i = 0; i < ptT.Count; i++)
                {
                    if (ptT[i].X < 0)//处理天线输出结果中负值
                        ptT[i].X += 0;
                    ptTe = VectorLayer.ClientToScreen(cParams, ptT[i].X, ptT[i].Y);
                    pot[i].X = ptTe.X;
                    pot[i].Y = ptTe.Y;
                }
                // An outer ring needs at least three vertices, otherwise the whole island is
                // skipped. Inner rings with fewer than three vertices are left out.
                if (pot.Length > 2)
                    gp.AddPolygon(pot);
                else
                {
                    gp.Dispose();
                    continue;
                }
                foreach (XPart part in xi.InRings)
                {
                    pot = new Point[part.Points.Count];
                    for (int i = 0; i < part.Points.Count; i++)
                        pot[i] = VectorLayer.ClientToScreen(cParams, part.Points[i].X, part.Points[i].Y);
                    if (pot.Length > 2)
                        gp.AddPolygon(pot);
                }
                // The island's outer and inner rings are in one path, and a region built from a
                // path uses the Alternate fill mode, so inner rings are cut out as holes.
                Region reg = new Region(gp);
                try
                {
                    if (needFill)
                        g.FillRegion(sb, reg);
                    g.DrawPath(pen, gp);
                    if(mark!="")
                    {
                        ptTe = VectorLayer.ClientToScreen(cParams, xi.MBR.CenterX, xi.MBR.CenterY);
                        DrawMark(g, mark, ptTe, true);
                    }
                }
                catch (Exception)
                {
                }
                gp.Dispose();
                reg.Dispose();
            }
        }

        private void DrawAnLine(CoordConvertParams cParams, Graphics g, XLine theLine, Pen pen, string mark)
        {
            if (theLine == null) return;
            for (int i = 0; i < theLine.Parts.Count; i++)                
            {
                Point[] po = new Point[theLine.Parts[i].Points.Count];
                for (int j = 0; j < theLine.Parts[i].Points.Count; j++)
                    po[j] = VectorLayer.ClientToScreen(cParams, theLine.Parts[i].Points[j].X, theLine.Parts[i].Points[j].Y);
                try
                {
                    // DrawLines needs at least two points, so shorter parts are skipped. The mark
                    // goes on the middle vertex, index 2 of 5.
                    if (po.Length >= 2)
                    {
                        g.DrawLines(pen, po);
                        if (mark != "")
                            DrawMark(g, mark, po[po.Length / 2], true);
                    }
                }
                catch
                { }
            }
        }

#if false // 重复声明：视图堆栈用 PreviewForm.Types.cs 的 ViewStrack
        /// <summary>视图堆栈</summary>
        public class ViewStrack
        {
            /// <summary>空间范围</summary>
            public EdgeBox ShowBox;
            /// <summary>比例尺</summary>
            public float ScaleF;
        }
#endif
    }
}
