// Stands in for Grid++Report 6's report designer control (grdes6Lib, the COM interop of grdes6.dll),
// which no package registry serves. A plain stand-in: it holds the report being designed and keeps the
// settings it is given so that they read back. It draws no design surface, so no control is ever being
// inserted, nothing is selected and no designer action is enabled.
using System.Drawing;
using System.Windows.Forms;
using gregn6Lib;

namespace grdes6Lib
{
    /// <summary>Designer action codes (the designer's own numbers, 101 and up).</summary>
    public enum GRDesignerAction { }
    public enum GRDesignerOption { doToolbox = 1, doDelphiToolbox = 2 }
    public enum GRDesignerViewMode { vmNormal = 1, vmDetails = 2 }
    public enum GRDesignerViewStyle { vsEnglish = 1, vsChinese = 2 }
    public enum GRDesignerWindowLayout { wlOneWindow = 1, wlTwoWindow = 2 }

    public class GRDesigner : Control
    {
        public GridppReport Report { get; set; }
        /// <summary>True while the designer holds edits not yet posted into Report.</summary>
        public bool Dirty { get; set; }
        public bool IsInsertingControl { get { return false; } }
        public bool OnlyLayout { get; set; }
        public bool ShowExplorer { get; set; }
        public bool ShowInspector { get; set; }
        public bool ShowToolbar { get; set; }
        public bool EnableQuickEdit { get; set; }
        public double ZoomPercent { get; set; } = 100;
        public Color DesignEdgeColor { get; set; }
        public GRDesignerViewMode ViewMode { get; set; }
        public GRDesignerViewStyle ViewStyle { get; set; }
        public GRDesignerWindowLayout WindowLayout { get; set; }

        // No inspector or toolbox is drawn, so these choices have nothing to act on.
        public void ShowClassProperty(string className, bool show) { }
        public void ShowOneProperty(string className, string propertyName, bool show) { }
        public void SetOptionValue(GRDesignerOption option, bool value) { }

        /// <summary>Redraws from Report; edits not posted are dropped.</summary>
        public void Reload() { Dirty = false; }
        /// <summary>Writes pending edits into Report.</summary>
        public void Post() { Dirty = false; }

        public bool IsActionEnabled(GRDesignerAction action) { return false; }
        public void DoAction(GRDesignerAction action) { }

        /// <summary>Name of the index-th selected object; empty, as nothing is selected.</summary>
        public string GetObjectName(int index) { return ""; }
    }
}
