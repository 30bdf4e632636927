// Stands in for Grid++Report 6's report engine (the gregn6Lib COM interop of gregn6.dll), which no
// package registry serves. A plain stand-in: it keeps a report's objects (detail grid, columns, content
// cells, controls, fields, records, margins and paper) so that what is set reads back, and a template
// saves to text and loads again. It draws, previews and prints nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace gregn6Lib
{
    public enum GRStorageFormat { gsInternal = 1, gsText = 2 }
    public enum GRUnit { grCm = 1, grInch = 2 }
    public enum GRShiftMode { gsmNone = 0, gsmAuto = 1, gsmAlways = 2 }
    public enum GRPenStyle { gpsSolid = 0, gpsDash = 1, gpsDot = 2, gpsDashDot = 3, gpsDashDotDot = 4 }
    public enum GRFieldType { grftString = 1, grftInteger = 2, grftFloat = 3, grftCurrency = 4, grftBoolean = 5, grftDateTime = 6, grftBinary = 7 }
    public enum GRControlType
    {
        grctStaticBox = 1, grctShapeBox = 2, grctSystemVarBox = 3, grctFieldBox = 4, grctSummaryBox = 5,
        grctRichTextBox = 6, grctPictureBox = 7, grctMemoBox = 8, grctSubReport = 9, grctLine = 10,
        grctCheckBox = 11, grctBarcode = 12
    }
    public enum GRBarcodeType { gbtCode25Intlv = 1, gbtCode39 = 2, gbtCode128 = 3, gbtEAN13 = 4, gbtEAN8 = 5, gbtUPCA = 6, gbtUPCE = 7 }
    public enum GRBarcodeDirection { gdBarLeftToRight = 1, gdBarRightToLeft = 2, gdBarTopToBottom = 3, gdBarBottomToTop = 4 }
    public enum GRBarcodeCaptionPosition { gdcpNone = 0, gdcpAbove = 1, gdcpBelow = 2 }

    public interface IGRFont
    {
        string Name { get; set; }
        double Point { get; set; }
        int Charset { get; set; }
        bool Bold { get; set; }
        bool Italic { get; set; }
        bool Underline { get; set; }
        bool Strikethrough { get; set; }
    }

    public interface IGRPen
    {
        GRPenStyle Style { get; set; }
        double Width { get; set; }
    }

    public interface IGRControl
    {
        string Name { get; set; }
        GRControlType ControlType { get; }
        string Tag { get; set; }
        double Left { get; set; }
        double Top { get; set; }
        double Width { get; set; }
        double Height { get; set; }
        GRShiftMode ShiftMode { get; set; }
        IGRBarcode AsBarcode { get; }
        IGRLine AsLine { get; }
        IGRPictureBox AsPictureBox { get; }
        IGRMemoBox AsMemoBox { get; }
    }

    public interface IGRBarcode : IGRControl
    {
        string Text { get; set; }
        string DataField { get; set; }
        GRBarcodeType BarcodeType { get; set; }
        GRBarcodeDirection Direction { get; set; }
        GRBarcodeCaptionPosition CaptionPosition { get; set; }
        double BarRatio { get; set; }
        double BarWidth { get; set; }
    }

    public interface IGRLine : IGRControl
    {
        IGRPen LinePen { get; }
        double X1 { get; set; }
        double Y1 { get; set; }
        double X2 { get; set; }
        double Y2 { get; set; }
    }

    public interface IGRPictureBox : IGRControl
    {
        string ImageFile { get; set; }
    }

    public interface IGRMemoBox : IGRControl
    {
        string Text { get; set; }
        IGRFont Font { get; }
        bool CanGrow { get; set; }
        bool WordWrap { get; set; }
    }

    public interface IGRControls
    {
        int Count { get; }
        IGRControl this[int index] { get; }
        IGRControl Add(GRControlType type);
        void Remove(int index);
        void RemoveAll();
    }

    public interface IGRColumnContentCell
    {
        IGRControls Controls { get; }
    }

    public interface IGRColumnContentCells
    {
        int Count { get; }
        IGRColumnContentCell this[int index] { get; }
    }

    public interface IGRColumnContent
    {
        double Height { get; set; }
        IGRColumnContentCells ContentCells { get; }
    }

    public interface IGRColumn
    {
        string Name { get; set; }
        double Width { get; set; }
    }

    public interface IGRColumns
    {
        int Count { get; }
        IGRColumn this[int index] { get; }
    }

    public interface IGRField
    {
        string Name { get; }
        GRFieldType FieldType { get; }
        string AsString { get; set; }
    }

    public interface IGRRecordset
    {
        int RecordCount { get; }
        IGRField AddField(string name, GRFieldType type);
        void Append();
        void Post();
    }

    public interface IGRDetailGrid
    {
        IGRColumns Columns { get; }
        IGRColumnContent ColumnContent { get; }
        int PageColumnCount { get; set; }
        double PageColumnSpacing { get; set; }
        IGRRecordset Recordset { get; }
    }

    /// <summary>The report object. Its template is kept as a tree of elements, each with named properties.</summary>
    public class GridppReport
    {
        internal XElement root = NewRoot();
        // Posted records, and the record being filled between Append and Post.
        internal readonly List<Dictionary<string, string>> records = new List<Dictionary<string, string>>();
        internal Dictionary<string, string> editing;

        static XElement NewRoot() { return new XElement("Report", new XAttribute("Version", "6")); }

        public double DesignLeftMargin { get { return Obj.D(root, "DesignLeftMargin"); } set { Obj.Set(root, "DesignLeftMargin", value); } }
        public double DesignTopMargin { get { return Obj.D(root, "DesignTopMargin"); } set { Obj.Set(root, "DesignTopMargin", value); } }
        public double DesignRightMargin { get { return Obj.D(root, "DesignRightMargin"); } set { Obj.Set(root, "DesignRightMargin", value); } }
        public double DesignBottomMargin { get { return Obj.D(root, "DesignBottomMargin"); } set { Obj.Set(root, "DesignBottomMargin", value); } }
        public string DesignPaperName { get { return Obj.S(root, "DesignPaperName"); } set { Obj.Set(root, "DesignPaperName", value); } }
        public int DesignPaperSize { get { return (int)Obj.D(root, "DesignPaperSize"); } set { Obj.Set(root, "DesignPaperSize", value); } }
        public double DesignPaperWidth { get { return Obj.D(root, "DesignPaperWidth"); } set { Obj.Set(root, "DesignPaperWidth", value); } }
        public double DesignPaperLength { get { return Obj.D(root, "DesignPaperLength"); } set { Obj.Set(root, "DesignPaperLength", value); } }
        public string InitializeScript { get { return Obj.S(root, "InitializeScript"); } set { Obj.Set(root, "InitializeScript", value); } }
        public bool ShowGrid { get { return Obj.B(root, "ShowGrid"); } set { Obj.Set(root, "ShowGrid", value); } }
        public GRStorageFormat StorageFormat { get { return (GRStorageFormat)Obj.E(root, "StorageFormat", (int)GRStorageFormat.gsInternal); } set { Obj.Set(root, "StorageFormat", (int)value); } }
        public GRUnit Unit { get { return (GRUnit)Obj.E(root, "Unit", (int)GRUnit.grCm); } set { Obj.Set(root, "Unit", (int)value); } }

        /// <summary>The detail grid, or null when the template has none.</summary>
        public IGRDetailGrid DetailGrid
        {
            get
            {
                XElement e = root.Element("DetailGrid");
                return e == null ? null : new DetailGridObj(this, e);
            }
        }

        /// <summary>Empties the report: no detail grid, no fields, no records.</summary>
        public void Clear()
        {
            root = NewRoot();
            PrepareRecordset();
        }

        /// <summary>Drops every record, ready for new ones to be appended.</summary>
        public void PrepareRecordset()
        {
            records.Clear();
            editing = null;
        }

        /// <summary>The detail recordset's field of that name (case-insensitive), or null.</summary>
        public IGRField FieldByName(string name)
        {
            XElement rs = root.Element("DetailGrid")?.Element("Recordset");
            if (rs == null) return null;
            XElement f = rs.Elements("Field").FirstOrDefault(x => string.Equals(Obj.S(x, "Name"), name, StringComparison.OrdinalIgnoreCase));
            return f == null ? null : new FieldObj(this, f);
        }

        public string SaveToStr()
        {
            return root.ToString(SaveOptions.DisableFormatting);
        }

        public bool SaveToFile(string pathFile)
        {
            File.WriteAllText(pathFile, SaveToStr(), new UTF8Encoding(false));
            return true;
        }

        /// <summary>Loads a template saved by SaveToStr; on text that is no template, the report stays as it was.</summary>
        public bool LoadFromStr(string text)
        {
            XElement e;
            try
            {
                e = XElement.Parse(text ?? "");
            }
            catch (System.Xml.XmlException)
            {
                return false;
            }
            if (e.Name != "Report") return false;
            root = e;
            PrepareRecordset();
            return true;
        }

        public bool LoadFromFile(string pathFile)
        {
            if (!File.Exists(pathFile)) return false;
            return LoadFromStr(File.ReadAllText(pathFile, Encoding.UTF8));
        }

        /// <summary>Loads a template held in a byte array (UTF-8 text) or a string.</summary>
        public bool LoadFromVariant(object data)
        {
            byte[] bytes = data as byte[];
            if (bytes != null) return LoadFromStr(Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'));
            string text = data as string;
            return text != null && LoadFromStr(text);
        }
    }

    /// <summary>Typed reading and writing of an element's properties, kept as invariant text attributes.</summary>
    internal static class Obj
    {
        public static string S(XElement e, string n) { return (string)e.Attribute(n); }
        public static double D(XElement e, string n)
        {
            string s = S(e, n);
            return string.IsNullOrEmpty(s) ? 0 : double.Parse(s, CultureInfo.InvariantCulture);
        }
        public static bool B(XElement e, string n) { return S(e, n) == "True"; }
        public static int E(XElement e, string n, int dflt)
        {
            string s = S(e, n);
            return string.IsNullOrEmpty(s) ? dflt : int.Parse(s, CultureInfo.InvariantCulture);
        }
        public static void Set(XElement e, string n, object v)
        {
            e.SetAttributeValue(n, v == null ? null : Convert.ToString(v, CultureInfo.InvariantCulture));
        }
        public static XElement Child(XElement e, string name)
        {
            XElement c = e.Element(name);
            if (c == null)
            {
                c = new XElement(name);
                e.Add(c);
            }
            return c;
        }
    }

    internal class DetailGridObj : IGRDetailGrid
    {
        readonly GridppReport report;
        readonly XElement e;
        public DetailGridObj(GridppReport report, XElement e) { this.report = report; this.e = e; }
        public IGRColumns Columns { get { return new ColumnsObj(Obj.Child(e, "Columns")); } }
        public IGRColumnContent ColumnContent { get { return new ColumnContentObj(Obj.Child(e, "ColumnContent")); } }
        public int PageColumnCount { get { return Obj.E(e, "PageColumnCount", 1); } set { Obj.Set(e, "PageColumnCount", value); } }
        public double PageColumnSpacing { get { return Obj.D(e, "PageColumnSpacing"); } set { Obj.Set(e, "PageColumnSpacing", value); } }
        public IGRRecordset Recordset { get { return new RecordsetObj(report, Obj.Child(e, "Recordset")); } }
    }

    internal class ColumnsObj : IGRColumns
    {
        readonly XElement e;
        public ColumnsObj(XElement e) { this.e = e; }
        public int Count { get { return e.Elements("Column").Count(); } }
        public IGRColumn this[int index] { get { return new ColumnObj(e.Elements("Column").ElementAt(index - 1)); } }
    }

    internal class ColumnObj : IGRColumn
    {
        readonly XElement e;
        public ColumnObj(XElement e) { this.e = e; }
        public string Name { get { return Obj.S(e, "Name"); } set { Obj.Set(e, "Name", value); } }
        public double Width { get { return Obj.D(e, "Width"); } set { Obj.Set(e, "Width", value); } }
    }

    internal class ColumnContentObj : IGRColumnContent, IGRColumnContentCells
    {
        readonly XElement e;
        public ColumnContentObj(XElement e) { this.e = e; }
        public double Height { get { return Obj.D(e, "Height"); } set { Obj.Set(e, "Height", value); } }
        public IGRColumnContentCells ContentCells { get { return this; } }
        public int Count { get { return e.Elements("ContentCell").Count(); } }
        public IGRColumnContentCell this[int index] { get { return new ContentCellObj(e.Elements("ContentCell").ElementAt(index - 1)); } }
    }

    internal class ContentCellObj : IGRColumnContentCell, IGRControls
    {
        readonly XElement e;
        public ContentCellObj(XElement e) { this.e = e; }
        public IGRControls Controls { get { return this; } }
        public int Count { get { return e.Elements("Control").Count(); } }
        public IGRControl this[int index] { get { return ControlObj.Wrap(e.Elements("Control").ElementAt(index - 1)); } }

        public IGRControl Add(GRControlType type)
        {
            XElement c = new XElement("Control");
            Obj.Set(c, "ControlType", (int)type);
            Obj.Set(c, "Name", type.ToString().Substring(4) + (Count + 1));
            e.Add(c);
            return ControlObj.Wrap(c);
        }

        public void Remove(int index) { e.Elements("Control").ElementAt(index - 1).Remove(); }
        public void RemoveAll() { e.Elements("Control").Remove(); }
    }

    internal class ControlObj : IGRControl
    {
        protected readonly XElement e;
        protected ControlObj(XElement e) { this.e = e; }

        public static IGRControl Wrap(XElement e)
        {
            switch ((GRControlType)Obj.E(e, "ControlType", 0))
            {
                case GRControlType.grctBarcode: return new BarcodeObj(e);
                case GRControlType.grctLine: return new LineObj(e);
                case GRControlType.grctPictureBox: return new PictureBoxObj(e);
                case GRControlType.grctMemoBox: return new MemoBoxObj(e);
                default: return new ControlObj(e);
            }
        }

        public string Name { get { return Obj.S(e, "Name"); } set { Obj.Set(e, "Name", value); } }
        public GRControlType ControlType { get { return (GRControlType)Obj.E(e, "ControlType", 0); } }
        public string Tag { get { return Obj.S(e, "Tag"); } set { Obj.Set(e, "Tag", value); } }
        public double Left { get { return Obj.D(e, "Left"); } set { Obj.Set(e, "Left", value); } }
        public double Top { get { return Obj.D(e, "Top"); } set { Obj.Set(e, "Top", value); } }
        public double Width { get { return Obj.D(e, "Width"); } set { Obj.Set(e, "Width", value); } }
        public double Height { get { return Obj.D(e, "Height"); } set { Obj.Set(e, "Height", value); } }
        public GRShiftMode ShiftMode { get { return (GRShiftMode)Obj.E(e, "ShiftMode", 0); } set { Obj.Set(e, "ShiftMode", (int)value); } }
        public IGRBarcode AsBarcode { get { return this as IGRBarcode; } }
        public IGRLine AsLine { get { return this as IGRLine; } }
        public IGRPictureBox AsPictureBox { get { return this as IGRPictureBox; } }
        public IGRMemoBox AsMemoBox { get { return this as IGRMemoBox; } }
    }

    internal class BarcodeObj : ControlObj, IGRBarcode
    {
        public BarcodeObj(XElement e) : base(e) { }
        public string Text { get { return Obj.S(e, "Text"); } set { Obj.Set(e, "Text", value); } }
        public string DataField { get { return Obj.S(e, "DataField"); } set { Obj.Set(e, "DataField", value); } }
        public GRBarcodeType BarcodeType { get { return (GRBarcodeType)Obj.E(e, "BarcodeType", (int)GRBarcodeType.gbtCode128); } set { Obj.Set(e, "BarcodeType", (int)value); } }
        public GRBarcodeDirection Direction { get { return (GRBarcodeDirection)Obj.E(e, "Direction", (int)GRBarcodeDirection.gdBarLeftToRight); } set { Obj.Set(e, "Direction", (int)value); } }
        public GRBarcodeCaptionPosition CaptionPosition { get { return (GRBarcodeCaptionPosition)Obj.E(e, "CaptionPosition", (int)GRBarcodeCaptionPosition.gdcpBelow); } set { Obj.Set(e, "CaptionPosition", (int)value); } }
        public double BarRatio { get { return Obj.D(e, "BarRatio"); } set { Obj.Set(e, "BarRatio", value); } }
        public double BarWidth { get { return Obj.D(e, "BarWidth"); } set { Obj.Set(e, "BarWidth", value); } }
    }

    internal class LineObj : ControlObj, IGRLine, IGRPen
    {
        public LineObj(XElement e) : base(e) { }
        public IGRPen LinePen { get { return this; } }
        GRPenStyle IGRPen.Style { get { return (GRPenStyle)Obj.E(e, "LinePen.Style", 0); } set { Obj.Set(e, "LinePen.Style", (int)value); } }
        double IGRPen.Width { get { return Obj.D(e, "LinePen.Width"); } set { Obj.Set(e, "LinePen.Width", value); } }
        public double X1 { get { return Obj.D(e, "X1"); } set { Obj.Set(e, "X1", value); } }
        public double Y1 { get { return Obj.D(e, "Y1"); } set { Obj.Set(e, "Y1", value); } }
        public double X2 { get { return Obj.D(e, "X2"); } set { Obj.Set(e, "X2", value); } }
        public double Y2 { get { return Obj.D(e, "Y2"); } set { Obj.Set(e, "Y2", value); } }
    }

    internal class PictureBoxObj : ControlObj, IGRPictureBox
    {
        public PictureBoxObj(XElement e) : base(e) { }
        public string ImageFile { get { return Obj.S(e, "ImageFile"); } set { Obj.Set(e, "ImageFile", value); } }
    }

    internal class MemoBoxObj : ControlObj, IGRMemoBox, IGRFont
    {
        public MemoBoxObj(XElement e) : base(e) { }
        public string Text { get { return Obj.S(e, "Text"); } set { Obj.Set(e, "Text", value); } }
        public bool CanGrow { get { return Obj.B(e, "CanGrow"); } set { Obj.Set(e, "CanGrow", value); } }
        public bool WordWrap { get { return Obj.B(e, "WordWrap"); } set { Obj.Set(e, "WordWrap", value); } }
        public IGRFont Font { get { return this; } }
        string IGRFont.Name { get { return Obj.S(e, "Font.Name"); } set { Obj.Set(e, "Font.Name", value); } }
        double IGRFont.Point { get { return Obj.D(e, "Font.Point"); } set { Obj.Set(e, "Font.Point", value); } }
        int IGRFont.Charset { get { return Obj.E(e, "Font.Charset", 0); } set { Obj.Set(e, "Font.Charset", value); } }
        bool IGRFont.Bold { get { return Obj.B(e, "Font.Bold"); } set { Obj.Set(e, "Font.Bold", value); } }
        bool IGRFont.Italic { get { return Obj.B(e, "Font.Italic"); } set { Obj.Set(e, "Font.Italic", value); } }
        bool IGRFont.Underline { get { return Obj.B(e, "Font.Underline"); } set { Obj.Set(e, "Font.Underline", value); } }
        bool IGRFont.Strikethrough { get { return Obj.B(e, "Font.Strikethrough"); } set { Obj.Set(e, "Font.Strikethrough", value); } }
    }

    internal class RecordsetObj : IGRRecordset
    {
        readonly GridppReport report;
        readonly XElement e;
        public RecordsetObj(GridppReport report, XElement e) { this.report = report; this.e = e; }
        public int RecordCount { get { return report.records.Count; } }

        public IGRField AddField(string name, GRFieldType type)
        {
            XElement f = new XElement("Field");
            Obj.Set(f, "Name", name);
            Obj.Set(f, "FieldType", (int)type);
            e.Add(f);
            return new FieldObj(report, f);
        }

        /// <summary>Starts a new record; field values set from now on go into it until Post.</summary>
        public void Append() { report.editing = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase); }

        public void Post()
        {
            if (report.editing == null) return;
            report.records.Add(report.editing);
            report.editing = null;
        }
    }

    internal class FieldObj : IGRField
    {
        readonly GridppReport report;
        readonly XElement e;
        public FieldObj(GridppReport report, XElement e) { this.report = report; this.e = e; }
        public string Name { get { return Obj.S(e, "Name"); } }
        public GRFieldType FieldType { get { return (GRFieldType)Obj.E(e, "FieldType", (int)GRFieldType.grftString); } }

        /// <summary>The value in the record being filled, else in the last posted record.</summary>
        public string AsString
        {
            get
            {
                Dictionary<string, string> rec = report.editing ?? report.records.LastOrDefault();
                string v;
                return rec != null && rec.TryGetValue(Name, out v) ? v : "";
            }
            set
            {
                if (report.editing == null) throw new InvalidOperationException("No record is being edited: call Append first.");
                report.editing[Name] = value;
            }
        }
    }
}
