/*
 * Renders the preview canvas's vector layers and shows coordinates for the cursor position.
 * DrawLayer walks the entities of one layer that fall in the visible box, builds the pen, brush
 * and font once, and passes each entity to DrawAnArea, DrawAnLine or DrawAnPoint. Point labels go
 * through DrawMark, which uses the shared m_MarkGrid occupancy grid to keep labels from
 * overlapping. The coordinate helpers turn radian positions into degree, degree-minute or
 * degree-minute-second text, or into plane coordinates through Coord.BLHtoxyh. The remaining
 * members keep the layer lists in step with the show styles and drive the property-edit window,
 * whose entity changes pan or zoom the view and redraw it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Resources;

using Microsoft.Win32;


using QUADATIA.GIS;
using QUADATIA.ComponentsForm;
using QUADATIA.CoordLib;
using ZenroLor;
using QUADATIA_GIS_File;
using System.Data.OleDb;
using CalviRa;

namespace SyveTra
{
    public partial class PreviewForm : Form
    {
        #region 函数

        /// <summary>
        /// Draws one point symbol and its label, creating and disposing its own font, brush and
        /// string format on every call. DrawLayer's list-based overload uses it for point layers;
        /// the other overload reuses objects supplied by the caller.
        /// </summary>
        private void DrawAnPoint(CoordConvertParams cParams, Graphics g, XPoint thePoint, XSign sign, string mark)
        {
            if (thePoint == null)
            {
                return;
            }
            Point scrPoint = VectorLayer.ClientToScreen(cParams, thePoint.Coord.X, thePoint.Coord.Y);

            // The symbol is a glyph: character SymbolIndex from font SymbolFile at size
            // SymbolSize, centred in a square around the screen point. Below size 3 no glyph is
            // drawn and only the label can appear. Example: SymbolSize 12 at screen (100,80) gives
            // the square (94,74,12,12).
            if (sign.SymbolSize >= 3)
            {
                Rectangle rectSymbol = new Rectangle(scrPoint.X - sign.SymbolSize / 2, scrPoint.Y - sign.SymbolSize / 2, (int)(sign.SymbolSize), (int)(sign.SymbolSize));

                Font myFont = new Font(sign.SymbolFile, (float)sign.SymbolSize, FontStyle.Regular);
                SolidBrush sb = new SolidBrush(sign.SymbolColor);
                StringFormat sf = new StringFormat(StringFormatFlags.NoClip);
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                g.DrawString(Convert.ToString((char)(sign.SymbolIndex)), myFont, sb, rectSymbol, sf);
                myFont.Dispose();
                sb.Dispose();
                sf.Dispose();
            }

            // An empty mark means the layer has no label field, so DrawMark is skipped.
            if (mark != "")
            {
                DrawMark(g, mark, scrPoint, false);
            }
        }
        /// <summary>
        /// Same drawing as the overload above, but the font, format and brush belong to the caller
        /// and are reused for every point of a layer. tFont is null when SymbolSize is below 3,
        /// which is safe because the glyph branch is then never entered.
        /// </summary>
        private void DrawAnPoint(CoordConvertParams cParams, Graphics g, XPoint thePoint, Font tFont, StringFormat sf, SolidBrush sb, XSign sign, string mark)
        {
            if (thePoint == null)
            {
                return;
            }

            Point scrPoint = VectorLayer.ClientToScreen(cParams, thePoint.Coord.X, thePoint.Coord.Y);

            if (sign.SymbolSize >= 3)
            {
                Rectangle rectSymbol = new Rectangle(scrPoint.X - sign.SymbolSize / 2, scrPoint.Y - sign.SymbolSize / 2, (int)(sign.SymbolSize), (int)(sign.SymbolSize));
                g.DrawString(Convert.ToString((char)(sign.SymbolIndex)), tFont, sb, rectSymbol, sf);

            }

            if (mark != "")
            {
                DrawMark(g, mark, scrPoint, false);
            }
        }

        /// <summary>
        /// 绘制标注到Canvas上
        /// </summary>
        private void DrawMark(Graphics g, string mark, Point p,bool needFillRect)
        {
            try
            {
                // With a fill rectangle, the label background is painted with m_MarkFSB at the
                // measured text size, 5 pixels to the right of the point, and no collision check
                // is made.
                if (needFillRect)
                {
                    SizeF sf = g.MeasureString(mark, m_MarkFont);
                    RectangleF rf = new RectangleF(p.X + 5, p.Y, sf.Width, sf.Height);
                    g.FillRectangle(m_MarkFSB, rf);
                    g.DrawString(mark, m_MarkFont, m_MarkSB, new PointF(p.X + 5, p.Y));
                }
                else
                {
                    // Labels are placed on a grid of 10-pixel cells held in m_MarkGrid. Example: a
                    // point at (123,47) starts at column (123+5)/10 = 12 on row 47/10+1 = 5.
                    int xIndex = (p.X + 5) / 10;
                    int yIndex = p.Y / 10+1;

                    SizeF sf = g.MeasureString(mark, m_MarkFont);
                    // A label that would run past the right edge of the canvas is dropped rather
                    // than clipped.
                    if (p.X + sf.Width > pn_Canvas.Width)
                    {
                        return;
                    }

                    // The label spans (int)width/10 cells from xIndex. A 37.6-pixel label at
                    // column 12 checks cells 12, 13 and 14, and if any of them is taken the label
                    // is not drawn.
                    for (int i = xIndex; i < (int)(sf.Width) / 10 + xIndex; i++)
                    {
                        if (m_MarkGrid[i,yIndex])
                        {
                            return;
                        }
                    }

                    // The text is raised 6 pixels so it sits roughly level with the symbol's
                    // centre.
                    g.DrawString(mark, m_MarkFont, m_MarkSB, new PointF(p.X + 5, p.Y - 6));

                    // Claims the cells just checked, so later labels in the same row skip this
                    // span. m_MarkGrid is only written here, so it keeps these claims between
                    // calls.
                    for (int i = xIndex; i < (int)(sf.Width) / 10 + xIndex; i++)
                    {
                        m_MarkGrid[i, yIndex] = true;
                    }
                }
            }
            catch
            {
            }

        }

        private void DrawMark(Graphics g, string mark, Point[] pts)
        {
        }
        /// <summary>
        /// Marks a selected point with a filled 16x16 circle centred on its screen position, drawn
        /// with the caller's brush.
        /// </summary>
        private void DrawAnSelectedPoint(CoordConvertParams cParams, Graphics g, XPoint thePoint, SolidBrush sb)
        {
            if (thePoint == null)
            {
                return;
            }

            Point scrPoint = VectorLayer.ClientToScreen(cParams, thePoint.Coord.X, thePoint.Coord.Y);

            Rectangle rectSymbol = new Rectangle(scrPoint.X - 8, scrPoint.Y - 8, 16, 16);

            g.FillEllipse(sb, rectSymbol);


        }


        /// <summary>
        /// Draws every entity of one vector layer inside showBox, dispatching on the layer's shape
        /// type. Entities are read one at a time with GetNextEntityByScreenCut until it returns
        /// null. A MarkFieldIndex of 255 means no label field; any other value opens the layer's
        /// data connection around the loop so GetFieldValue can fetch each entity's label.
        /// </summary>
        private void DrawLayer(CoordConvertParams cParams, EdgeBox showBox, Graphics g, VectorLayer vl, bool needFill, ShowStyle showStyle)
        {
            XSign sign = showStyle.Sign;
            byte markFieldIndex = showStyle.MarkFieldIndex;

            if (vl.ShapeType == ShapeType.Area)
            {
                // Fill brush and outline pen are created once for the whole layer and disposed
                // after the loop.
                SolidBrush sb = new SolidBrush(sign.AreaFillColor);
                Pen p = new Pen(sign.AraeOutLineColor, (float)(sign.AreaOutLineWidth));
                p.DashStyle = sign.AreaOutLineStyle;

                XArea theArea = (XArea)(new XArea());

                if (showStyle.MarkFieldIndex != 255)
                {
                    // The connection is opened only when labels are read and is closed once the
                    // loop ends.
                    vl.OpenDataConnect();

                    while ((theArea = (XArea)vl.GetNextEntityByScreenCut(showBox)) != null)
                    {
                        DrawAnArea(cParams, g, theArea, sb, p, needFill, vl.GetFieldValue(markFieldIndex, theArea.EntityID));
                    }

                    vl.CloseDataConnect();
                }
                else
                {
                    while ((theArea = (XArea)vl.GetNextEntityByScreenCut(showBox)) != null)
                    {
                        DrawAnArea(cParams, g, theArea, sb, p, needFill, "");
                    }
                }

                sb.Dispose();
                p.Dispose();
            }
            else if (vl.ShapeType == ShapeType.Line)
            {
                Pen p = new Pen(sign.LineColor, (float)(sign.LineWidth));
                p.DashStyle = sign.LineStyle;

                XLine theLine = (XLine)(new XLine());
                if (showStyle.MarkFieldIndex != 255)
                {
                    vl.OpenDataConnect();
                    while ((theLine = (XLine)vl.GetNextEntityByScreenCut(showBox)) != null)
                    {
                        DrawAnLine(cParams, g, theLine, p, vl.GetFieldValue(markFieldIndex, theLine.EntityID));
                    }
                    vl.CloseDataConnect();
                }
                else
                {

                    while ((theLine = (XLine)vl.GetNextEntityByScreenCut(showBox)) != null)
                    {
                        DrawAnLine(cParams, g, theLine, p, "");
                    }
                }
                p.Dispose();
            }
            else if (vl.ShapeType == ShapeType.Point)
            {
                XPoint thePoint = new XPoint();

                Font myFont = null;

                // The glyph font is needed only when a glyph will be drawn, matching the size-3
                // threshold in DrawAnPoint.
                if (sign.SymbolSize >= 3)
                {
                    myFont = new Font(sign.SymbolFile, (float)sign.SymbolSize, FontStyle.Regular);
                    // The shared label brush m_MarkSB is recoloured per layer. Labels are black
                    // beside a glyph and take the symbol colour when the label stands alone. The
                    // colour stays set for any later DrawMark call.
                    m_MarkSB.Color = Color.Black;
                }
                else
                {
                    m_MarkSB.Color = sign.SymbolColor;
                }

                SolidBrush sb = new SolidBrush(sign.SymbolColor);
                StringFormat sf = new StringFormat(StringFormatFlags.NoClip);
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;

                if (showStyle.MarkFieldIndex != 255)
                {
                    vl.OpenDataConnect();
                    while ((thePoint = (XPoint)vl.GetNextEntityByScreenCut(showBox)) != null)
                    {
                        DrawAnPoint(cParams, g, thePoint, myFont, sf, sb, sign, vl.GetFieldValue(markFieldIndex, thePoint.EntityID));
                    }
                    vl.CloseDataConnect();

                }
                else
                {
                    while ((thePoint = (XPoint)vl.GetNextEntityByScreenCut(showBox)) != null)
                    {
                        DrawAnPoint(cParams, g, thePoint, myFont, sf, sb, sign, "");
                    }
                }
                if (myFont != null) myFont.Dispose();
                sb.Dispose();
                sf.Dispose();


            }
        }

        /// <summary>
        /// Variant of DrawLayer that takes a list of entity IDs. Only area layers with a label
        /// field use the list: each ID in showIDs is fetched with GetCoord and drawn with its
        /// label. Every other case walks the screen cut as the first overload does, and points use
        /// the DrawAnPoint overload that allocates its own drawing objects.
        /// </summary>
        private void DrawLayer(List<int> showIDs, CoordConvertParams cParams, EdgeBox showBox, Graphics g, VectorLayer vl, bool needFill, ShowStyle showStyle)
        {
            XSign sign = showStyle.Sign;
            byte markFieldIndex = showStyle.MarkFieldIndex;

            if (vl.ShapeType == ShapeType.Area)
            {
                SolidBrush sb = new SolidBrush(sign.AreaFillColor);
                Pen p = new Pen(sign.AraeOutLineColor, (float)(sign.AreaOutLineWidth));
                p.DashStyle = sign.AreaOutLineStyle;

                XArea theArea = (XArea)(new XArea());
                if (showStyle.MarkFieldIndex != 255)
                {
                    vl.OpenDataConnect();
                    foreach (int index in showIDs)
                    {
                        theArea = (XArea)vl.GetCoord(index);
                        DrawAnArea(cParams, g, theArea, sb, p, needFill, vl.GetFieldValue(markFieldIndex, theArea.EntityID));
                    }
                    vl.CloseDataConnect();
                }
                else
                {
                    while ((theArea = (XArea)vl.GetNextEntityByScreenCut(showBox)) != null)
                    {
                        DrawAnArea(cParams, g, theArea, sb, p, needFill, "");
                    }

                }
                sb.Dispose();
                p.Dispose();
            }
            else if (vl.ShapeType == ShapeType.Line)
            {
                Pen p = new Pen(sign.LineColor, (float)(sign.LineWidth));
                p.DashStyle = sign.LineStyle;

                XLine theLine = (XLine)(new XLine());
                if (showStyle.MarkFieldIndex != 255)
                {
                    vl.OpenDataConnect();
                    while ((theLine = (XLine)vl.GetNextEntityByScreenCut(showBox)) != null)
                    {
                        DrawAnLine(cParams, g, theLine, p, vl.GetFieldValue(markFieldIndex, theLine.EntityID));
                    }
                    vl.CloseDataConnect();
                }
                else
                {

                    while ((theLine = (XLine)vl.GetNextEntityByScreenCut(showBox)) != null)
                    {
                        DrawAnLine(cParams, g, theLine, p, "");
                    }
                }
                p.Dispose();
            }
            else if (vl.ShapeType == ShapeType.Point)
            {
                XPoint thePoint = new XPoint();
                if (showStyle.MarkFieldIndex != 255)
                {
                    vl.OpenDataConnect();
                    while ((thePoint = (XPoint)vl.GetNextEntityByScreenCut(showBox)) != null)
                    {
                        DrawAnPoint(cParams, g, thePoint, sign, vl.GetFieldValue(markFieldIndex, thePoint.EntityID));
                    }
                    vl.CloseDataConnect();
                }
                else
                {
                    while ((thePoint = (XPoint)vl.GetNextEntityByScreenCut(showBox)) != null)
                    {
                        DrawAnPoint(cParams, g, thePoint, sign, "");
                    }

                }


            }
        }
        /// <summary>
        /// Reports whether a layer already loaded has the same name as the file, compared without
        /// its extension. Both vector layers and grid images are searched, and a null list counts
        /// as empty.
        /// </summary>
        private bool CheckExitLayer(string fileName)
        {
            if (liVectorLayers == null && liGridImages == null)
            {
                return false;
            }

            if (liVectorLayers != null)
            {
                foreach (VectorLayer vl in liVectorLayers)
                {
                    if (vl.LayerName == Path.GetFileNameWithoutExtension(fileName))
                    {
                        return true;
                    }

                }
            }

            if (liGridImages != null)
            {
                foreach (GridImageData iD in liGridImages)
                {
                    if (iD.LayerName == Path.GetFileNameWithoutExtension(fileName))
                    {
                        return true;
                    }

                }
            }
            return false;
        }
        /// <summary>
        /// Turns off the display of edit vertices when this menu is clicked.
        /// </summary>
        private void cms_Click(object sender, EventArgs e)
        {
            m_EditEntityManager.bNeedShowEditVertex = false;
        }

        /// <summary>
        /// Writes the cursor position to the status label. In geographic styles the Chinese culture
        /// shows B before L and others show L before B; the plane style likewise swaps X and Y. A
        /// plane display without a set datum gets a no-projection note. The pixel position appended
        /// at the end comes from the cursorCurPos field, not from curPos.
        /// </summary>
        private void ShowCurrentPosition(PointD curPos)
        {
            string[] strPos = GetShowStylePosition(curPos.X, curPos.Y,0);

            if (m_WorkOption.ShowCoordStyle != ShowCoordStyle.ObjectXY)
            {
                if (Program.IsInChineseCulture)
                {
                    lb_CurrentCoord.Text = Properties.Resources.Str_B + "：" + strPos[0] + "  " + Properties.Resources.Str_L + "：" + strPos[1];
                }
                else
                {
                    lb_CurrentCoord.Text = Properties.Resources.Str_L + ":" + strPos[1] + "  " + Properties.Resources.Str_B + ":" + strPos[0];
                }
            }
            else
            {
                if (Program.IsInChineseCulture)
                {
                    lb_CurrentCoord.Text = "X：" + strPos[0] + "  Y：" + strPos[1];
                }
                else
                {
                    lb_CurrentCoord.Text = "Y:" + strPos[1] + "  X:" + strPos[0];
                }

                if (!initialDatum)
                {

                    lb_CurrentCoord.Text += Properties.Resources.Str_NoProjection;
                }

            }
            lb_CurrentCoord.Text += "　像素：" + cursorCurPos.X + "," + cursorCurPos.Y;


        }

        /// <summary>
        /// Formats a position as three strings: latitude or X, longitude or Y, and height. In
        /// geographic styles x and y are taken as radians. The sign is recorded first and the
        /// magnitude converted to degrees, so the hemisphere letter carries the sign. Example: x =
        /// -0.5 rad gives 28.64788976 degrees with "S" appended in the Degree style.
        /// </summary>
        private string[] GetShowStylePosition(double x,double y,float h)
        {
            string b = "";
            string l = "";
            string high="";
            int xSign = Math.Sign(x);
            int ySign = Math.Sign(y);


            if (m_WorkOption.ShowCoordStyle != ShowCoordStyle.ObjectXY)
            {
                x = Math.Abs(x / Math.PI * 180);
                y = Math.Abs(y / Math.PI * 180);

                if (m_WorkOption.ShowCoordStyle == ShowCoordStyle.DegreeMinuteSecond)
                {
                    b = MyConvertion.DuFenMiao(x);
                    l = MyConvertion.DuFenMiao(y);
                }
                else if (m_WorkOption.ShowCoordStyle == ShowCoordStyle.Degree)
                {
                    b = x.ToString("0.00000000");
                    l = y.ToString("0.00000000");

                }
                else if (m_WorkOption.ShowCoordStyle == ShowCoordStyle.DegreeMinute)
                {
                    // Degree-minute text has whole degrees padded to 2 digits for latitude and 3
                    // for longitude, followed directly by the minutes. Example: 120.25 degrees
                    // becomes "120" + "15", then "E".
                    b = ((int)x).ToString("00");
                    b += Math.Abs((x - (int)x) * 60).ToString("#.################");

                    l = ((int)y).ToString("000");
                    l += Math.Abs((y - (int)y) * 60).ToString("#.################");
                }

                if (xSign < 0)
                {
                    b += "S";
                }
                else
                {
                    b += "N";
                }

                if (ySign < 0)
                {
                    l += "W";
                }
                else
                {
                    l += "E";
                }

                // Height is formatted only here and in the plane branch. The geographic branch
                // passes h through unchanged.
                high = h.ToString("0.000");

            }
            else
            {
                double x0, y0, h0;
                x0 = 0;
                y0 = 0;
                h0 = 0;

                // In the plane style the position is projected from B, L, H into x, y, h using the
                // current datum parameters and tempPar, and each value is shown to 3 decimals.
                Coord.BLHtoxyh(datumPar, tempPar, x, y, h, ref x0, ref y0, ref h0);

                b = x0.ToString("0.000");
                l = y0.ToString("0.000");
                high = h0.ToString("0.000");

            }

            return new string[] {b,l,high };

        }

        /// <summary>
        /// Two-string variant of GetShowStylePosition that writes into B and L and produces no
        /// height. It works on pos.X and pos.Y directly, without taking absolute values, and
        /// without padding the degree-minute degrees.
        /// </summary>
        private void GetShowStylePosition2(PointD pos, ref string B, ref string L)
        {
            if (m_WorkOption.ShowCoordStyle != ShowCoordStyle.ObjectXY)
            {
                pos.X = pos.X / Math.PI * 180;
                pos.Y = pos.Y / Math.PI * 180;

                if (m_WorkOption.ShowCoordStyle == ShowCoordStyle.DegreeMinuteSecond)
                {
                    B = MyConvertion.DuFenMiao(pos.X);
                    L = MyConvertion.DuFenMiao(pos.Y);
                }
                else if (m_WorkOption.ShowCoordStyle == ShowCoordStyle.Degree)
                {
                    B = pos.X.ToString("0.00000000");
                    L = pos.Y.ToString("0.00000000");

                }
                else if (m_WorkOption.ShowCoordStyle == ShowCoordStyle.DegreeMinute)
                {
                    B = ((int)(pos.X)).ToString();
                    B += (((pos.X) - (int)(pos.X)) * 60).ToString("#.################");

                    L = ((int)(pos.Y)).ToString();
                    L += (((pos.Y) - (int)(pos.Y)) * 60).ToString("#.################");
                }
                // The hemisphere is chosen from the converted degree value itself, so a negative
                // value keeps its minus sign and also gets S or W.
                if (pos.X < 0)
                {
                    B += "S";
                }
                else
                {
                    B += "N";
                }

                if (pos.Y < 0)
                {
                    L += "W";
                }
                else
                {
                    L += "E";
                }

            }
            else
            {
                double x, y, h;
                x = 0;
                y = 0;
                h = 0;
                // The projection uses height 0, and the resulting h is discarded.
                Coord.BLHtoxyh(datumPar, tempPar, pos.X, pos.Y, 0, ref x, ref y, ref h);
                B = x.ToString("0.000");
                L = y.ToString("0.000");
            }
        }

        /// <summary>
        /// Example: pi/2 radians returns 90.
        /// </summary>
        private double RadianToDegree(double radian)
        {
            return radian / Math.PI * 180;
        }

        /// <summary>
        /// Reorders liShowStyles by LayerIndex, then closes and removes every vector layer and grid
        /// image that no longer has a show style.
        /// </summary>
        private void SortShowLayer()
        {
            if (liShowStyles == null)
            {
                return;
            }

            List<ShowStyle> tempList = new List<ShowStyle>();
            // For each index from 0 to Count-1, the first style with that LayerIndex is taken. A
            // duplicate index, or one outside that range, drops a style. Example: indices {0,0,2}
            // leave two styles, in the order 0, 2.
            for (int i = 0; i < liShowStyles.Count; i++)
            {
                for (int j = 0; j < liShowStyles.Count; j++)
                {
                    if (liShowStyles[j].LayerIndex == i)
                    {
                        tempList.Add(liShowStyles[j]);
                        break;
                    }
                }
            }
            liShowStyles = tempList;



            // Names of the styles that remain. Layers are matched against this list by name.
            List<string> liLayerName = new List<string>();
            for (int i = 0; i < liShowStyles.Count; i++)
            {
                liLayerName.Add(liShowStyles[i].LayerName);
            }


            if (liVectorLayers != null)
            {
                for (int i = 0; i < liVectorLayers.Count; i++)
                {
                    // An orphan layer also loses its entry in the full-canvas menu, found by
                    // matching text, before it is closed and removed.
                    if (!liLayerName.Contains(liVectorLayers[i].LayerName))
                    {
                        for (int j = 0; j < CM_FullCanvas.DropDownItems.Count; j++)
                        {
                            if (CM_FullCanvas.DropDownItems[j].Text == liVectorLayers[i].LayerName)
                            {
                                CM_FullCanvas.DropDownItems.RemoveAt(j);
                                break;
                            }
                        }
                        liVectorLayers[i].Close();
                        liVectorLayers.RemoveAt(i);
                        // Steps the index back after RemoveAt so the element shifted into slot i
                        // is still checked.
                        i--;
                    }
                }
            }

            if (liGridImages != null)
            {
                for (int i = 0; i < liGridImages.Count; i++)
                {
                    if (!liLayerName.Contains(liGridImages[i].LayerName))
                    {
                        for (int j = 0; j < CM_FullCanvas.DropDownItems.Count; j++)
                        {
                            if (CM_FullCanvas.DropDownItems[j].Text == liGridImages[i].LayerName)
                            {
                                CM_FullCanvas.DropDownItems.RemoveAt(j);
                                break;
                            }
                        }
                        // Grid images are disposed, whereas vector layers are closed.
                        liGridImages[i].Dispose();
                        liGridImages.RemoveAt(i);
                        i--;
                    }

                }

            }
        }


        private void EditEntityCoord(VectorLayer theVL, SelectedEntity theSE)
        {
        }

        /// <summary>
        /// Opens the property editor for one selected entity. A layer with no fields opens nothing.
        /// The window is created only when none exists or it is disposing. Its Disposed handler
        /// clears frmEditPro, so the next call builds a new one.
        /// </summary>
        private void EditEntityProperty(VectorLayer theVL, SelectedEntity theSE)
        {
            if (theVL.FieldName.Count == 0)
            {
                return;
            }

            if (frmEditPro == null || frmEditPro.Disposing)
            {
                frmEditPro = new FrmEditProperty();
                frmEditPro.Owner = ((MainForm)(this.MdiParent));
                frmEditPro.Disposed += new EventHandler(frmEditPro_Disposed);
                frmEditPro.EditEntiyChanged += new FrmEditProperty.EditEntiyChangedHandle(frmEditPro_EditEntiyChanged);

                if (m_DifferUser == SetUpUser.LordeRia)
                {
                    frmEditPro.DiffUserName = string.Format(Properties.Resources.StrDltbPlots);
                }
            }

            frmEditPro.CurrentVectorLayer = theVL;
            // Picks the first entry of dicEsses whose name equals the layer name. If none matches,
            // the editor keeps whatever Essential it already had.
            for (int i = 0; i < dicEsses.Count; i++)
            {
                if (dicEsses[i].EssName == theVL.LayerName)
                {
                    frmEditPro.Essential = dicEsses[i];
                    break;
                }
            }
            frmEditPro.SetFieldInfo(theSE.EntityID, true);
            frmEditPro.Visible = true;
            frmEditPro.Show();

        }

        /// <summary>
        /// Handles the editor moving to another entity. Selected vertices and entities are cleared
        /// first, so an out-of-range ID leaves nothing selected. Otherwise the new entity alone
        /// becomes the selection, and the view is panned or zoomed to it as requested.
        /// </summary>
        private void frmEditPro_EditEntiyChanged(VectorLayer theVL, int entityID,bool bNeedPan,bool bNeedZoom)
        {
            m_EditVertex = false;
            if (liSelectedCoords != null)
            {
                liSelectedCoords.Clear();
            }
            liSelectedEntities.Clear();

            if (entityID >= theVL.EntitesCounts)
            {
                return;
            }

            EdgeBox mbr = new EdgeBox();
            // The entity's bounding box is read only when the view will move.
            if (bNeedPan || bNeedZoom)
            {
                mbr = theVL.GetEntityMBR(entityID);
            }


            SelectedEntity se = new SelectedEntity();
            se.LayerName = theVL.LayerName;
            se.ShapeType = theVL.ShapeType;
            se.EntityID = entityID;
            liSelectedEntities.Add(se);


            // Panning moves the view box so its centre matches the entity box's centre and keeps
            // its size. Example: entity centre (500,300) and view centre (400,250) shift every
            // edge by (100,50). The conversion parameters are then rebuilt for the canvas size.
            if (bNeedPan)
            {
                double ptDistanceX = (mbr.Xmin + mbr.Xmax) / 2.00;
                double ptDistanceY = (mbr.Ymax + mbr.Ymin) / 2.00;

                double centerX = (currentShowBox.Xmin + currentShowBox.Xmax) / 2.00;
                double centerY = (currentShowBox.Ymax + currentShowBox.Ymin) / 2.00;

                ptDistanceX = ptDistanceX - centerX;
                ptDistanceY = ptDistanceY - centerY;

                currentShowBox.Xmin = currentShowBox.Xmin + ptDistanceX;
                currentShowBox.Xmax = currentShowBox.Xmax + ptDistanceX;
                currentShowBox.Ymax = currentShowBox.Ymax + ptDistanceY;
                currentShowBox.Ymin = currentShowBox.Ymin + ptDistanceY;
                currentCParams = VectorLayer.GetConvertParams(currentShowBox, new EdgeBox(0, 0, pn_Canvas.Width, pn_Canvas.Height));

            }
            // Zooming replaces the view box with the entity's box and lets GetFullCanvasCParams
            // fit both box and parameters to the canvas. Point layers are not zoomed and keep only
            // the pan.
            if (bNeedZoom && theVL.ShapeType != ShapeType.Point)
            {
                currentShowBox = mbr;
                VectorLayer.GetFullCanvasCParams(ref currentCParams, ref currentShowBox, pn_Canvas.ClientRectangle);
            }

            // Layer data is reread only when the view moved. The canvas is redrawn in every case
            // so the new selection shows.
            if (bNeedPan || bNeedZoom)
            {
                ReadAndDraw();
            }

            DrawCanvas(DrawCanvasExecutor.FromSelectChanged);

        }

        /// <summary>
        /// Clears the field so EditEntityProperty creates a new editor window on its next call.
        /// </summary>
        void frmEditPro_Disposed(object sender, EventArgs e)
        {
            frmEditPro = null;
        }

        #endregion


        #region 编辑处理

        private void EditEntityCoordFinished()
        {
        }
        #endregion
    }
}
