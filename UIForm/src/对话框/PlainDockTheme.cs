/*
 * Supplies a docking theme for the WeifenLuo DockPanel. The constructor registers one Factory
 * instance in every factory slot of the extender, and the panel then calls that factory to build
 * its captions, tab strips, auto-hide strip, splitters, dock windows, drag outline and drag
 * indicators. Caption and Strip draw plain text in system colors. AutoHideStrip, Outline and
 * Indicator draw nothing and report empty or zero-size geometry, so auto-hidden tabs and drag
 * feedback never appear. The remaining pieces are the library's own base classes, constructed
 * directly.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace UIForm.对话框
{
    /// <summary>
    /// 停靠面板的主题。DockPanelSuite 3.1.1 自带的只是一个不许使用的默认主题，DockPanel.Theme 须在显示停靠窗体前设好，
    /// 这是最朴素的一个：文档区一排文字页签，工具窗口一条标题栏，其余部件用库本身的。
    /// </summary>
    public class PlainDockTheme : ThemeBase
    {
        /// <summary>
        /// Eleven extender slots all point to the same object; Factory has no fields, so one
        /// instance can serve every slot.
        /// </summary>
        public PlainDockTheme()
        {
            Factory f = new Factory();
            Extender.DockPaneCaptionFactory = f;
            Extender.DockPaneStripFactory = f;
            Extender.AutoHideStripFactory = f;
            Extender.AutoHideWindowFactory = f;
            Extender.WindowSplitterControlFactory = f;
            Extender.DockPaneSplitterControlFactory = f;
            Extender.DockWindowFactory = f;
            Extender.DockIndicatorFactory = f;
            Extender.DockOutlineFactory = f;
            Extender.PaneIndicatorFactory = f;
            Extender.PanelIndicatorFactory = f;
        }

        /// <summary>
        /// Implements all eleven factory interfaces. Each method only constructs and returns a new
        /// object and keeps no reference to it.
        /// </summary>
        private class Factory : DockPanelExtender.IDockPaneCaptionFactory, DockPanelExtender.IDockPaneStripFactory,
            DockPanelExtender.IAutoHideStripFactory, DockPanelExtender.IAutoHideWindowFactory,
            DockPanelExtender.IWindowSplitterControlFactory, DockPanelExtender.IDockPaneSplitterControlFactory,
            DockPanelExtender.IDockWindowFactory, DockPanelExtender.IDockIndicatorFactory,
            DockPanelExtender.IDockOutlineFactory, DockPanelExtender.IPaneIndicatorFactory, DockPanelExtender.IPanelIndicatorFactory
        {
            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane) { return new Caption(pane); }
            public DockPaneStripBase CreateDockPaneStrip(DockPane pane) { return new Strip(pane); }
            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel) { return new AutoHideStrip(panel); }
            public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel panel) { return new DockPanel.AutoHideWindowControl(panel); }
            /// <summary>
            /// The two CreateSplitterControl overloads differ only by parameter type: an
            /// ISplitterHost gets a window splitter, a DockPane gets a pane splitter.
            /// </summary>
            public SplitterBase CreateSplitterControl(ISplitterHost host) { return new SplitterBase(); }
            public DockPane.SplitterControlBase CreateSplitterControl(DockPane pane) { return new DockPane.SplitterControlBase(pane); }
            public DockWindow CreateDockWindow(DockPanel dockPanel, DockState dockState) { return new Window(dockPanel, dockState); }
            public DockPanel.DockDragHandler.DockIndicator CreateDockIndicator(DockPanel.DockDragHandler handler) { return new DockPanel.DockDragHandler.DockIndicator(handler); }
            public DockOutlineBase CreateDockOutline() { return new Outline(); }
            /// <summary>
            /// Both indicator methods ignore their theme and style arguments and return a fresh,
            /// non-drawing Indicator.
            /// </summary>
            public DockPanel.IPaneIndicator CreatePaneIndicator(ThemeBase theme) { return new Indicator(); }
            public DockPanel.IPanelIndicator CreatePanelIndicator(DockStyle style, ThemeBase theme) { return new Indicator(); }
        }

        /// <summary>
        /// Forwards straight to DockWindow; the factory builds one for each dock state the panel
        /// asks for.
        /// </summary>
        private class Window : DockWindow
        {
            public Window(DockPanel dockPanel, DockState dockState) : base(dockPanel, dockState) { }
        }

        /// <summary>工具窗口标题栏：显示标题文字</summary>
        private class Caption : DockPaneCaptionBase
        {
            public Caption(DockPane pane) : base(pane) { }

            /// <summary>
            /// The bar is the font height plus 6 pixels of padding, so a 12-pixel font gives an
            /// 18-pixel caption.
            /// </summary>
            protected override int MeasureHeight() { return Font.Height + 6; }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                // The colors follow IsActivated, so the focused pane's bar uses the system
                // active-caption pair and every other pane uses the inactive pair.
                Color back = DockPane.IsActivated ? SystemColors.ActiveCaption : SystemColors.InactiveCaption;
                Color fore = DockPane.IsActivated ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText;
                using (SolidBrush b = new SolidBrush(back))
                    e.Graphics.FillRectangle(b, ClientRectangle);
                // The title is left-aligned, vertically centred, and cut with an ellipsis when it
                // is wider than the bar.
                TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, ClientRectangle, fore,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }

            /// <summary>
            /// Every value is read at paint time, so a refresh request only needs a repaint.
            /// </summary>
            protected override void OnRefreshChanges() { Invalidate(); }
        }

        /// <summary>页签条：每个窗体一个文字页签，从左往右排，点击页签切换</summary>
        private class Strip : DockPaneStripBase
        {
            public Strip(DockPane pane) : base(pane) { }

            /// <summary>
            /// The strip is the font height plus 8 pixels, so a 12-pixel font gives a 20-pixel
            /// strip.
            /// </summary>
            protected override int MeasureHeight() { return Font.Height + 8; }

            /// <summary>
            /// Rebuilds the layout from scratch on each call. Tabs sit left to right with no gap,
            /// and each is as wide as its measured text plus 12 pixels. For example, texts
            /// measuring 40 and 60 pixels put the second tab at X 52 with width 72. A tab that is
            /// not in Tabs gets Rectangle.Empty. Because HitTest and OnPaint call this once per
            /// tab, their cost grows with the square of the tab count.
            /// </summary>
            protected override Rectangle GetTabBounds(Tab tab)
            {
                int x = 0;
                for (int i = 0; i < Tabs.Count; i++)
                {
                    // A null TabText is measured as an empty string, so such a tab is just the
                    // 12-pixel padding wide.
                    int w = TextRenderer.MeasureText(Tabs[i].Content.DockHandler.TabText ?? "", Font).Width + 12;
                    if (Tabs[i] == tab)
                        return new Rectangle(x, 0, w, Height);
                    x += w;
                }
                return Rectangle.Empty;
            }

            /// <summary>
            /// Returns the index of the first tab whose bounds contain the point, or -1 for a point
            /// to the right of the last tab. Tabs never overlap, so at most one can match.
            /// </summary>
            protected override int HitTest(Point point)
            {
                for (int i = 0; i < Tabs.Count; i++)
                {
                    if (GetTabBounds(Tabs[i]).Contains(point))
                        return i;
                }
                return -1;
            }

            /// <summary>
            /// Builds a new path on every call, in screen coordinates. The index must lie within
            /// Tabs, or the indexer throws.
            /// </summary>
            public override GraphicsPath GetOutline(int index)
            {
                GraphicsPath path = new GraphicsPath();
                path.AddRectangle(RectangleToScreen(GetTabBounds(Tabs[index])));
                return path;
            }

            /// <summary>
            /// Does nothing, so tabs are never scrolled and any tab past the right edge stays out
            /// of view.
            /// </summary>
            protected override void EnsureTabVisible(IDockContent content) { }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                // Clears the whole strip first, so the area to the right of the last tab is left
                // blank in the control color.
                e.Graphics.Clear(SystemColors.Control);
                for (int i = 0; i < Tabs.Count; i++)
                {
                    Rectangle r = GetTabBounds(Tabs[i]);
                    // Only the pane's active content gets the window-colored fill; the other tabs
                    // keep the control background.
                    if (Tabs[i].Content == DockPane.ActiveContent)
                        e.Graphics.FillRectangle(SystemBrushes.Window, r);
                    // Width and height minus 1 keep the right and bottom border lines inside the
                    // tab's own rectangle.
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                    TextRenderer.DrawText(e.Graphics, Tabs[i].Content.DockHandler.TabText, Font, r, SystemColors.ControlText,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
            }

            protected override void OnRefreshChanges() { Invalidate(); }
        }

        /// <summary>自动隐藏条：不显示页签</summary>
        private class AutoHideStrip : AutoHideStripBase
        {
            public AutoHideStrip(DockPanel panel) : base(panel) { }
            /// <summary>
            /// A zero height, a null hit test and empty tab bounds together mean auto-hidden
            /// content has no visible tab and clicks on the strip find nothing.
            /// </summary>
            protected override int MeasureHeight() { return 0; }
            protected override IDockContent HitTest(Point point) { return null; }
            protected override Rectangle GetTabBounds(Tab tab) { return Rectangle.Empty; }
        }

        /// <summary>拖动停靠时的轮廓：不画</summary>
        private class Outline : DockOutlineBase
        {
            /// <summary>
            /// Both hooks are empty, so no outline is drawn while a window is dragged.
            /// </summary>
            protected override void OnShow() { }
            protected override void OnClose() { }
        }

        /// <summary>拖动停靠时的指示器：不画，只记位置</summary>
        private class Indicator : DockPanel.IPaneIndicator, DockPanel.IPanelIndicator
        {
            public Point Location { get; set; }
            public bool Visible { get; set; }
            public int Left { get { return Location.X; } }
            public int Top { get { return Location.Y; } }
            public int Right { get { return Location.X; } }
            public int Bottom { get { return Location.Y; } }
            public Rectangle ClientRectangle { get { return Rectangle.Empty; } }
            public Rectangle Bounds { get { return new Rectangle(Location, Size.Empty); } }
            public int Width { get { return 0; } }
            public int Height { get { return 0; } }
            /// <summary>
            /// Each read returns a new, empty path.
            /// </summary>
            public GraphicsPath DisplayingGraphicsPath { get { return new GraphicsPath(); } }
            public DockStyle HitTest(Point pt) { return DockStyle.None; }
            public DockStyle Status { get; set; }
        }
    }
}
