/*
 * Responds to commands for a preview child of the MDI main form. LinkEven subscribes to the
 * parent's tool, scale, arrow, work-option and editable-layer events, and PreviewForm_ToolChanged
 * routes the parent's current tool to the matching menu handler. Most mode handlers only set
 * currentTool and the canvas cursor, which the canvas input code reads. View handlers change
 * currentShowBox and currentCParams, move entries between the back and next view stacks, and
 * redraw through ReadAndDraw. Editing state lives in m_EditEntityManager, and the export methods
 * gather layers or selected area entities and pass them to export dialogs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using QUADATIA.GIS;
using QUADATIA.CoordLib;
using QUADATIA.ComponentsForm;
using QUADATIA.ImageProcess;
using QUADATIA_GIS_File;
using ZenroLor;
using Magic;
using SyveTra.Properties;

namespace SyveTra
{
    public partial class PreviewForm : Form
    {
        /// <summary>
        /// Casts MdiParent to MainForm each time, so call it only after the form has a MainForm as
        /// its MDI parent: a null parent throws NullReferenceException and any other form type
        /// throws InvalidCastException. Calling it twice subscribes each handler twice.
        /// </summary>
        public void LinkEven()
        {
            ((MainForm)this.MdiParent).ToolChanged += new MainForm.ToolChangeHandle(PreviewForm_ToolChanged);
            ((MainForm)this.MdiParent).ScaleVisiableChanged += new MainForm.ScaleVisiableChangedHandle(PreviewForm_ScaleVisiableChanged);
            ((MainForm)this.MdiParent).ArrowVisableChanged += new MainForm.ArrowVisiableChangedHandle(PreviewForm_ArrowVisableChanged);
            ((MainForm)this.MdiParent).WorkOptionChanged += new MainForm.WorkOptionChangedHandle(PreviewForm_WorkOptionChanged);
            ((MainForm)this.MdiParent).EditableLayerChanged += new MainForm.EditableLayerChangedHandle(PreviewForm_EditableLayerChanged);
        }

        /// <summary>
        /// Makes the named layer the only editable one and points m_EditEntityManager.editingVL at
        /// the vector layer of that name, then resets the tool, cursor and pending edit state.
        /// </summary>
        private void PreviewForm_EditableLayerChanged(string editableLayerName)
        {
            // Stays true unless the named layer was already editable; only then are the selection
            // clear and redraw at the end skipped.
            bool mayEditRedraw = true;
            // Records whether a vector layer with the name exists, which decides whether editing
            // stays possible.
            bool isfindeedit = false;
            // With no show styles loaded, the method leaves without touching the tool, the cursor
            // or the edit manager.
            if (this.liShowStyles == null) return;
            for (int i = 0; i < this.liShowStyles.Count; i++)
            {
                // Styles of every other layer lose Editable, so at most the named layer stays
                // editable.
                if (this.liShowStyles[i].LayerName != editableLayerName) this.liShowStyles[i].Editable = false;
                else
                {
                    if (this.liShowStyles[i].Editable) mayEditRedraw = false;
                    else
                    {
                        // A newly editable layer is also made selectable and visible, so its
                        // entities can be picked on the canvas.
                        this.liShowStyles[i].Editable = true;
                        this.liShowStyles[i].Selectable = true;
                        this.liShowStyles[i].Visiable = true;
                    }
                    // liVectorLayers is used without a null check, so it must exist whenever a
                    // style name matches.
                    foreach (VectorLayer vl in this.liVectorLayers)
                    {
                        if (vl.LayerName == this.liShowStyles[i].LayerName)
                        {
                            // When another layer was being edited, its pending edit info is
                            // discarded before editingVL is replaced.
                            if (this.m_EditEntityManager.editingVL != null && this.m_EditEntityManager.editingVL.LayerName != vl.LayerName)
                                this.m_EditEntityManager.ClearAllEditInfo();
                            this.m_EditEntityManager.editingVL = vl;
                            isfindeedit = true;
                            break;
                        }
                    }
                }
            }
            // Whatever was found, the coordinate-input context items are hidden and the tool falls
            // back to pointer selection.
            this.CM_FinishedAddEntity.Visible = this.CM_CancelOne.Visible = this.CM_CancelAll.Visible = false;
            this.pn_Canvas.Cursor = Cursors.Default;
            this.currentTool = MyToolType.PointerSel;
            this.m_EditEntityManager.ClearAllEditInfo();
            // No vector layer carried the name, for example an unknown or null name, so the tool
            // becomes Default and the edit manager is left without a target layer.
            if (!isfindeedit)
            {
                this.pn_Canvas.Cursor = Cursors.Default;
                this.currentTool = MyToolType.Default;
                this.m_EditEntityManager.editingVL = null;
                this.m_EditEntityManager.ClearAllEditInfo();
            }
            // Example: with layer A editable, choosing B makes B editable, mayEditRedraw stays
            // true and the selection is cleared and redrawn; choosing B again finds it editable,
            // sets mayEditRedraw false and keeps the selection.
            if (mayEditRedraw)
            {
                this.m_EditEntityManager.ClearAllEditInfo();
                this.CheckAnyEditableLayer();
                // The redraw happens only when a selection list exists to clear.
                if (this.liSelectedEntities != null)
                {
                    this.liSelectedEntities.Clear();
                    this.DrawCanvas(DrawCanvasExecutor.FromSelectChanged);
                }
            }
        }
        private void PreviewForm_Redo()
        {
        }

        private void PreviewForm_Undo()
        {
        }
        /// <summary>
        /// 响应条件的要求
        /// </summary>
        private void PreviewForm_WorkOptionChanged(MyWorkOption e)
        {
            // Stores the options for the rest of the form to read. When snapping is turned off,
            // the snap client position, snapped coordinate and snap screen point are reset so no
            // earlier snap result remains.
            this.m_WorkOption = e;
            if (!e.NeedSnap)
            {
                this.m_SnapClientPos = null;
                this.m_SnapedCoord = null;
                this.m_SnapScreenPos = new Point();
            }
            // Sets a static unit label on SelectResultForm, shared beyond this form; a unit not
            // listed here leaves the previous label unchanged.
            if (this.m_WorkOption.LenUnit == LengthUnit.Kilometer)
                QUADATIA.ComponentsForm.SelectResultForm.LengthUnit = Resources.Str_Kilometer;
            else if (this.m_WorkOption.LenUnit == LengthUnit.Meter)
                QUADATIA.ComponentsForm.SelectResultForm.LengthUnit = Resources.Str_Meter;
            else if (this.m_WorkOption.LenUnit == LengthUnit.Decimeter)
                QUADATIA.ComponentsForm.SelectResultForm.LengthUnit = Resources.Str_Decimeter;
            else if (this.m_WorkOption.LenUnit == LengthUnit.Centimeter)
                QUADATIA.ComponentsForm.SelectResultForm.LengthUnit = Resources.Str_Centimeter;
            else if (this.m_WorkOption.LenUnit == LengthUnit.Mllimeter)
                QUADATIA.ComponentsForm.SelectResultForm.LengthUnit = Resources.Str_Millimeter;
            // Same mapping for the area unit label; unlisted area units keep the previous label.
            if (this.m_WorkOption.AreaUnit == AreaUnit.SquareMeter)
                QUADATIA.ComponentsForm.SelectResultForm.AreaUnit = Resources.Str_SquareMeter;
            else if (this.m_WorkOption.AreaUnit == AreaUnit.SuqareKilometer)
                QUADATIA.ComponentsForm.SelectResultForm.AreaUnit = Resources.Str_Squarekilometer;
            else if (this.m_WorkOption.AreaUnit == AreaUnit.GongQing)
                QUADATIA.ComponentsForm.SelectResultForm.AreaUnit = Resources.Str_gongxing;
            else if (this.m_WorkOption.AreaUnit == AreaUnit.Mu)
                QUADATIA.ComponentsForm.SelectResultForm.AreaUnit = Resources.Str_Mu;
        }

        private void PreviewForm_ArrowVisableChanged(bool value)
        {
            // Shows or hides the north arrow control on this form.
            this.myArrow.Visible = value;
        }

        private void PreviewForm_ScaleVisiableChanged(bool value)
        {
            // Shows or hides the scale bar control on this form.
            this.myScale1.Visible = value;
        }

        /// <summary>
        /// Every open preview child receives this event. Tools that change the view or open a
        /// dialog act only in the active child, while mode tools such as pan, zoom, select, draw
        /// and edit are applied in every child so all share the same mode.
        /// </summary>
        private void PreviewForm_ToolChanged()
        {
            // Without a parent there is no current tool to read, so nothing happens.
            if (this.MdiParent == null) return;
            switch (((MainForm)this.MdiParent).CurrentTools)
            {
                #region 
                case MyToolType.FullMap:
                    // Returning here also skips the assignment at the end, so inactive children
                    // keep their previous currentTool.
                    if (this.MdiParent.ActiveMdiChild != this) return;
                    this.M_Operation_FullCanvas_Click(new Object(), new EventArgs());
                    break;
                case MyToolType.LayerControl:
                    if (this.MdiParent.ActiveMdiChild != this) return;
                    this.M_Operation_LyrCtrl_Click(new Object(), new EventArgs());
                    break;
                case MyToolType.NextView:
                    if (this.MdiParent.ActiveMdiChild != this) return;
                    this.M_Operation_NextView_Click(new Object(), new EventArgs());
                    break;

                case MyToolType.Pan:
                    this.M_Operation_Pan_Click(new Object(), new EventArgs());
                    break;

                case MyToolType.PointerSel:
                    this.M_Operation_Pointer_Click(new Object(), new EventArgs());
                    break;

                case MyToolType.PreviousView:
                    if (this.MdiParent.ActiveMdiChild != this) return;
                    this.M_Operation_PreviouseView_Click(new Object(), new EventArgs());
                    break;

                case MyToolType.Projection:
                    if (this.MdiParent.ActiveMdiChild != this) return;
                    this.M_Operation_Projection_Click(new Object(), new EventArgs());
                    break;
                case MyToolType.PointSel:
                    this.M_Operation_PointSel_Click(new Object(), new EventArgs());
                    break;
                case MyToolType.SelectByPoint:
                    this.M_Operation_SelectByPoint_Click(new Object(), new EventArgs());
                    break;
                case MyToolType.SelectByRect:
                    this.M_Operation_SelectByRect_Click(new Object(), new EventArgs());
                    break;
                case MyToolType.ShowVertex:
                    this.M_Operation_ShowVertex_Click(new Object(), new EventArgs());
                    // Returns instead of breaking, so currentTool keeps whatever
                    // M_Operation_ShowVertex_Click left rather than being copied from the parent.
                    return;

                case MyToolType.FieldGrid:
                    if (this.MdiParent.ActiveMdiChild != this) return;
                    this.M_Data_FieldGrid_Click(new Object(), new EventArgs());
                    break;

                case MyToolType.ZoomIn:
                    this.M_Operation_ZoomIn_Click(new Object(), new EventArgs());
                    break;

                case MyToolType.ZoomOut:
                    this.M_Operation_ZoomOut_Click(new Object(), new EventArgs());
                    break;
                case MyToolType.DrawPolyline:
                    this.M_Operation_DrawPolyLine_Click(new Object(), new EventArgs());
                    break;
                case MyToolType.DrawPolygon:
                    this.M_Operation_DrawPolygon_Click(new Object(), new EventArgs());
                    break;
                case MyToolType.DrawPolyPoint:
                    this.M_Operation_DrawPolyPoint_Click(new Object(), new EventArgs());
                    break;
                case MyToolType.EditEntity:
                    this.M_Operation_EditEntity_Click(new Object(), new EventArgs());
                    break;
                case MyToolType.EditProperty:
                    this.M_Operation_EditProperty_Click(new Object(), new EventArgs());
                    break;
                #endregion
            }
            // For every case that breaks, and for tools not listed, currentTool takes the parent's
            // tool, including FullMap or LayerControl, and even when the called handler returned
            // early because nothing was loaded.
            this.currentTool = ((MainForm)(this.MdiParent)).CurrentTools;
        }

        #region Ҫ
        /// <summary>
        /// Like the other mode handlers, does nothing until a vector or grid list exists, then sets
        /// the tool and loads the cursor from a file under the startup folder. A new Cursor object
        /// is created on each call, and the constructor throws if the file can't be loaded.
        /// </summary>
        private void M_Operation_ZoomIn_Click(object sender, EventArgs e)
        {
            if (this.liVectorLayers == null && this.liGridImages == null) return;
            this.currentTool = MyToolType.ZoomIn;
            this.pn_Canvas.Cursor = new Cursor(Application.StartupPath + Resources.Str_ZoomInCursorPath);
        }
        /// <summary>
        /// Ŵ
        /// </summary>
        private void M_Operation_ZoomOut_Click(object sender, EventArgs e)    //Ŵ
        {
            // Same pattern as zoom in, with the zoom-out cursor file.
            if (this.liVectorLayers == null && this.liGridImages == null) return;
            this.currentTool = MyToolType.ZoomOut;
            this.pn_Canvas.Cursor = new Cursor(Application.StartupPath + Resources.Str_ZoomOutCursorPath);
        }

        private void M_Operation_Pan_Click(object sender, EventArgs e)        //ƶ
        {
            // Same pattern, with the move cursor file.
            if (this.liVectorLayers == null && this.liGridImages == null) return;
            this.currentTool = MyToolType.Pan;
            this.pn_Canvas.Cursor = new Cursor(Application.StartupPath + Resources.Str_MoveCursorPath);
        }

        private void M_Operation_SelectByPoint_Click(object sender, EventArgs e)      //ѡ
        {
            // Same pattern, with the single-select cursor file.
            if (this.liVectorLayers == null && this.liGridImages == null) return;
            this.currentTool = MyToolType.SelectByPoint;
            this.pn_Canvas.Cursor = new Cursor(Application.StartupPath + Resources.Str_SingleSelectCursorPath);
        }

        private void M_Operation_SelectByRect_Click(object sender, EventArgs e)       //ѡ
        {
            // Same pattern, with the multi-select cursor file.
            if (this.liVectorLayers == null && this.liGridImages == null) return;
            this.currentTool = MyToolType.SelectByRect;
            this.pn_Canvas.Cursor = new Cursor(Application.StartupPath + Resources.Str_MultiSelectCursorPath);
        }

        private void M_Operation_Pointer_Click(object sender, EventArgs e)        //ƹ
        {
            // The pointer tool uses the system default cursor, so no cursor file is read.
            if (this.liVectorLayers == null && this.liGridImages == null) return;
            this.currentTool = MyToolType.PointerSel;
            this.pn_Canvas.Cursor = Cursors.Default;
        }
        /// <summary>
        /// Zooms to one layer by matching the clicked item's text to a layer name. Grid images are
        /// searched first, so a grid image that shares a name with a vector layer wins. If nothing
        /// matches, the current box is kept and refitted.
        /// </summary>
        private void CM_FullCanvas_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            bool isFound = false;
            if (this.liGridImages != null)
                foreach (GridImageData gridimg in this.liGridImages)
                {
                    if (gridimg.LayerName == e.ClickedItem.Text)
                    {
                        this.currentShowBox = gridimg.LayerBound;
                        isFound = true;
                        break;
                    }
                }
            if (!isFound && this.liVectorLayers != null)
                foreach (VectorLayer itemvectorlayer in this.liVectorLayers)
                {
                    if (itemvectorlayer.LayerName == e.ClickedItem.Text)
                    {
                        this.currentShowBox = itemvectorlayer.LayerBound;
                        break;
                    }
                }
            // Both the box and the parameters are passed by ref, so the call can adjust either to
            // fit the canvas client rectangle before the redraw.
            VectorLayer.GetFullCanvasCParams(ref currentCParams, ref currentShowBox, pn_Canvas.ClientRectangle);
            this.ReadAndDraw();
        }

        /// <summary>
        /// Restores the previous view: the current view is pushed onto the next stack, the top of
        /// the back stack becomes current and is drawn, then popped. An empty back stack changes
        /// nothing, not even the next stack.
        /// </summary>
        private void M_Operation_PreviouseView_Click(object sender, EventArgs e)      //ǰһͼ
        {
            if (this.liVectorLayers == null && this.liGridImages == null) return;
            if (liBackViewStracks.Count == 0) return;
            this.AddNextViewStack(new ViewStrack(this.currentShowBox, this.currentCParams));
            int index = liBackViewStracks.Count - 1;
            this.currentCParams = liBackViewStracks[index].CParams;
            this.currentShowBox = liBackViewStracks[index].SeeBox;
            ReadAndDraw();
            // The entry is removed only after ReadAndDraw, so if drawing throws it stays on the
            // stack.
            liBackViewStracks.RemoveAt(index);
        }

        /// <summary>
        /// Restores the next view in the same way, but pushes the current view onto the back stack
        /// before checking the next stack. Example: with an empty next stack, three presses add
        /// three identical back entries and leave the view as it is.
        /// </summary>
        private void M_Operation_NextView_Click(object sender, EventArgs e)           // һͼ
        {
            if (this.liVectorLayers == null && this.liGridImages == null) return;
            this.AddBackViewStack(new ViewStrack(this.currentShowBox, this.currentCParams));
            if (liNextViewStracks.Count == 0) return;
            int index = liNextViewStracks.Count - 1;
            this.currentCParams = liNextViewStracks[index].CParams;
            this.currentShowBox = liNextViewStracks[index].SeeBox;
            this.ReadAndDraw();
            liNextViewStracks.RemoveAt(index);
        }
        private void M_Operation_PointSel_Click(object sender, EventArgs e)           // ѡ
        {
            if (this.liVectorLayers == null && this.liGridImages == null) return;
            this.currentTool = MyToolType.PointSel;
            this.pn_Canvas.Cursor = new Cursor(Application.StartupPath + Resources.Str_PointCursorPath);
        }
        /// <summary>
        /// Sets the flag that asks for vertices to be drawn, shows the vertices of the current
        /// selection and redraws as a selection change.
        /// </summary>
        private void M_Operation_ShowVertex_Click(object sender, EventArgs e)         //ʾ
        {
            if (this.liVectorLayers == null && this.liGridImages == null) return;
            this.currentTool = MyToolType.ShowVertex;
            this.m_NeedShowVertex = true;
            this.ShowSelectedVertex();
            this.DrawCanvas(DrawCanvasExecutor.FromSelectChanged);
        }
        private void M_Data_FieldGrid_Click(object sender, EventArgs e)               //ֶԻ
        {
            // Opens the field table for the loaded data through IndentifyTables.
            if (this.liVectorLayers == null && this.liGridImages == null) return;
            this.IndentifyTables();
        }
        private void M_Operation_Projection_Click(object sender, EventArgs e)
        {
            if (this.liVectorLayers == null && this.liGridImages == null) return;
            // Shows the projection of m_DamPath in a modal dialog with changes turned off; the
            // dialog result is not used.
            ProjectionForm projectionForm = new ProjectionForm(this.m_DamPath);
            projectionForm.CanBeChange = false;
            projectionForm.ShowDialog();
        }
        /// <summary>
        /// Opens the layer control dialog on the current show styles. Any result other than Cancel
        /// is applied: layers missing from the returned list are removed from VL_and_name by name,
        /// and the returned list replaces liShowStyles here, in the table form and in the main
        /// form.
        /// </summary>
        private void M_Operation_LyrCtrl_Click(object sender, EventArgs e)        //ͼ
        {
            if (this.liVectorLayers == null && this.liGridImages == null)
                return;
            LayerCtrlForm frmLyrCtrl = new LayerCtrlForm();
            frmLyrCtrl.Owner = this;
            frmLyrCtrl.ShowStyles = this.liShowStyles;
            if (m_MyProject != null)
                frmLyrCtrl.prjPath = m_MyProject.PrjPath + Resources.Str_YSFilePath;
            if (frmLyrCtrl.ShowDialog() != DialogResult.Cancel)
            {
                for (int i = 0; i < this.liShowStyles.Count; i++)
                {
                    Boolean bl = false;
                    foreach (ShowStyle ss in frmLyrCtrl.ShowStyles)
                    {
                        if (ss.LayerName == this.liShowStyles[i].LayerName)
                        {
                            bl = true;
                            break;
                        }
                    }
                    // Removal is by layer name, so each name dropped in the dialog loses its
                    // VL_and_name entry.
                    if (!bl) VL_and_name.Remove(this.liShowStyles[i].LayerName);
                }
                this.liShowStyles = frmLyrCtrl.ShowStyles;
                if (this.frmTable != null)
                    this.frmTable.ShowStyles = this.liShowStyles;
                // Only an unchanged project takes the dialog's IsChanged flag, so an earlier true
                // is never reset to false here.
                if (this.IsOpenPrj && m_MyProject != null && !m_MyProject.Changed)
                    this.m_MyProject.Changed = frmLyrCtrl.IsChanged;
                int addcount = frmLyrCtrl.AddFiles.Count;
                // Files added in the dialog are opened after the new styles are in place, so
                // OpenFile works with the updated list.
                if (addcount != 0)
                    OpenFile(frmLyrCtrl.AddFiles.ToArray(), null);
                // Editability is rechecked before the redraw and bird's-eye refresh so they
                // reflect the new layer set.
                this.CheckAnyEditableLayer();
                this.ReadAndDraw();
                SetBirdEyeImage(true);
                ((MainForm)this.MdiParent).LayersShowStyle = liShowStyles;
            }
        }
        private void M_Operation_FullCanvas_Click(object sender, EventArgs e) //ȫͼ
        {
            if (this.liVectorLayers == null && this.liGridImages == null) return;
            // Fits the view to the union of all layer bounds; an empty union keeps the current
            // box, which is still refitted to the canvas.
            EdgeBox box = this.GetAllLayerBound();
            if (!box.IsEmpty())
                this.currentShowBox = box;
            VectorLayer.GetFullCanvasCParams(ref currentCParams, ref currentShowBox, pn_Canvas.ClientRectangle);
            this.ReadAndDraw();
        }

        private void M_Convert_toMif_Click(object sender, EventArgs e)                //   תMIF
        {
            if (this.liVectorLayers == null && this.liGridImages == null) return;
        }

        private void M_Convert_toShp_Click(object sender, EventArgs e)                //     תSHP
        {
            if (this.liVectorLayers == null && this.liGridImages == null) return;
        }

        private void M_Convert_toDxf_Click(object sender, EventArgs e)                //TDXF
        {
            if (this.liVectorLayers == null && this.liGridImages == null) return;
        }

        private void M_Convert_toTxt_Click(object sender, EventArgs e)                // ת TXT
        {
            if (this.liVectorLayers == null && this.liGridImages == null) return;
        }

        private void M_Convert_toCSV_Click(object sender, EventArgs e)
        {
            if (this.liVectorLayers == null && this.liGridImages == null) return;
        }

        private void M_Help_help_Click(object sender, EventArgs e)
        {
            if (this.liVectorLayers == null && this.liGridImages == null) return;
        }

        private void M_Help_Update_Click(object sender, EventArgs e)
        {
            if (this.liVectorLayers == null && this.liGridImages == null) return;
        }

        private void M_Help_About_Click(object sender, EventArgs e)
        {
            if (this.liVectorLayers == null && this.liGridImages == null) return;
        }
        private void CM_CancelSelectedNone_Click(object sender, EventArgs e)
        {
            // liSelectedEntities must exist here, since it is cleared without a null check, and
            // frmSelResult must exist for the final call.
            this.liSelectedEntities.Clear();
            if (this.liSelectedCoords != null && this.liSelectedCoords.Count != 0)
            {
                this.liSelectedCoords.Clear();
            }
            // The table form, when open, is told to deselect too, so its rows match the emptied
            // canvas selection.
            if (this.frmTable != null)
                this.frmTable.CancelAll();
            this.DrawCanvas(DrawCanvasExecutor.FromSelectChanged);
            // The emptied list is passed on so the result form shows no entities.
            this.frmSelResult.SetSelectedEntities(this.liSelectedEntities);
        }
        private void M_Operation_DrawPolyLine_Click(object sender, EventArgs e)
        {
            // Polyline and polygon drawing switch the edit manager into coordinate-adding mode;
            // point drawing below only changes the tool and cursor.
            this.currentTool = MyToolType.DrawPolyline;
            this.pn_Canvas.Cursor = new Cursor(Application.StartupPath + Resources.Str_PolylineCursorPath);
            if (!this.m_EditEntityManager.bAddingCoord)
                this.m_EditEntityManager.bAddingCoord = true;
        }
        private void M_Operation_DrawPolyPoint_Click(object sender, EventArgs e)
        {
            this.currentTool = MyToolType.DrawPolyPoint;
            this.pn_Canvas.Cursor = new Cursor(Application.StartupPath + Resources.Str_PointCursorPath);
        }

        private void M_Operation_DrawPolygon_Click(object sender, EventArgs e)
        {
            this.currentTool = MyToolType.DrawPolygon;
            this.pn_Canvas.Cursor = new Cursor(Application.StartupPath + Resources.Str_PolygonCursorPath);
            if (!this.m_EditEntityManager.bAddingCoord)
                this.m_EditEntityManager.bAddingCoord = true;
        }

        private void M_Operation_EditEntity_Click(object sender, EventArgs e)
        {
            // Only the tool and cursor change; the canvas handlers act on EditEntity.
            this.currentTool = MyToolType.EditEntity;
            this.pn_Canvas.Cursor = new Cursor(Application.StartupPath + Resources.Str_EditEntityCursorPath);
        }

        private void M_Operation_EditProperty_Click(object sender, EventArgs e)
        {
            // Only the tool and cursor change; the canvas handlers act on EditProperty.
            this.currentTool = MyToolType.EditProperty;
            this.pn_Canvas.Cursor = new Cursor(Application.StartupPath + Resources.Str_EditPropertyCursorPath);
        }

        //Զڿͻż
        private void m_EditEntityManager_EditProperties(VectorLayer theVL, int entityID)
        {
            // Builds a SelectedEntity for the entity and opens the property editor. Name, shape
            // type and ID come from theVL, while field values come from
            // m_EditEntityManager.editingVL, which must be non-null.
            SelectedEntity se = new SelectedEntity();
            se.LayerName = theVL.LayerName;
            se.ShapeType = theVL.ShapeType;
            se.EntityID = entityID;
            se.FieldValues = this.m_EditEntityManager.editingVL.GetPropertyFormID(entityID, false);
            this.EditEntityProperty(this.m_EditEntityManager.editingVL, se);
        }

        #endregion

        #region Ҽ˵
        private void CM_Draw_FinishDrawPolygon_Click(object sender, EventArgs e)
        {
            ((ToolStripMenuItem)sender).Click -= new System.EventHandler(this.CM_Draw_FinishDrawPolygon_Click);
            // The handler detaches itself from the clicked item, then removes the first item of
            // the context menu.
            this.CM.Items.RemoveAt(0);
        }

        private void CM_FinishedAddEntity_Click(object sender, EventArgs e)           //ɻͿ
        {
            // Hands datumPar and tempPar to the edit manager to complete the entity being added,
            // hides the three coordinate items and refreshes the bird's-eye image.
            this.m_EditEntityManager.FinishedAddEntityCoord(this.datumPar, this.tempPar);
            this.CM_FinishedAddEntity.Visible = this.CM_CancelOne.Visible = this.CM_CancelAll.Visible = false;
            this.SetBirdEyeImage(true);
        }

        private void CM_CancelOne_Click(object sender, EventArgs e)                      //ȥ
        {
            // Drops one pending coordinate and redraws; once no coordinates remain, the three
            // coordinate items are disabled so finishing or undoing an empty entity can't be
            // chosen.
            this.m_EditEntityManager.CancelOneCoord();
            this.DrawCanvas(DrawCanvasExecutor.None);
            if (this.m_EditEntityManager.AddingCoordCounts == 0)
                this.CM_FinishedAddEntity.Enabled = this.CM_CancelOne.Enabled = this.CM_CancelAll.Enabled = false;
        }

        private void CM_CancelAll_Click(object sender, EventArgs e)
        {
            // Drops every pending coordinate, redraws and disables the three coordinate items.
            this.m_EditEntityManager.CancelAllCoord();
            this.DrawCanvas(DrawCanvasExecutor.None);
            this.CM_FinishedAddEntity.Enabled = this.CM_CancelOne.Enabled = this.CM_CancelAll.Enabled = false;
        }
        private void CM_HB_ExportEntityCard_Click(object sender, EventArgs e)  //Ŀ
        {
            // Needs at least one selected entity; otherwise nothing happens.
            if (this.liSelectedEntities == null || this.liSelectedEntities.Count == 0)
                return;
            // Looks for running processes with a fixed name. If any are found, the user is asked:
            // Cancel stops the export, Yes kills every matching process, and No continues while
            // they keep running.
            System.Diagnostics.Process[] processName = System.Diagnostics.Process.GetProcessesByName("DradaVex_CardExport");
            DialogResult result;
            if (processName.Length > 0)
            {
                result = MessageBox.Show("⵱ǰ򿪿Ӧó룬رցͻǷ̿", Resources.Str_MsgInfomation, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Cancel)
                    return;
                else
                    if (result == DialogResult.Yes)
                        foreach (System.Diagnostics.Process p in processName)
                            p.Kill();
        
            }
            // Two parallel lists: areas[i] holds the geometry and valuesCollection[i] the property
            // row of the same entity.
            List<XArea> areas = new List<XArea>();
            List<string[]> valuesCollection = new List<string[]>();
            // For each selected entity, the first area layer with the same name supplies its
            // geometry and properties. Entities on non-area layers, or whose coordinate is null,
            // are skipped.
            foreach (SelectedEntity se in this.liSelectedEntities)
            {
                foreach (VectorLayer vl in this.liVectorLayers)
                {
                    if (vl.ShapeType != ShapeType.Area)
                        continue;
                    if (vl.LayerName != se.LayerName)
                        continue;
                    // Direct cast, so a non-XArea result would throw InvalidCastException.
                    XArea coord = (XArea)vl.GetCoord(se.EntityID);
                    if (coord == null)
                        continue;
                    string[] values = vl.GetPropertyFormID(se.EntityID, false);
                    areas.Add(coord);
                    valuesCollection.Add(values);
                    break;
                }
            }
            // Nothing is exported and no dialog opens when no area entity was collected.
            if (areas.Count != 0)
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = Resources.Str_ZJYFile;
                // The suggested file name is the first field value of the first collected entity.
                sfd.FileName = valuesCollection[0][0];
                if (sfd.ShowDialog() != DialogResult.Cancel)
                {
                    try
                    {
                        // The export form does the work; OK shows the success message, any other
                        // result the failure message, and an exception shows its stack trace.
                        CalviRa.ExportSomeEntityCardForm form = new CalviRa.ExportSomeEntityCardForm(sfd.FileName, areas, valuesCollection);
                        if (form.ShowDialog() == DialogResult.OK)
                            MessageBox.Show(Resources.Msg_ConvertSuccess);
                        else
                            MessageBox.Show(Resources.Msg_ConvertFail);
                    }
                    catch (Exception ex) { MessageBox.Show(ex.StackTrace); }
                }
            }
        }
        /// <summary>
        /// Exports a report into a folder. Up to eight layers are picked by comparing layer names
        /// with fixed strings; one match is enough and the rest are passed as null.
        /// </summary>
        public void ExportBeldaVanReport()
        {
            // An empty or missing layer list stops the export with a message before any dialog
            // opens.
            if (this.liVectorLayers == null || this.liVectorLayers.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("ûвԶݣ󵼳ĸ浥λ", "ʾ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return;
            }
            bool isLinquanLayer = false;
            VectorLayer linquan = null;
            VectorLayer bgAndLqTable = null;
            VectorLayer lqGangXing = null;
            VectorLayer lqDghz = null;
            VectorLayer lqGangYongDi = null;
            VectorLayer lqGangXingTD = null;
            VectorLayer gflqDY3 = null;
            VectorLayer gflqDY2 = null;
            foreach (VectorLayer vl in this.liVectorLayers)
            {
                // Layers with no entities are never picked, even when their name matches.
                if (vl.EntitesCounts <= 0)
                    continue;
                // A later layer with a matching name replaces one found earlier, since the loop
                // doesn't stop at a match.
                if (vl.LayerName == "")
                {
                    linquan = vl;
                    isLinquanLayer = true;
                }
                else if (vl.LayerName == "")
                {
                    gflqDY2 = vl;
                    isLinquanLayer = true;
                }
                else if (vl.LayerName == "")
                {
                    lqGangXingTD = vl;
                    isLinquanLayer = true;
                }
                else if (vl.LayerName == "")
                {
                    lqGangYongDi = vl;
                    isLinquanLayer = true;
                }
                else if (vl.LayerName == "龳ҰпĸǼ")
                {
                    bgAndLqTable = vl;
                    isLinquanLayer = true;
                }
                else if (vl.LayerName == "")
                {
                    lqGangXing = vl;
                    isLinquanLayer = true;
                }
                else if (vl.LayerName == "")
                {
                    gflqDY3 = vl;
                    isLinquanLayer = true;
                }
                else if (vl.LayerName == "")
                {
                    lqDghz = vl;
                    isLinquanLayer = true;
                }
            }
            // No layer matched, so the user is told and no folder is asked for.
            if (!isLinquanLayer)
            {
                MessageBox.Show("ڵ㻹ûԲݾֲ㣬ɣһ", Resources.Str_MsgInfomation, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            System.Windows.Forms.FolderBrowserDialog fsd = new System.Windows.Forms.FolderBrowserDialog();
            // The folder dialog starts at the project path when a project with a non-empty path is
            // open.
            if (this.m_MyProject != null && this.m_MyProject.PrjPath != "")
                fsd.SelectedPath = this.m_MyProject.PrjPath;
            if (fsd.ShowDialog() != DialogResult.Cancel)
            {
                try
                {
                    // A backslash is appended to the folder path, and the layers are passed in a
                    // fixed order the form's constructor expects.
                    BeldaVan.ExportPowerCard form = new BeldaVan.ExportPowerCard(fsd.SelectedPath + @"\", linquan,
                         bgAndLqTable, lqGangXing, lqDghz, lqGangYongDi, lqGangXingTD, gflqDY3, gflqDY2);
                    if (form.ShowDialog() == DialogResult.OK)
                        MessageBox.Show(Resources.Msg_ConvertSuccess);
                    else
                        MessageBox.Show(Resources.Msg_ConvertFail);
                }
                catch (Exception ex) { MessageBox.Show(ex.StackTrace); }

            }

        }

        /// <summary>
        /// Exports one report to a zip file from the first layer whose name matches a fixed string.
        /// Unlike ExportBeldaVanReport, the loop stops at the first match and doesn't check the
        /// entity count.
        /// </summary>
        public void ExportVelraTroReport()
        {
            if (this.liVectorLayers == null || this.liVectorLayers.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("ûвԶݣ󵼳ĸ浥λ", "ʾ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return;
            }
            bool isLinquanLayer = false;
            VectorLayer linquan = null;
            foreach (VectorLayer vl in this.liVectorLayers)
            {
                // The break keeps the first matching layer, even if a later one has the same name.
                if (vl.LayerName == "")
                {
                    linquan = vl;
                    isLinquanLayer = true;
                    break;
                }
            }
            if (!isLinquanLayer)
            {
                MessageBox.Show("ڵ㻹ûԲݾֲ㣬ɣһ", Resources.Str_MsgInfomation, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
            sfd.Filter = "Բ浥X|*.zip";
            // The suggested name is the project name without extension when a project is open,
            // otherwise the matched layer's name.
            if (this.m_MyProject != null)
                sfd.FileName = System.IO.Path.GetFileNameWithoutExtension(this.m_MyProject.Name);
            else
                sfd.FileName = linquan.LayerName;
            if (sfd.ShowDialog() != DialogResult.Cancel)
            {
                try
                {
                    // The form writes the file; OK shows success, other results show failure, and
                    // exceptions show their stack trace.
                    ObriLor.ExportPELVABEXCard form = new ObriLor.ExportPELVABEXCard(sfd.FileName, linquan);
                    if (form.ShowDialog() == DialogResult.OK)
                        MessageBox.Show(Resources.Msg_ConvertSuccess);
                    else
                        MessageBox.Show(Resources.Msg_ConvertFail);
                }
                catch (Exception ex) { MessageBox.Show(ex.StackTrace); }
            }
        }
        #endregion
    }
}
