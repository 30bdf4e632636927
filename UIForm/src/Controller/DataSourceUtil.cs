/*
 * Supplies lookup tables for combo boxes and list controls by key. A key starting with "select"
 * runs as SQL on the local database. Any other key is looked up in dicts, each of whose entries
 * calls a logic object's Get and passes the result through LogicResult.Table. GetDataSourceHelper
 * caches each result per key in a static dictionary shared by every instance, and picks the value
 * and display columns. SetList, GetValue and ConvertCodeToName all read through this cache.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Database;
using LogicLayer;
using UIForm.对话框;

namespace UIForm.Controller
{
    /// <summary>
    /// 下拉选择表：按键名从业务层各字典取数（取过的留用，refresh 时重取）。
    /// 表的第一列为值，第二列为显示文字；以 select 开头的键本身就是查询语句。
    /// </summary>
    public class DataSourceUtil
    {
        /// <summary>
        /// 金价表的键名
        /// </summary>
        public static string GoldPrice = "goldprice";

        /// <summary>
        /// Keys are case-sensitive, so "COLOR" matches but "color" gives no table. Each lambda
        /// builds a fresh logic object on every load.
        /// </summary>
        private static readonly Dictionary<string, Func<DataTable>> dicts = new Dictionary<string, Func<DataTable>>
        {
            { "material", () => { WareGoldInfo bl = new WareGoldInfo(); return Rows(bl, bl.Get()); } },
            { "qita", () => { WareStoneInfo bl = new WareStoneInfo(); return Rows(bl, bl.Get()); } },
            { "yangshi", () => { WareStyleInfo bl = new WareStyleInfo(); return Rows(bl, bl.Get()); } },
            { "category", () => { WareClassInfo bl = new WareClassInfo(); return Rows(bl, bl.Get()); } },
            { "brand", () => { WareBrandInfo bl = new WareBrandInfo(); return Rows(bl, bl.Get()); } },
            { "shape", () => { WareShapeInfo bl = new WareShapeInfo(); return Rows(bl, bl.Get()); } },
            { "COLOR", () => { WareColorInfo bl = new WareColorInfo(); return Rows(bl, bl.Get()); } },
            { "QIEGONG", () => { WareqiegongInfo bl = new WareqiegongInfo(); return Rows(bl, bl.Get()); } },
            { "PURE", () => { WarePureInfo bl = new WarePureInfo(); return Rows(bl, bl.Get()); } },
            { "STYLETYPE", () => { WareStyleTypeInfo bl = new WareStyleTypeInfo(); return Rows(bl, bl.Get()); } },
            { "goldprice", () => { WareGoldPriceInfo bl = new WareGoldPriceInfo(); return Rows(bl, bl.Get()); } },
        };

        /// <summary>
        /// This cache is static. A failed load, with a null table, is cached as well and stays
        /// until a call with refresh set.
        /// </summary>
        private static readonly Dictionary<string, DataSourceHelper> cache = new Dictionary<string, DataSourceHelper>();

        /// <summary>
        /// 键名对应的选择表；键名不认识或取数失败时 SourceTable 为 null
        /// </summary>
        public DataSourceHelper GetDataSourceHelper(string key, bool refresh)
        {
            DataSourceHelper helper;
            // With refresh true, the cache is bypassed and the stored entry is overwritten.
            if (!refresh && cache.TryGetValue(key, out helper))
                return helper;
            helper = new DataSourceHelper { SourceTable = Load(key) };
            // A table with no columns is kept, but ValueMember and DisplayMember stay unset.
            if (helper.SourceTable != null && helper.SourceTable.Columns.Count > 0)
            {
                helper.ValueMember = helper.SourceTable.Columns[0].ColumnName;
                // Math.Min picks column 1 when there are two or more columns. A one-column table
                // uses column 0 for both value and display.
                helper.DisplayMember = helper.SourceTable.Columns[Math.Min(1, helper.SourceTable.Columns.Count - 1)].ColumnName;
            }
            cache[key] = helper;
            return helper;
        }

        private static DataTable Load(string key)
        {
            // TrimStart allows leading spaces, and the test ignores case, so " SELECT code, name
            // FROM t" also runs as a query. The error text is discarded.
            if (key.TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase))
            {
                string err = "";
                return new SqlDB().ExecQuerySqlLocal(key, null, ref err);
            }
            Func<DataTable> get;
            // An unknown key yields null.
            return dicts.TryGetValue(key, out get) ? get() : null;
        }

        private static DataTable Rows(BussLogicBase bl, bool ok)
        {
            string msg;
            // The message is dropped, and only the table is kept.
            return LogicResult.Table(bl, ok, out msg);
        }

        /// <summary>
        /// 下拉框绑定到键名对应的选择表，选中第 selectedIndex 项（-1 为不选）
        /// </summary>
        public void SetCmb(ComboBox cmb, string key, int selectedIndex, bool refresh, bool addBlank)
        {
            SetList(cmb, key, selectedIndex, refresh, addBlank);
        }

        /// <summary>
        /// 列表绑定到键名对应的选择表；addBlank 时表头加一空行
        /// </summary>
        public void SetList(ListControl list, string key, int selectedIndex, bool refresh, bool addBlank)
        {
            DataSourceHelper helper = GetDataSourceHelper(key, refresh);
            DataTable table = helper.SourceTable;
            if (table != null && addBlank)
            {
                // Working on a copy keeps the blank row out of the cached table, so later calls
                // without addBlank do not see it. The blank row shifts indices by one, and
                // selectedIndex 0 then selects the blank.
                table = table.Copy();
                table.Rows.InsertAt(table.NewRow(), 0);
            }
            // A null table still clears the control's binding, but the member names are set only
            // when a table exists.
            list.DataSource = table;
            if (table == null)
                return;
            list.DisplayMember = helper.DisplayMember;
            list.ValueMember = helper.ValueMember;
            // Must be -1 or a valid row index, or the setter throws.
            list.SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// 选择表中值为 code 的那一行的 column 列，没有时为空串
        /// </summary>
        public string GetValue(string key, string code, string column)
        {
            DataSourceHelper helper = GetDataSourceHelper(key, false);
            if (helper.SourceTable == null)
                return "";
            foreach (DataRow row in helper.SourceTable.Rows)
            {
                // Each row's value column is compared as an exact string, and the first matching
                // row wins. The column must exist, or row[column] throws.
                if (row[helper.ValueMember].ToString() == code)
                    return row[column].ToString();
            }
            return "";
        }

        /// <summary>
        /// 编码转为显示文字
        /// </summary>
        public string ConvertCodeToName(string key, string code)
        {
            DataSourceHelper helper = GetDataSourceHelper(key, false);
            // The cached table is read and never refreshed here.
            return helper.SourceTable == null ? "" : GetValue(key, code, helper.DisplayMember);
        }

        /// <summary>
        /// 操作员有权限的门店
        /// </summary>
        public DataTable GetShopByOpcodeSource(string opcode)
        {
            // Not cached; the data is fetched again on each call.
            ShopInfo bl = new ShopInfo();
            string msg;
            return LogicResult.Table(bl, bl.GetHavePower(opcode), out msg);
        }
    }
}
