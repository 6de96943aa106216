/*
 * Drives map editing through the real main window: each form test writes a project to disk, starts
 * MainForm on it, puts freshly created layers into the preview window's private lists, then raises
 * edit-toolbar clicks and canvas mouse events by reflection and checks what the layers hold after
 * Save. Screen and Map convert between canvas pixels and map coordinates with the preview's
 * current view, so expected coordinates go through the same transform the editor used. The rule
 * tests skip the forms and call EditEntityManger directly on layers from NewLayer, with a view
 * that Editor computes for a 500×400 canvas. Dispose closes the main window and every layer in
 * layers, then removes the temporary root.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using QUADATIA.CoordLib;
using QUADATIA.ComponentsForm;
using QUADATIA.GIS;
using QUADATIA_GIS_File;
using SyveTra;
using Xunit;
using ZenroLor;

namespace Tests
{
    /// 地图窗口的编辑。工程同新建工程向导（字典三个要素、坐标系、每个要素一个 CreateFile(ReadWrite) 的空图层），
    /// 主窗口以工程为启动参数打开它；程序经 VectorLayer.OpenFile 打不开图层（文件名来自隐藏字符串），所以按 OpenFile 的做法
    /// 把 CreateFile 建的图层对象交给预览窗口，再由主窗口的编辑工具条和画布的鼠标事件驱动
    public class EditingTests : IDisposable
    {
        /// <summary>
        /// Flags shared by Get, Call and Mouse so private and protected members of the forms and of
        /// Control can be reached.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        readonly string root = CoordLibTests.TempDir();
        /// <summary>
        /// Every layer a test opens, keyed by essential or file name; the tests read results back
        /// through these same objects, and Dispose closes each one.
        /// </summary>
        readonly Dictionary<string, VectorLayer> layers = new Dictionary<string, VectorLayer>();
        MainForm main;
        PreviewForm preview;

        public EditingTests()
        {
            // 测试宿主的启动目录不是 bin：程序随带的光标和椭球表也放到那里
            string start = Application.StartupPath;
            Directory.CreateDirectory(Path.Combine(start, "Cursors"));
            foreach (string cur in Directory.GetFiles(Path.Combine(CoordLibTests.Dir, "Cursors")))
                File.Copy(cur, Path.Combine(start, "Cursors", Path.GetFileName(cur)), true);
            File.Copy(Path.Combine(CoordLibTests.Dir, "Ellipse.csv"), Path.Combine(start, "Ellipse.csv"), true);
        }

        public void Dispose()
        {
            // Only the form tests call Open, so the rule tests leave main null.
            if (main != null) main.Dispose();
            foreach (VectorLayer vl in layers.Values) vl.Close();
            // Runs after every layer has been closed, removing the project, dictionary, datum and
            // layer files together.
            Directory.Delete(root, true);
        }

        /// <summary>
        /// GetField returns null for an unknown name, so a misspelt field fails here as a
        /// NullReferenceException rather than returning null.
        /// </summary>
        static object Get(object o, string name) { return o.GetType().GetField(name, Any).GetValue(o); }
        /// <summary>
        /// Looks the method up by name alone; an overloaded name would make GetMethod throw an
        /// AmbiguousMatchException.
        /// </summary>
        static object Call(object o, string name, params object[] args) { return o.GetType().GetMethod(name, Any).Invoke(o, args); }

        /// <summary>
        /// Five-point ring with the first corner repeated at the end; index 2 is the far corner (x
        /// + d, y + d), which the vertex-drag test moves.
        /// </summary>
        static XArea Square(double x, double y, double d)
        {
            XIsland island = new XIsland();
            island.OutRing.AddRange(new[] { new XCoord(x, y), new XCoord(x + d, y), new XCoord(x + d, y + d), new XCoord(x, y + d), new XCoord(x, y) });
            // The island's bounding box is computed before the area's, since the area's box is
            // built after its islands are in place.
            island.GetMBR();
            XArea area = new XArea();
            area.Islands.Add(island);
            area.GetMBR();
            return area;
        }

        // 在 30°N 117°E 附近（弧度）的方块，约 190 m
        static readonly XArea Seed = Square(0.52355, 2.04200, 0.00003);

        /// 建工程、启动主窗口打开它、把建好的图层交给预览窗口；withSeed：地块层先有一个方块（图层自己的 AddEntity）
        void Open(bool withSeed)
        {
            MyProject prj = new MyProject { Name = "edit.xprj", PrjPath = root, DicName = "edit.dic", DamName = "edit.dam" };
            // The work area encloses the seed square: X 0.52355-0.52358 lies within 0.5235-0.5237
            // and Y 2.04200-2.04203 within 2.0419-2.0422.
            prj.WorkArea = new EdgeBox(0.5235, 2.0419, 0.5237, 2.0422);
            // One essential per geometry kind (point, polyline, polygon), each with the same NAME
            // and CODE fields, and a project layer entry named after the essential plus the
            // new-layer suffix.
            foreach (var e in new[] { Tuple.Create("井点", ShapeType.Point), Tuple.Create("管线", ShapeType.PolyLine), Tuple.Create("地块", ShapeType.Polygon) })
            {
                XEssential ess = new XEssential { EssName = e.Item1, EssType = e.Item2 };
                ess.EssFields.Add(new XField { NAME = "NAME", TYPE = FieldType.Text, Length = 20 });
                ess.EssFields.Add(new XField { NAME = "CODE", TYPE = FieldType.Integer, Length = 8 });
                prj.Essentials.Add(ess);
                prj.VectoLayers.Add(new ProjectFileState { FileName = e.Item1 + GlobeClass.strNewLayerSfx });
            }
            FileIO.SaveDictionary(Path.Combine(root, prj.DicName), prj.Essentials);
            File.Copy(Path.Combine(CoordLibTests.Dir, "Datum", "CGCS2000_117E.dam"), Path.Combine(root, prj.DamName));
            prj.Save();

            // The project path is passed as the start-up argument list, the same way a command
            // line would open it.
            main = new MainForm(new[] { Path.Combine(root, prj.Name) }, SetUpUser.SyveTra);
            main.Show();
            // Lets the messages queued by Show run so the preview child opened for the project is
            // in MdiChildren before it is read.
            Application.DoEvents();
            preview = (PreviewForm)main.MdiChildren[0];

            var vls = (List<VectorLayer>)Get(preview, "liVectorLayers");
            var styles = (List<ShowStyle>)Get(preview, "liShowStyles");
            var byName = (Dictionary<string, VectorLayer>)Get(preview, "VL_and_name");
            foreach (XEssential ess in prj.Essentials)
            {
                // Created at the path the project entry names, so each layer file matches the
                // entry saved above.
                VectorLayer vl = ess.CreateLayer(Path.Combine(root, ess.EssName + GlobeClass.strNewLayerSfx), ess.EssType);
                layers[ess.EssName] = vl;
                // The same object goes into both the preview's list and its name map; FindIndex
                // gives -1 for an unlisted name, and the list indexer then throws.
                vls[vls.FindIndex(x => x.LayerName == ess.EssName)] = byName[ess.EssName] = vl;
                // The existing style is updated in place so its shape, file type and field names
                // match the new layer.
                ShowStyle style = styles.Find(s => s.LayerName == ess.EssName);
                style.ShapeType = vl.ShapeType;
                style.FileType = vl.LayerType;
                style.FieldNames = vl.FieldName;
            }
            if (withSeed)
                layers["地块"].AddEntity(Square(0.52355, 2.04200, 0.00003), new List<XGPSInfo>(), null, 0, 0);
            // Redraws after the layers are in place, which also sets the view that Screen and Map
            // read.
            Call(preview, "ReadAndDraw");
            main.LayersShowStyle = styles;
        }

        void ChooseLayer(string name)
        {
            ToolStripComboBox combo = (ToolStripComboBox)Get(main, "editTBar_cmbox_editlyr");
            // IndexOf gives -1 for a name not in the list, which clears the selection instead of
            // choosing a layer.
            combo.SelectedIndex = combo.Items.IndexOf(name);
        }

        // 编辑工具条上的按钮（其 ItemClicked 处理）
        void Tool(string button)
        {
            // Calls the toolbar's click handler directly with the named button, as if the user had
            // clicked it.
            Call(main, "tbar_editor_ItemClicked", Get(main, "tbar_editor"), new ToolStripItemClickedEventArgs((ToolStripItem)Get(main, button)));
        }

        void Mouse(string what, Point p, int clicks = 1)
        {
            // Invokes the protected OnMouse… method of the canvas so its handlers run with a
            // left-button event at p; clicks is 2 only for the double-click sequence.
            typeof(Control).GetMethod("On" + what, Any).Invoke(preview.pn_Canvas, new object[] { new MouseEventArgs(MouseButtons.Left, clicks, p.X, p.Y, 0) });
        }

        void Click(Point p)
        {
            // A move precedes the press so hover and snap state already refer to p.
            Mouse("MouseMove", p);
            Mouse("MouseDown", p);
            Mouse("MouseUp", p);
            Mouse("MouseClick", p);
        }

        void Drag(Point from, Point to)
        {
            Mouse("MouseMove", from);
            Mouse("MouseDown", from);
            // Four intermediate moves with integer division; from (100,100) to (140,120) they are
            // (110,105), (120,110), (130,115), (140,120).
            for (int i = 1; i <= 4; i++)
                Mouse("MouseMove", new Point(from.X + (to.X - from.X) * i / 4, from.Y + (to.Y - from.Y) * i / 4));
            Mouse("MouseUp", to);
            Mouse("MouseClick", to);
        }

        /// <summary>
        /// Read afresh on every use, since each redraw may replace the preview's view.
        /// </summary>
        CoordConvertParams View { get { return (CoordConvertParams)Get(preview, "currentCParams"); } }
        Point Screen(XCoord c) { return VectorLayer.ClientToScreen(View, c.X, c.Y); }
        PointD Map(Point p) { return VectorLayer.ScreenToClient(View, p.X, p.Y); }

        static void Near(PointD expected, XCoord actual)
        {
            // Compared to nine decimal places of the radian coordinates.
            Assert.Equal(expected.X, actual.X, 9);
            Assert.Equal(expected.Y, actual.Y, 9);
        }

        [Fact]
        public void ChoosingTheEditableLayerHandsItToTheEditorAndEnablesItsTools()
        {
            Open(false);
            ChooseLayer("管线");
            var manager = (EditEntityManger)Get(preview, "m_EditEntityManager");
            Assert.Same(layers["管线"], manager.editingVL);
            Assert.True(((ToolStripItem)Get(main, "editTBar_addPolyline")).Enabled);
            // The point tool stays disabled because the chosen layer is a polyline layer.
            Assert.False(((ToolStripItem)Get(main, "editTBar_addPoint")).Enabled);
        }

        [Fact]
        public void AddedPointIsSavedAndShowsOnTheMap()
        {
            Open(false);
            ChooseLayer("井点");
            Tool("editTBar_addPoint");
            Point p = new Point(120, 90);
            Click(p);
            Tool("editTBar_Save");
            Assert.Equal(1, layers["井点"].EntitesCounts);
            // The saved point must equal the map position of the clicked pixel under the current
            // view.
            Near(Map(p), ((XPoint)layers["井点"].GetCoord(0)).Coord);

            Call(preview, "ReadAndDraw");
            // After a redraw the clicked pixel is no longer white, so the new point is drawn.
            Assert.NotEqual(Color.White.ToArgb(), ((Bitmap)preview.pn_Canvas.BackgroundImage).GetPixel(p.X, p.Y).ToArgb());
        }

        [Fact]
        public void LineIsAddedByClicksAndFinishedByDoubleClick()
        {
            Open(false);
            ChooseLayer("管线");
            Tool("editTBar_addPolyline");
            Point[] pts = { new Point(60, 60), new Point(200, 150), new Point(300, 80) };
            Click(pts[0]);
            Click(pts[1]);
            Click(pts[2]);
            // The double-click sequence at the last vertex ends the line; the count of 3 below
            // shows it adds no extra vertex.
            Mouse("MouseDown", pts[2], 2);
            Mouse("MouseDoubleClick", pts[2], 2);
            Mouse("MouseUp", pts[2], 2);
            Tool("editTBar_Save");

            List<XCoord> saved = ((XLine)layers["管线"].GetCoord(0)).Parts[0].Points;
            Assert.Equal(3, saved.Count);
            for (int i = 0; i < 3; i++) Near(Map(pts[i]), saved[i]);
        }

        [Fact]
        public void AreaIsAddedByClicksAndFinishedFromTheContextMenu()
        {
            Open(false);
            ChooseLayer("地块");
            Tool("editTBar_AddPolygon");
            Point[] pts = { new Point(60, 60), new Point(200, 60), new Point(200, 160), new Point(60, 160) };
            foreach (Point p in pts) Click(p);
            ((ToolStripItem)Get(preview, "CM_FinishedAddEntity")).PerformClick();
            Tool("editTBar_Save");

            List<XCoord> ring = ((XArea)layers["地块"].GetCoord(0)).Islands[0].OutRing;
            // Four clicks yield five stored points: the ring is closed by repeating the first.
            Assert.Equal(5, ring.Count);
            for (int i = 0; i < 4; i++) Near(Map(pts[i]), ring[i]);
            Near(Map(pts[0]), ring[4]);
        }

        [Fact]
        public void DraggingAVertexMovesItAndKeepsTheRingClosed()
        {
            Open(true);
            ChooseLayer("地块");
            Tool("editTBar_editCoord");
            XCoord corner = Seed.Islands[0].OutRing[2];
            Point vertex = Screen(corner);
            // A click at the square's centre (half of d = 0.00003 from the corner on each axis)
            // selects the entity before the vertex is dragged.
            Click(Screen(new XCoord(corner.X - 0.000015, corner.Y - 0.000015)));
            Drag(vertex, new Point(vertex.X + 30, vertex.Y + 20));
            Tool("editTBar_Save");

            List<XCoord> ring = ((XArea)layers["地块"].GetCoord(0)).Islands[0].OutRing;
            // The expected shift is the map difference between the two pixels, added to the exact
            // corner, since Map(vertex) may differ from the corner by pixel rounding.
            PointD delta = new PointD(Map(new Point(vertex.X + 30, vertex.Y + 20)).X - Map(vertex).X, Map(new Point(vertex.X + 30, vertex.Y + 20)).Y - Map(vertex).Y);
            Near(new PointD(corner.X + delta.X, corner.Y + delta.Y), ring[2]);
            // The neighbouring vertex must not move.
            Near(new PointD(Seed.Islands[0].OutRing[1].X, Seed.Islands[0].OutRing[1].Y), ring[1]);
            // Exact equality: the closing point must be the same coordinate as the first after the
            // move.
            Assert.Equal(ring[0].X, ring[4].X);
            Assert.Equal(ring[0].Y, ring[4].Y);
        }

        [Fact]
        public void DraggingTheEntityMovesEveryVertex()
        {
            Open(true);
            ChooseLayer("地块");
            Tool("editTBar_editCoord");
            // The square's centre, so the press lands inside the entity and not on a vertex.
            Point inside = Screen(new XCoord(0.52355 + 0.000015, 2.04200 + 0.000015));
            Click(inside);
            Drag(inside, new Point(inside.X + 40, inside.Y + 10));
            Tool("editTBar_Save");

            List<XCoord> ring = ((XArea)layers["地块"].GetCoord(0)).Islands[0].OutRing;
            PointD a = Map(inside), b = Map(new Point(inside.X + 40, inside.Y + 10));
            // All five points, including the closing one, shift by the same map delta.
            for (int i = 0; i < 5; i++)
                Near(new PointD(Seed.Islands[0].OutRing[i].X + b.X - a.X, Seed.Islands[0].OutRing[i].Y + b.Y - a.Y), ring[i]);
        }

        [Fact]
        public void DeletedEntityIsGoneFromTheLayerAndTheMapEvenAfterAnUnsavedMove()
        {
            Open(true);
            ChooseLayer("地块");
            Tool("editTBar_editCoord");
            Point inside = Screen(new XCoord(0.52355 + 0.000015, 2.04200 + 0.000015));
            Click(inside);
            // The move is left unsaved before the remove and the save, so deletion must also
            // discard the buffered move.
            Drag(inside, new Point(inside.X + 5, inside.Y + 5));
            Tool("editTBar_RemoveEntity");
            Tool("editTBar_Save");

            Assert.Equal(0, layers["地块"].EntitesCounts);
            Assert.Null(layers["地块"].GetCoord(0));
            // A search at the old centre with zero tolerance finds nothing.
            Assert.Null(layers["地块"].SearchByLocation(new XCoord(0.52355 + 0.000015, 2.04200 + 0.000015), 0));
        }

        // 规则：在编辑器上直接验证（图层同上，视图参数按画布 500×400 取工作区）
        EditEntityManger Editor(VectorLayer vl, out CoordConvertParams view)
        {
            view = new CoordConvertParams();
            EdgeBox box = new EdgeBox(0.5235, 2.0419, 0.5237, 2.0422);
            // The view fits the same bounds as the project work area to a 500×400 canvas; the box
            // is passed by ref and may be adjusted by the call.
            VectorLayer.GetFullCanvasCParams(ref view, ref box, new Rectangle(0, 0, 500, 400));
            // Loads the layer's entities for that box, which the manager's selection searches.
            vl.GetCoord(box, new Rectangle(0, 0, 500, 400));
            return new EditEntityManger { editingVL = vl };
        }

        VectorLayer NewLayer(string name, ShapeType shape)
        {
            VectorLayer vl = new VectorLayer();
            // A ReadWrite shapefile with an empty extent and a single NAME text field of length
            // 20.
            vl.CreateFile(Path.Combine(root, name + ".shp"), shape, CoordFileType.ReadWrite, new EdgeBox(),
                new List<string> { "NAME" }, new List<FieldType> { FieldType.Text }, new List<int> { 20 });
            layers[name] = vl;
            return vl;
        }

        [Fact]
        public void VertexSnapsWithinTheSelectSenseAndTheEntityIsCapturedInside()
        {
            VectorLayer vl = NewLayer("snap", ShapeType.Polygon);
            vl.AddEntity(Square(0.52355, 2.04200, 0.00003), new List<XGPSInfo>(), null, 0, 0);
            CoordConvertParams view;
            EditEntityManger editor = Editor(vl, out view);
            // Selects with a point inside the square and a sense of 6 pixels.
            editor.SelectEditEntity(new XCoord(0.52356, 2.04201), view, 6, false);
            Assert.True(editor.bHaveEditEntity);

            // The map length of one pixel in X, used to place test points a given number of pixels
            // from the corner (0.52355, 2.04200).
            double pixel = VectorLayer.OnePixelDistance(view).X;
            // 5.9 pixels from the corner is inside the 6-pixel sense, so the vertex snaps.
            editor.SnapEditEntity(new XCoord(0.52355 + 5.9 * pixel, 2.04200));
            Assert.True(editor.bSnapVertex);
            // 6.1 pixels on each axis is outside the sense, but the point is still inside the
            // square, so the entity is captured instead.
            editor.SnapEditEntity(new XCoord(0.52355 + 6.1 * pixel, 2.04200 + 6.1 * pixel));
            Assert.False(editor.bSnapVertex);
            Assert.True(editor.editEntityCaptureInfo.bCaptureEditingEntity);
            // 7 pixels below and left of the corner is outside the square and beyond the sense, so
            // neither flag is set.
            editor.SnapEditEntity(new XCoord(0.52355 - 7 * pixel, 2.04200 - 7 * pixel));
            Assert.False(editor.bSnapVertex || editor.editEntityCaptureInfo.bCaptureEditingEntity);
        }

        [Fact]
        public void NewRingIsClosedAndLengthAndAreaAreInPlaneUnits()
        {
            // Datum and temporary parameters come from the same datum file the project uses.
            ProjectionForm projection = new ProjectionForm(Path.Combine(CoordLibTests.Dir, "Datum", "CGCS2000_117E.dam"));
            QUADATIADatumPar dp = projection.DatumPar;
            QUADATIATempPar tp = projection.TempPar;
            // 平面上 100 m × 200 m 的矩形与 300 m + 400 m 的折线，换成大地坐标后采集
            Func<double, double, XCoord> blh = (x, y) =>
            {
                double b = 0, l = 0, h = 0;
                Coord.xyhtoBLH(dp, tp, x, y, 0, ref b, ref l, ref h);
                return new XCoord(b, l);
            };
            foreach (var c in new[] { Tuple.Create("ring", ShapeType.Polygon, new[] { 0.0, 0, 100, 0, 100, 200, 0, 200 }, 600.0, 20000.0),
                Tuple.Create("line", ShapeType.PolyLine, new[] { 0.0, 0, 300, 0, 300, 400 }, 700.0, 0.0) })
            {
                VectorLayer vl = NewLayer(c.Item1, c.Item2);
                CoordConvertParams view;
                EditEntityManger editor = Editor(vl, out view);
                editor.bAddingCoord = true;
                using (Bitmap bmp = new Bitmap(500, 400))
                using (Graphics g = Graphics.FromImage(bmp))
                    for (int i = 0; i < c.Item3.Length; i += 2)
                    {
                        // Both shapes are shifted by the same base before conversion, so their
                        // plane sizes stay 100 m × 200 m and 300 m + 400 m.
                        XCoord p = blh(3320000 + c.Item3[i], 500000 + c.Item3[i + 1]);
                        // Each vertex is fed with its screen position and an off-screen Graphics,
                        // as a canvas click would supply.
                        editor.AddCoord(p, VectorLayer.ClientToScreen(view, p.X, p.Y), g);
                    }
                // Finishing with the datum parameters lets the length and area be computed in
                // plane units.
                editor.FinishedAddEntityCoord(dp, tp);
                vl.SaveBufferCoord();

                if (c.Item2 == ShapeType.Polygon)
                {
                    List<XCoord> ring = ((XArea)vl.GetCoord(0)).Islands[0].OutRing;
                    Assert.Equal(5, ring.Count);
                    Assert.Equal(ring[0].X, ring[4].X);
                    Assert.Equal(ring[0].Y, ring[4].Y);
                }
                vl.StartReadAPPointPropertiesWithSQL("select X, Y from QUADATIAProp", true);
                string[] lengthArea = vl.GetNextProperties(true);
                // Length is checked to one decimal place and area to whole units.
                Assert.Equal(c.Item4, double.Parse(lengthArea[0]), 1);
                Assert.Equal(c.Item5, double.Parse(lengthArea[1]), 0);
            }
            projection.Dispose();
        }

        [Fact]
        public void OutlineDrawnTwiceAtOneOffsetOnTheCanvasIsErased()
        {
            VectorLayer vl = NewLayer("xor", ShapeType.Polygon);
            vl.AddEntity(Square(0.52355, 2.04200, 0.00003), new List<XGPSInfo>(), null, 0, 0);
            CoordConvertParams view;
            EditEntityManger editor = Editor(vl, out view);
            editor.SelectEditEntity(new XCoord(0.52356, 2.04201), view, 6, false);
            // Vertex markers are drawn as well, so more than the outline is XOR-drawn.
            editor.bNeedShowEditVertex = true;

            // 画布：背景图为地图；“屏幕”为其副本，经画布登记的 Graphics 画上去
            using (MyPanel canvas = new MyPanel { Size = new Size(500, 400) })
            using (Bitmap map = new Bitmap(500, 400))
            using (Bitmap screen = new Bitmap(500, 400))
            {
                using (Graphics g = Graphics.FromImage(map))
                {
                    g.Clear(Color.White);
                    g.FillRectangle(Brushes.SteelBlue, 100, 100, 250, 150);
                }
                canvas.BackgroundImage = map;
                using (Graphics g = Graphics.FromImage(screen)) g.DrawImage(map, 0, 0);
                using (Graphics g = Graphics.FromImage(screen))
                {
                    GDI32.GDI32.BindGraphics(g, canvas);
                    editor.DrawXorEditEntity(g, 7, -3, true, Color.Green, 1, DashStyle.Solid);
                    g.Flush();
                    // The first XOR draw at offset (7, −3) changes more than 100 pixels of the
                    // copy.
                    Assert.True(Differs(map, screen) > 100);
                    editor.DrawXorEditEntity(g, 7, -3, true, Color.Green, 1, DashStyle.Solid);
                    g.Flush();
                    // Drawing again at the same offset restores every pixel to the map.
                    Assert.Equal(0, Differs(map, screen));
                }
            }
        }

        static int Differs(Bitmap a, Bitmap b)
        {
            // Counts pixels whose ARGB differs; both bitmaps are expected to have the same size,
            // since only a's dimensions are walked.
            int n = 0;
            for (int y = 0; y < a.Height; y++)
                for (int x = 0; x < a.Width; x++)
                    if (a.GetPixel(x, y).ToArgb() != b.GetPixel(x, y).ToArgb()) n++;
            return n;
        }
    }
}
