/*
 * Handles canvas and window events of the preview form, plus panning, previews and printing.
 * Resizing rebuilds the three bitmaps and redraws the current view. Activation pushes this
 * window's layer styles, rover names and bird's-eye image to the main form. Clicks either pick an
 * entity for editing or do a point selection, which is then drawn and handed to the selection
 * result window. Paning and PrintMap only read m_CanvasImg, so both return early until a file has
 * created it.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using QUADATIA.ComponentsForm;
using QUADATIA.GIS;
using ZenroLor;

namespace SyveTra
{
    public partial class PreviewForm : Form
    {
        #region 画布与窗口事件
        /// <summary>
        /// 画布大小改变：按新大小重建三个缓冲图，保持当前视图范围重算参数并重画
        /// </summary>
        private void pn_Canvas_SizeChanged(object sender, EventArgs e)
        {
            // 缓冲图由 OpenFile 建立；此前及最小化（0 大小）时不动
            if (m_CanvasImg == null || pn_Canvas.Width <= 0 || pn_Canvas.Height <= 0) return;
            // All three bitmaps must match the new size; the old ones are simply replaced.
            m_CanvasBufferImg = new Bitmap(pn_Canvas.Width, pn_Canvas.Height);
            m_BufferMap = new Bitmap(pn_Canvas.Width, pn_Canvas.Height);
            m_CanvasImg = new Bitmap(pn_Canvas.Width, pn_Canvas.Height);
            // The same map extent is refitted to the new client rectangle. An empty box is left
            // for ReadAndDraw as is.
            if (!currentShowBox.IsEmpty())
                VectorLayer.GetFullCanvasCParams(ref currentCParams, ref currentShowBox, pn_Canvas.ClientRectangle);
            ReadAndDraw();
        }

        /// <summary>
        /// 窗口激活：处理流动站数据；主窗口的可编辑图层、流动站名称与鸟瞰图改为本窗口的
        /// </summary>
        private void PreviewForm_Activated(object sender, EventArgs e)
        {
            beActived = true;
            // Only a MainForm parent receives the styles, and only once they exist.
            if (this.MdiParent is MainForm && liShowStyles != null)
                ((MainForm)this.MdiParent).LayersShowStyle = liShowStyles;
            if (this.MdiParent is MainForm)
                SetMainFormActivedGISRoverNames(m_DueNetReceivedData.RoverStateNames);
            SetBirdEyeImage(true);
        }

        /// <summary>
        /// 关闭窗口：通知绑定的流动站工程已关闭，并关闭流动站数据
        /// </summary>
        private void PreviewForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            ClosePrj();
            CloseNet();
        }

        /// <summary>
        /// 点击画布：点选、取点坐标、选编辑实体、编辑属性
        /// </summary>
        private void pn_Canvas_MouseClick(object sender, MouseEventArgs e)
        {
            // 编辑坐标：点到的实体成为编辑实体（拖动顶点、实体后松开不算点击）；编辑属性：打开点到的实体的属性
            if (e.Button == MouseButtons.Left && m_EditEntityManager.editingVL != null &&
                (currentTool == MyToolType.EditEntity || currentTool == MyToolType.EditProperty))
            {
                // A release more than 3 pixels from the press point on either axis counts as a
                // drag. For example, press at (100,100) and release at (104,100) is ignored;
                // (102,101) selects.
                if (Math.Abs(e.X - first_ZP_ClientPoint.X) > 3 || Math.Abs(e.Y - first_ZP_ClientPoint.Y) > 3) return;
                PointD pd = VectorLayer.ScreenToClient(currentCParams, e.X, e.Y);
                // The last argument is true only for the property tool, which opens the entity's
                // properties.
                m_EditEntityManager.SelectEditEntity(new XCoord(pd.X, pd.Y), currentCParams, m_WorkOption.SelectSense,
                    currentTool == MyToolType.EditProperty);
                DrawCanvas(DrawCanvasExecutor.FromMouseClick);
                return;
            }
            // 点选：按图层顺序（上层在前）找可选图层中点到的第一个实体，与悬停提示的查找相同
            if (e.Button != MouseButtons.Left || currentTool != MyToolType.SelectByPoint || liVectorLayers == null) return;
            // The old selection is cleared even if the click hits nothing, so clicking empty space
            // deselects.
            liSelectedEntities.Clear();
            if (liSelectedCoords != null) liSelectedCoords.Clear();
            PointD clickPos = VectorLayer.ScreenToClient(currentCParams, e.X, e.Y);
            // Turns the pixel tolerance into map units. With 0.5 map units per pixel and
            // SelectSense 5, the search radius is 2.5.
            double oneDis = VectorLayer.OnePixelDistance(currentCParams).X;
            foreach (ShowStyle showStyle in liShowStyles)
            {
                VectorLayer layer;
                if (!showStyle.Selectable || !VL_and_name.TryGetValue(showStyle.LayerName, out layer)) continue;
                if (!frmSelResult.IsCanSelect(showStyle.LayerName, showStyle.Visiable, showStyle.LayerIndex)) continue;
                // SelectedID is read right after a successful search on that layer.
                if (layer.SearchByLocation(new XCoord(clickPos.X, clickPos.Y), oneDis * m_WorkOption.SelectSense) == null) continue;
                SelectedEntity se = new SelectedEntity();
                se.LayerName = layer.LayerName;
                se.ShapeType = layer.ShapeType;
                se.EntityID = layer.SelectedID;
                liSelectedEntities.Add(se);
                // Stops at the first hit, so at most one entity is selected per click.
                break;
            }
            if (m_NeedShowVertex) ShowSelectedVertex();
            DrawCanvas(DrawCanvasExecutor.FromMouseClick);
            frmSelResult.SetSelectedEntities(liSelectedEntities);
        }

        /// <summary>
        /// 双击画布：画线、画面时结束当前实体（同右键菜单“完成”）。菜单未打开时其项的 Visible 为 false，故看 Available
        /// </summary>
        private void pn_Canvas_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // The two menu-item checks keep double-click from finishing when the menu would not
            // allow it.
            if ((currentTool == MyToolType.DrawPolyline || currentTool == MyToolType.DrawPolygon)
                && CM_FinishedAddEntity.Available && CM_FinishedAddEntity.Enabled)
                CM_FinishedAddEntity_Click(sender, e);
        }
        #endregion

        /// <summary>
        /// 平移中的预览：当前画布图偏移 (dx, dy) 画出，露出的部分为白色；视图参数在松开鼠标时才改
        /// </summary>
        private void Paning(int dx, int dy)
        {
            if (m_CanvasImg == null) return;
            // The shifted image is composed off-screen first, so the exposed white strip and the
            // moved map appear in one draw.
            using (Bitmap tmpImg = new Bitmap(m_CanvasImg.Width, m_CanvasImg.Height))
            {
                using (Graphics g = Graphics.FromImage(tmpImg))
                {
                    g.Clear(Color.White);
                    // A positive dx moves the map right and leaves a white strip of dx pixels on
                    // the left.
                    g.DrawImage(m_CanvasImg, dx, dy);
                }
                using (Graphics g = pn_Canvas.CreateGraphics())
                    g.DrawImage(tmpImg, 0, 0);
            }
        }

        /// <summary>
        /// 打印当前地图视图：打印预览窗口（可从中送打印机）
        /// </summary>
        public void PrintMap()
        {
            if (m_CanvasImg == null) return;
            PrintDocument doc = new PrintDocument();
            doc.DocumentName = this.Text;
            doc.PrintPage += delegate(object sender, PrintPageEventArgs e)
            {
                // 按纸张边距等比缩放
                Rectangle r = e.MarginBounds;
                // The smaller ratio keeps the aspect. For a 700×1000 margin area and a 1400×1000
                // image, min(0.5, 1.0) is 0.5, which prints 700×500.
                float scale = Math.Min(r.Width * 1f / m_CanvasImg.Width, r.Height * 1f / m_CanvasImg.Height);
                e.Graphics.DrawImage(m_CanvasImg, r.X, r.Y, m_CanvasImg.Width * scale, m_CanvasImg.Height * scale);
            };
            PrintPreviewDialog dlg = new PrintPreviewDialog();
            dlg.Document = doc;
            dlg.ClientSize = new Size(600, 700);
            // Blocks until the preview closes; only then are the dialog and document disposed.
            dlg.ShowDialog();
            dlg.Dispose();
            doc.Dispose();
        }
    }
}
