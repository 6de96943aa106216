/*
 * Handles mouse, wheel and file-drop input on the map canvas, turning screen pixels into map
 * coordinates through VectorLayer.ScreenToClient with currentCParams. A press records
 * first_ZP_ClientPoint and zeroes the pan offsets. Each move sets m_PanX/m_PanY to the
 * displacement from that press and redraws temporary feedback: rubber-band rectangles, dragged
 * entities or vertices, each drawn again at the old offset and then at the new one. The release
 * commits the change for the active tool and clears the press point. View changes set
 * currentCParams and currentShowBox together before ReadAndDraw; a middle-button drag pans
 * temporarily and then restores the tool saved in tmpToolType.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using QUADATIA.ImageProcess;

using QUADATIA.ComponentsForm;

using ZenroLor;
using QUADATIA.GIS;
using QUADATIA.ImageProcess.Alogrithm;
using QUADATIA_GIS_File;

using QUADATIA.CoordLib;
using LordeRia;
using WHLinquan;
using BeldaVan;
using NXPower;

namespace SyveTra
{
    public partial class PreviewForm : Form
    {
        #region 事件
        /// <summary>
        /// Press handler. ZoomOut does its work here; the other tools only record state that
        /// MouseMove and MouseUp rely on.
        /// </summary>
        private void pn_Canvas_MouseDown(object sender, MouseEventArgs e)
        {
            if (!this.Focused)
                pn_Canvas.Select();

            bMouseDown = true;
            // Zeroing both current and previous offsets means the first move "erases" feedback at
            // offset (0,0), which is exactly where the press below draws it.
            m_PanX = m_PanY = m_oldPanX = m_oldPanY = 0;

            // Right button only sets bMouseDown; first_ZP_ClientPoint stays empty, so moves do no
            // dragging.
            if (e.Button == MouseButtons.Right)
            {
                return;
            }

            // Middle drag pans whatever the tool is: the current tool is saved so MouseUp can
            // switch back to it.
            if (e.Button == MouseButtons.Middle)
            {
                tmpToolType = currentTool;
                M_Operation_Pan_Click(new object(), new EventArgs());
            }

            first_ZP_ClientPoint = e.Location;
            // An empty cursorOldPos tells MouseMove that no rubber-band rectangle is on screen
            // yet.
            this.cursorOldPos = new Point();

            // Zooms out by half about the cursor. Each offset becomes s*old + (1-s)*cursor, the
            // form that keeps the cursor pixel fixed when screen = scale*map + offset. Example
            // with s = 0.5, DeltaX = 100, e.Y = 200: 50 + 100 = 150. DeltaX pairs with e.Y and
            // DeltaY with e.X, the same pairing the pan code uses.
            if (currentTool == MyToolType.ZoomOut)
            {
                float zmScale = 0.5f;
                CoordConvertParams cvtParamsTmp = this.currentCParams;
                cvtParamsTmp.FileToCanvasScale *= zmScale;
                cvtParamsTmp.DeltaX = zmScale * cvtParamsTmp.DeltaX - (zmScale - 1) * e.Y;
                cvtParamsTmp.DeltaY = (1 - zmScale) * e.X + zmScale * cvtParamsTmp.DeltaY;

                // The visible box is read back from the bottom-left (0, Height) and top-right
                // (Width, 0) screen corners of the trial parameters.
                PointD xmin_ymin = VectorLayer.ScreenToClient(cvtParamsTmp, 0, this.pn_Canvas.Height);
                PointD xmax_ymax = VectorLayer.ScreenToClient(cvtParamsTmp, this.pn_Canvas.Width, 0);
                // The trial view is dropped, and nothing is redrawn, if its Y extent would exceed
                // 4π.
                if (xmax_ymax.Y - xmin_ymin.Y > (Math.PI * 4))
                {
                    lb_CurrentCoord.Text = Properties.Resources.Str_TooZoomLimit;
                    return;
                }
                this.currentCParams = cvtParamsTmp;
                this.currentShowBox = new EdgeBox(xmin_ymin.X, xmin_ymin.Y, xmax_ymax.X, xmax_ymax.Y);
                this.ReadAndDraw();
            }
            else if (currentTool == MyToolType.Pan)
            {
                this.pn_Canvas.Cursor = new Cursor(Application.StartupPath + CursorPaths.tempCursorPath);
            }
            else if (currentTool == MyToolType.EditEntity)
            {
                // Pressing on a snapped vertex starts a vertex drag from the pressed map point;
                // the first moving-line draw at offset 0 is what the first MouseMove erases.
                if (this.m_EditEntityManager.bSnapVertex)
                {
                    this.m_EditEntityManager.EditPrimaryCoord = VectorLayer.ScreenToClient(this.currentCParams, this.first_ZP_ClientPoint.X, this.first_ZP_ClientPoint.Y);
                    this.m_EditEntityManager.SelectVertex(false);
                    this.m_EditEntityManager.DrawXorMovingVertexLine(this.m_Gdi32byCavans, 0, 0);
                }
                else if (!this.m_EditEntityManager.editEntityCaptureInfo.bCaptureEditingEntity)
                {
                    return;
                }
                else
                {
                    // Starts dragging the whole entity from the pressed map point and draws its
                    // outline once at offset 0 so later moves can erase and redraw it.
                    this.m_EditEntityManager.EditPrimaryCoord = VectorLayer.ScreenToClient(this.currentCParams, this.first_ZP_ClientPoint.X, this.first_ZP_ClientPoint.Y);
                    this.m_EditEntityManager.bMovingEditingEntity = true;
                    Graphics g = this.pn_Canvas.CreateGraphics();
                    m_EditEntityManager.DrawXorEditEntity(g, 0, 0, true, Color.Green, 1, DashStyle.Solid);
                    g.Dispose();
                }
            }
            else if (currentTool == MyToolType.DrawPolyPoint || currentTool == MyToolType.DrawPolyline || currentTool == MyToolType.DrawPolygon)
            {
                // The new vertex is drawn into the off-screen canvas image, not the panel, so
                // Refresh makes it visible. A snapped position takes precedence over the raw
                // cursor position.
                Graphics g = Graphics.FromImage(m_CanvasImg);
                if (m_SnapClientPos != null)
                    m_EditEntityManager.AddCoord(this.m_SnapClientPos, this.m_SnapScreenPos, g);
                else
                    m_EditEntityManager.AddCoord(new XCoord(this.m_CurrentClientPos.X, this.m_CurrentClientPos.Y), e.Location, g);

                g.Dispose();
                this.pn_Canvas.Refresh();
                this.SetBirdEyeImage(true);

                // Polylines need at least 2 vertices and polygons at least 3 before "finish" is
                // enabled; e.g. the second ARC click gives a count of 2 > 1 and enables it.
                if (currentTool == MyToolType.DrawPolyline || currentTool == MyToolType.DrawPolygon)
                {
                    CM_FinishedAddEntity.Visible = CM_CancelOne.Visible = CM_CancelAll.Visible = true;
                    CM_CancelOne.Enabled = CM_CancelAll.Enabled = true;
                    if (m_EditEntityManager.editingVL.ShapeType == ShapeType.ARC)
                    {
                        if (this.m_EditEntityManager.AddingCoordCounts > 1)
                        {
                            CM_FinishedAddEntity.Enabled = true;
                        }
                        else
                        {
                            CM_FinishedAddEntity.Enabled = false;
                        }
                    }
                    else if (m_EditEntityManager.editingVL.ShapeType == ShapeType.POLYGON)
                    {
                        if (this.m_EditEntityManager.AddingCoordCounts > 2)
                        {
                            CM_FinishedAddEntity.Enabled = true;
                        }
                        else
                        {
                            CM_FinishedAddEntity.Enabled = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Move handler: updates the coordinate readout, hover and snap state, and drag feedback
        /// for the active tool.
        /// </summary>
        private void pn_Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            //生成路过点时显示坐标的窗口
            timer_showPros.Stop();

            // While a press is active, m_oldPanX/Y keeps the previous displacement for erasing.
            // Example: press at (100,100), move to (130,90) gives m_PanX = 30, m_PanY = -10.
            // Point.IsEmpty is true for (0,0), so a press exactly at the panel origin counts as no
            // press.
            cursorCurPos = e.Location;
            if (!first_ZP_ClientPoint.IsEmpty)
            {
                m_oldPanX = m_PanX;
                m_oldPanY = m_PanY;
                m_PanX = e.X - first_ZP_ClientPoint.X;
                m_PanY = e.Y - first_ZP_ClientPoint.Y;
            }

            //挪动鼠标,清空cursor临时框选集合
            if (!cursorCapturePossition.IsEmpty)
            {
                // Moving more than SelectSense pixels on either axis from where the hover capture
                // was taken discards that capture, repaints and hides its tooltip.
                if (Math.Abs(cursorCapturePossition.X - e.X) > this.m_WorkOption.SelectSense || Math.Abs(cursorCapturePossition.Y - e.Y) > this.m_WorkOption.SelectSense)
                {
                    cursorCapturePossition = new Point();
                    m_CursorStopCaptureEntity.bInitial = false;
                    this.DrawCanvas(DrawCanvasExecutor.FromMouseMove);
                    toolTip2.Hide(this.pn_Canvas);
                }
            }

            //屏点转化为平面点,并显示
            if (this.liVectorLayers != null || this.liGridImages != null)
            {
                // With no vector or image layer list at all, the method stops here, before any
                // snapping, dragging or hover timer.
                m_CurrentClientPos = VectorLayer.ScreenToClient(currentCParams, e.Location.X, e.Location.Y);
                ShowCurrentPosition(m_CurrentClientPos);
            }
            else
                return;

            if (this.m_OldSnapScreenPos != this.m_SnapScreenPos)
            {
                // Repaints the area around the previous snap marker, starting 20 pixels above and
                // left of it, before the new position is remembered.
                pn_Canvas.Invalidate(new Rectangle(m_OldSnapScreenPos.X - 20, m_OldSnapScreenPos.Y - 20, m_OldSnapScreenPos.X + 20, m_OldSnapScreenPos.Y + 20));
                m_OldSnapScreenPos = this.m_SnapScreenPos;
            }

            if (currentTool == MyToolType.EditEntity && m_EditEntityManager.bHaveEditEntity)
            {
                this.m_EditEntityManager.EditLastCoord = VectorLayer.ScreenToClient(this.currentCParams, e.X, e.Y);
                // When not dragging, hit-tests the editing entity and picks the cursor: vertex
                // edit beats whole-entity move, which beats the plain edit cursor.
                if (!m_EditEntityManager.bMovingVertex && !m_EditEntityManager.bMovingEditingEntity)
                {
                    this.m_EditEntityManager.SnapEditEntity(new XCoord(this.m_CurrentClientPos.X, this.m_CurrentClientPos.Y));
                    if (this.m_EditEntityManager.bSnapVertex)
                        this.pn_Canvas.Cursor = new Cursor(Application.StartupPath + CursorPaths.editVertexCursorPath);
                    else if (m_EditEntityManager.editEntityCaptureInfo.bCaptureEditingEntity)
                        this.pn_Canvas.Cursor = new Cursor(Application.StartupPath + CursorPaths.moveEntityCursorPath);
                    else
                        this.pn_Canvas.Cursor = new Cursor(Application.StartupPath + CursorPaths.editEntityCursorPath);
                }
                else if (this.m_EditEntityManager.bMovingVertex && this.bMouseDown)
                {
                    // Erase-then-draw: the line at the previous offset is drawn again to remove
                    // it, then drawn at the current offset.
                    m_EditEntityManager.DrawXorMovingVertexLine(this.m_Gdi32byCavans, this.m_oldPanX, this.m_oldPanY);
                    m_EditEntityManager.DrawXorMovingVertexLine(this.m_Gdi32byCavans, this.m_PanX, this.m_PanY);
                }
                else if (this.m_EditEntityManager.bMovingEditingEntity && this.bMouseDown)
                {
                    Graphics g = pn_Canvas.CreateGraphics();
                    m_EditEntityManager.DrawXorEditEntity(g, this.m_oldPanX, this.m_oldPanY, true, Color.Green, 1, DashStyle.Solid);
                    m_EditEntityManager.DrawXorEditEntity(g, this.m_PanX, this.m_PanY, true, Color.Green, 1, DashStyle.Solid);
                    g.Dispose();
                }
            }
            else if (!first_ZP_ClientPoint.IsEmpty)
            {
                // Rubber band: the previous rectangle is drawn again to remove it (skipped right
                // after the press), then the new one is drawn and remembered for the next move and
                // for MouseUp.
                if (currentTool == MyToolType.ZoomIn || currentTool == MyToolType.SelectByRect)
                {
                    if (!cursorOldPos.IsEmpty)
                        m_Gdi32byCavans.DrawRectangle(cursorOldPos, this.first_ZP_ClientPoint);

                    m_Gdi32byCavans.DrawRectangle(this.cursorCurPos, this.first_ZP_ClientPoint);
                    cursorOldPos = this.cursorCurPos;
                }
                else if (currentTool == MyToolType.Pan && this.bMouseDown)
                {
                    Paning(m_PanX, m_PanY);
                }
            }

            // Snapping runs on every move for every tool when the option is on.
            if (m_WorkOption.NeedSnap)
                SnapVertex(m_CurrentClientPos);

            //处理格网显示文字信息
            if (!bMouseDown && this.m_WorkOption.ShowProWhenMouseHover)
            {
                // The hover timer was stopped at the top of this method, so it only runs out once
                // the pointer stays still with no button down and no selected coordinates.
                if (liSelectedCoords == null || liSelectedCoords.Count == 0)
                {
                    this.timer_showPros.Start();
                }
            }
        }
        /// <summary>
        /// Release handler: commits the drag for the active tool, clears the press point and ends a
        /// middle-button pan.
        /// </summary>
        private void pn_Canvas_MouseUp(object sender, MouseEventArgs e)
        {
            this.bMouseDown = false;

            if (e.Button == MouseButtons.Right)
                return;

            // Every path in this branch returns, so the press-point reset and middle-button tool
            // restore at the end of the method do not run for it.
            if (currentTool == MyToolType.EditEntity)
            {
                if (this.m_EditEntityManager.bMovingEditingEntity || this.m_EditEntityManager.bMovingVertex)
                {
                    if (this.m_EditEntityManager.bMovingEditingEntity || this.m_EditEntityManager.bMovingVertex)
                    {
                        // A release with no displacement only clears the drag flags; the geometry
                        // is left unchanged and nothing is redrawn.
                        if (m_PanX == 0 && m_PanY == 0)
                        {
                            this.m_EditEntityManager.bMovingEditingEntity = false;
                            this.m_EditEntityManager.bMovingVertex = false;
                            return;
                        }

                        this.m_EditEntityManager.FinishedEditEntityCoord(this.datumPar, this.tempPar);

                        this.ReadAndDraw();
                        this.DrawCanvas(DrawCanvasExecutor.FromMouseUp);
                        this.SetBirdEyeImage(true);
                        this.pn_Canvas.Cursor = new Cursor(Application.StartupPath + CursorPaths.editEntityCursorPath);
                    }
                }
                return;
            }
            else if (currentTool == MyToolType.ZoomIn)
            {
                // Any new zoom clears the forward history and saves the current view so it can be
                // stepped back to.
                liNextViewStracks.Clear();
                AddBackViewStack(new ViewStrack(this.currentShowBox, this.currentCParams));

                //清空框选记录图形缓存，防止下次多个框选叠加，本次不需要清空，因为还要用cursorOldPos画线,下次开头会消除
                if (!cursorOldPos.IsEmpty)
                    m_Gdi32byImage.DrawRectangle(cursorOldPos, this.first_ZP_ClientPoint);

                Point optTmp1 = new System.Drawing.Point();
                Point optTmp2 = new System.Drawing.Point();
                PointD xyTmp1, xyTmp2;

                EdgeBox xdbtemp = new EdgeBox(currentShowBox.Xmin, currentShowBox.Ymin, currentShowBox.Xmax, currentShowBox.Ymax);
                CoordConvertParams cvtParamsTmp = this.currentCParams;

                // A drag of 3 pixels or less on either axis counts as a click and zooms by a fixed
                // factor about the cursor. zmScale is 2 here because this branch runs only for
                // ZoomIn. Example: DeltaX = 100, e.Y = 50 gives 2*100 - 1*50 = 150.
                if (Math.Abs(e.X - first_ZP_ClientPoint.X) <= 3 || Math.Abs(e.Y - first_ZP_ClientPoint.Y) <= 3)
                {
                    float zmScale = 1;
                    if (currentTool == MyToolType.ZoomIn)
                        zmScale = 2;
                    else
                        zmScale = 0.5f;

                    cvtParamsTmp.FileToCanvasScale *= zmScale;
                    cvtParamsTmp.DeltaX = zmScale * cvtParamsTmp.DeltaX - (zmScale - 1) * e.Y;
                    cvtParamsTmp.DeltaY = (1 - zmScale) * e.X + zmScale * cvtParamsTmp.DeltaY;

                    PointD xmin_ymin1 = VectorLayer.ScreenToClient(cvtParamsTmp, 0, this.pn_Canvas.Height);
                    PointD xmax_ymax1 = VectorLayer.ScreenToClient(cvtParamsTmp, this.pn_Canvas.Width, 0);

                    xdbtemp = new EdgeBox(xmin_ymin1.X, xmin_ymin1.Y, xmax_ymax1.X, xmax_ymax1.Y);
                }
                else
                {
                    // Orders the corners so optTmp1 is top-left and optTmp2 bottom-right whichever
                    // way the user dragged.
                    optTmp1.X = Math.Min(e.X, first_ZP_ClientPoint.X);
                    optTmp1.Y = Math.Min(e.Y, first_ZP_ClientPoint.Y);
                    optTmp2.X = Math.Max(e.X, first_ZP_ClientPoint.X);
                    optTmp2.Y = Math.Max(e.Y, first_ZP_ClientPoint.Y);

                    //屏幕坐标转文件坐标
                    xyTmp1 = VectorLayer.ScreenToClient(cvtParamsTmp, optTmp1.X, optTmp1.Y);
                    xyTmp2 = VectorLayer.ScreenToClient(cvtParamsTmp, optTmp2.X, optTmp2.Y);

                    double pictureAspectRatio = pn_Canvas.Width*1.0 / pn_Canvas.Height;
                    //下次画的区域，防止变形

                    //考虑窗口比例,缩放后的矩形Mini 与 Maxi 点
                    xdbtemp = new EdgeBox(xyTmp2.X, xyTmp1.Y, xyTmp1.X, xyTmp2.Y);
                    // Grows the box so that its Y span divided by its X span equals the canvas
                    // width/height, keeping it centred. Example: 800x400 canvas (ratio 2), Y span
                    // 10 and X span 4: 10/4 = 2.5 ≥ 2, so the X span becomes 10/2 = 5 and Xmin
                    // moves down by (5-4)/2 = 0.5.
                    if ((xdbtemp.Ymax - xdbtemp.Ymin) / (xdbtemp.Xmax - xdbtemp.Xmin) >= pictureAspectRatio)
                    {
                        double xdbwidth = (xdbtemp.Ymax - xdbtemp.Ymin) / pictureAspectRatio;
                        xdbtemp.Xmin = xdbtemp.Xmin - (xdbwidth - (xdbtemp.Xmax - xdbtemp.Xmin)) / 2;
                        xdbtemp.Xmax = xdbtemp.Xmin + xdbwidth;
                    }
                    else
                    {
                        double xdbheight = (xdbtemp.Xmax - xdbtemp.Xmin) * pictureAspectRatio;
                        xdbtemp.Ymin = xdbtemp.Ymin - (xdbheight - (xdbtemp.Ymax - xdbtemp.Ymin)) / 2;
                        xdbtemp.Ymax = xdbtemp.Ymin + xdbheight;
                    }

                    // New parameters map the adjusted box exactly onto the panel.
                    cvtParamsTmp = VectorLayer.GetConvertParams(xdbtemp, new EdgeBox(0, 0, pn_Canvas.Width, pn_Canvas.Height));
                }

                //不再继续放大后缩小时
                if ((this.currentScale - 0) < 0.0000001 || xdbtemp.Width >= (Math.PI * 2))
                {
                    lb_CurrentCoord.Text = Properties.Resources.Str_TooZoomLimit;
                    this.first_ZP_ClientPoint = new Point();
                    this.pn_Canvas.Refresh();
                    return;
                }
                
                this.currentCParams = cvtParamsTmp;
                this.currentShowBox = xdbtemp;
                this.ReadAndDraw();
            }
            else if (currentTool == MyToolType.Pan)
            {
                liNextViewStracks.Clear();
                AddBackViewStack(new ViewStrack(this.currentShowBox, this.currentCParams));

                this.pn_Canvas.Cursor = new Cursor(Application.StartupPath + CursorPaths.panCursorPath);

                //把右下角的坐标，按换成屏幕坐标，算出一个像素对应平面坐标的宽高
                PointD xyTmp1 = VectorLayer.ScreenToClient(currentCParams, 0, 0);
                PointD xyTmp2 = VectorLayer.ScreenToClient(currentCParams, 1, 1);
                double xInterval = xyTmp2.X - xyTmp1.X;
                double yInterval = xyTmp2.Y - xyTmp1.Y;

                // Total drag from the press, in pixels. Screen X shifts DeltaY and the map Y
                // limits; screen Y shifts DeltaX and the map X limits. Example: a 10-pixel drag
                // right adds 10 to DeltaY and subtracts 10*yInterval from Ymin and Ymax.
                int movingPaceX = e.X - first_ZP_ClientPoint.X;
                int movingPaceY = e.Y - first_ZP_ClientPoint.Y;

                currentCParams.DeltaY += movingPaceX;
                currentCParams.DeltaX += movingPaceY;

                currentShowBox.Xmin -= (xInterval * movingPaceY);
                currentShowBox.Ymin -= (yInterval * movingPaceX);
                currentShowBox.Xmax -= (xInterval * movingPaceY);
                currentShowBox.Ymax -= (yInterval * movingPaceX);

                this.ReadAndDraw();
            }
            else if (currentTool == MyToolType.SelectByRect)
            {
                // The previous selection is always cleared, so a click without a drag leaves
                // nothing selected.
                liSelectedEntities.Clear();
                if (liSelectedCoords != null) liSelectedCoords.Clear();
                // cursorOldPos is set only after a drag has drawn a rectangle; that rectangle is
                // removed from the image buffer before searching.
                if (!this.cursorOldPos.IsEmpty)
                {
                    m_Gdi32byImage.DrawRectangle(cursorOldPos, this.first_ZP_ClientPoint);
                    if (this.liVectorLayers != null && this.liVectorLayers.Count != 0)
                    {
                        Point p1 = new System.Drawing.Point();
                        Point p2 = new System.Drawing.Point();
                        p1.X = Math.Min(e.X, first_ZP_ClientPoint.X);
                        p1.Y = Math.Min(e.Y, first_ZP_ClientPoint.Y);
                        p2.X = Math.Max(e.X, first_ZP_ClientPoint.X);
                        p2.Y = Math.Max(e.Y, first_ZP_ClientPoint.Y);

                        PointD xy1 = VectorLayer.ScreenToClient(currentCParams, p1.X, p1.Y);
                        PointD xy2 = VectorLayer.ScreenToClient(currentCParams, p2.X, p2.Y);

                        foreach (VectorLayer vl in liVectorLayers)
                        {
                            //看点击处的图层是不是可选图层
                            bool bSelectable = true;
                            // A layer is skipped only if a style with its name is marked not
                            // selectable; a layer with no matching style stays selectable.
                            foreach (ShowStyle ss in liShowStyles)
                            {
                                if (ss.LayerName == vl.LayerName && !ss.Selectable)
                                {
                                    bSelectable = false;
                                    break;
                                }
                            }
                            if (bSelectable)
                            {
                                // Searches with a map box built from the corners in the same order
                                // as the zoom box.
                                List<int> ids = vl.SearchByRect(new EdgeBox(xy2.X, xy1.Y, xy1.X, xy2.Y), true);

                                foreach (int id in ids)
                                {
                                    SelectedEntity se = new SelectedEntity();
                                    se.EntityID = id;
                                    se.LayerName = vl.LayerName;
                                    se.ShapeType = vl.ShapeType;
                                    liSelectedEntities.Add(se);
                                }
                            }
                        }
                        
                    }
                }
                // Repaints and passes the list to the result form even when it is empty.
                DrawCanvas(DrawCanvasExecutor.FromMouseUp);
                frmSelResult.SetSelectedEntities(liSelectedEntities);
            }

            // Clearing the press point ends drag handling in MouseMove.
            this.first_ZP_ClientPoint = new Point();
            // Restores the tool saved when the middle button was pressed by invoking its menu
            // handler. A saved tool not listed here, such as Pan, leaves the panel in Pan.
            if (e.Button == MouseButtons.Middle)
            {
                if (tmpToolType == MyToolType.ZoomIn)
                {
                    M_Operation_ZoomIn_Click(new object(), new EventArgs());
                }
                else if (tmpToolType == MyToolType.ZoomOut)
                {
                    M_Operation_ZoomOut_Click(new object(), new EventArgs());
                }
                else if (tmpToolType == MyToolType.Pointer || tmpToolType == MyToolType.None)
                {
                    M_Operation_Pointer_Click(new object(), new EventArgs());
                }
                else if (tmpToolType == MyToolType.GetCoordByPoint)
                {
                    M_Operation_PointSel_Click(new object(), new EventArgs());
                }
                else if (tmpToolType == MyToolType.SelectByPoint)
                {
                    M_Operation_SelectByPoint_Click(new object(), new EventArgs());
                }
                else if (tmpToolType == MyToolType.SelectByRect)
                {
                    M_Operation_SelectByRect_Click(new object(), new EventArgs());
                }
                else if (tmpToolType == MyToolType.DrawPolyline)
                {
                    M_Operation_DrawPolyLine_Click(new object(), new EventArgs());
                }
                else if (tmpToolType == MyToolType.EditEntity)
                {
                    M_Operation_EditEntity_Click(new object(), new EventArgs());
                }
                else if (tmpToolType == MyToolType.EditProperty)
                {
                    M_Operation_EditProperty_Click(new object(), new EventArgs());
                }
                else if (tmpToolType == MyToolType.DrawPolyPoint)
                {
                    M_Operation_DrawPolyPoint_Click(new object(), new EventArgs());
                }
                else if (tmpToolType == MyToolType.DrawPolygon)
                {
                    M_Operation_DrawPolygon_Click(new object(), new EventArgs());
                }
                tmpToolType = MyToolType.None;
            }
        }
        /// <summary>
        /// Wheel zoom: shows a quick stretched preview of m_CanvasImg about the cursor.
        /// timer_mouseWheel is stopped on entry and restarted at the end, so its tick only comes
        /// once the wheel has been quiet for its interval.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            this.timer_mouseWheel.Stop();
            bool bNeedMouseWheel = false;
            if (liVectorLayers != null && liVectorLayers.Count != 0)
                bNeedMouseWheel = true;

            if (!bNeedMouseWheel && liGridImages != null && liGridImages.Count != 0)
                bNeedMouseWheel = true;

            if (bNeedMouseWheel)
            {
                // Zooming in at a near-zero scale is refused without restarting the timer.
                if (e.Delta > 0 && (currentScale - 0) < 0.0000001)
                {
                    this.lb_CurrentCoord.Text = Properties.Resources.Str_TooZoomLimit;
                    return;
                }

                if (e.Delta < 0)
                {
                    // Zooming out is refused if the shown width divided by the accumulated factor
                    // would exceed 2π; the timer is still restarted.
                    if (this.currentShowBox.Width / m_MouseWheelScale > (Math.PI * 2))
                    {
                        this.lb_CurrentCoord.Text = Properties.Resources.Str_TooZoomLimit;
                        this.timer_mouseWheel.Start();
                        return;
                    }
                    // The factor compounds across notches, e.g. two ups then one down gives
                    // 2*2*0.5 = 2, and is always applied to the same m_CanvasImg.
                    m_MouseWheelScale *= 0.5f;
                }
                else
                    m_MouseWheelScale *= 2f;

                Image tmpImg = new Bitmap(m_CanvasImg.Width, m_CanvasImg.Height);
                Graphics g = Graphics.FromImage(tmpImg);
                g.Clear(Color.White);

                Rectangle r1 = new Rectangle();
                Rectangle r2 = new Rectangle();

                int zoomX = e.X;
                int zoomY = e.Y;

                //以当前点作为中心点
                if (e.Delta > 0)
                {
                    // Zoom in: crops a source rectangle 1/scale the size of the canvas and
                    // stretches it to fill it, keeping the cursor pixel fixed. Example: W = 800,
                    // zoomX = 200, scale 2 gives x = 100, width 400; source 200 lands at
                    // (200-100)*2 = 200.
                    r1 = new Rectangle((int)(zoomX - zoomX / m_MouseWheelScale), (int)(zoomY - zoomY / m_MouseWheelScale), (int)(m_CanvasImg.Width / m_MouseWheelScale), (int)(m_CanvasImg.Height / m_MouseWheelScale));
                    r2 = new Rectangle(0, 0, m_CanvasImg.Width, m_CanvasImg.Height);
                    
                    g.DrawImage(m_CanvasImg, r2, r1, GraphicsUnit.Pixel);
                }
                else
                {
                    r1 = new Rectangle(0, 0, m_CanvasImg.Width, m_CanvasImg.Height);
                    // Zoom out: shrinks the whole image into a rectangle scale times the size,
                    // placed so the cursor pixel stays put. Example: scale 0.5, zoomX = 200 gives
                    // x = 100; 100 + 200*0.5 = 200. Areas left uncovered stay white.
                    r2 = new Rectangle((int)(zoomX * (1 - m_MouseWheelScale)), (int)(zoomY * (1 - m_MouseWheelScale)), (int)(m_CanvasImg.Width * m_MouseWheelScale), (int)(m_CanvasImg.Height * m_MouseWheelScale));
                    g.DrawImage(m_CanvasImg, r2, r1, GraphicsUnit.Pixel);
                }
                g.Dispose();

                //重画
                g = pn_Canvas.CreateGraphics();
                g.DrawImage(tmpImg, 0, 0);
                g.Dispose();
                tmpImg.Dispose();
            }
            
            this.timer_mouseWheel.Start();


        }

        //拖入文件所做的响应
        private void pn_Canvas_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts the drag only if every file is .shp, .cmf or an image that
            // GridImageData.IsImageFile recognises; the extension check ignores case and an empty
            // list is accepted.
            string[] fullfilenames = (string[])e.Data.GetData(DataFormats.FileDrop);
            // Non-file data makes the list null; the loop then throws inside the try, and the
            // effect is left as it was.
            try
            {
                bool bFlag = true;
                
                string strFileType = "";

                foreach (string strFileName in fullfilenames)
                {
                    strFileType = Path.GetExtension(strFileName).ToLower();

                    if (strFileType != ".shp" && strFileType != ".cmf" && !GridImageData.IsImageFile(strFileName))
                    {
                        bFlag = false;
                        break;
                    }
                }
              
                if (!bFlag)
                    e.Effect = DragDropEffects.None;
                else
                   e.Effect = DragDropEffects.All;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Opens all dropped files; any exception from OpenFile is swallowed with no message.
        /// </summary>
        private void pn_Canvas_DragDrop(object sender, DragEventArgs e)
        {

            string[] fullfilenames = (string[])e.Data.GetData(DataFormats.FileDrop);
        
            try
            {
                OpenFile(fullfilenames,null);
            }
            catch
            {
            }
           
        }
        #endregion
    }
}
