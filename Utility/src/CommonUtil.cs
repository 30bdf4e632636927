/*
 * Reflection and DataTable helpers, plus a directory delete and two small calculations. GetParams,
 * CreateTable and ConvertListToDataTable read a type's public, readable, non-indexed instance
 * properties. CreateTable and ConvertListToDataTable share Members and MemberType, which fall back
 * to public fields when there are no such properties, so the table columns and row values line up
 * by name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;

namespace Utility
{
    public static class CommonUtil
    {
        /// <summary>
        /// 删除目录及其中所有文件，目录不存在时不做任何事
        /// </summary>
        public static void DelectDir(string path)
        {
            // The delete includes all subdirectories. An exception from Directory.Delete, for
            // example for a file in use, is not caught here.
            if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
                Directory.Delete(path, true);
        }

        /// <summary>
        /// 对象的公共属性按声明顺序以竖线连成参数串（StringDealer.ParseStringParam_sx 可拆回）
        /// </summary>
        public static string GetParams(object obj)
        {
            List<string> values = new List<string>();
            foreach (PropertyInfo p in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.CanRead && p.GetIndexParameters().Length == 0)
                    values.Add(Convert.ToString(p.GetValue(obj, null)));
            }
            // Values must not contain the StringDealer.SX character themselves, or splitting the
            // string back gives extra fields.
            return string.Join(StringDealer.SX.ToString(), values.ToArray());
        }

        /// <summary>
        /// 短信条数：70 字以内一条，超过按每条 67 字计
        /// </summary>
        public static int CalSmsNum(int len)
        {
            if (len <= 0)
                return 0;
            if (len <= 70)
                return 1;
            // This is ceiling division by 67. 71 characters give (71+66)/67 = 2, 134 also give 2,
            // and 135 give 3.
            return (len + 66) / 67;
        }

        /// <summary>
        /// 把选出的行复制到一张同结构的新表；没有行时返回空表
        /// </summary>
        public static DataTable CopyRowsToTable(DataRow[] rows)
        {
            if (rows == null || rows.Length == 0)
                return new DataTable();
            // Clone copies the columns and constraints but no rows, and ImportRow keeps each row's
            // values and row state. The schema is taken from the first row's table.
            DataTable dt = rows[0].Table.Clone();
            foreach (DataRow row in rows)
                dt.ImportRow(row);
            return dt;
        }

        /// <summary>
        /// 按类型的公共属性（没有属性时用公共字段）建立空表
        /// </summary>
        public static DataTable CreateTable<T>()
        {
            DataTable dt = new DataTable(typeof(T).Name);
            foreach (MemberInfo m in Members(typeof(T)))
            {
                Type t = MemberType(m);
                // DataTable columns cannot be typed as Nullable<T>, so an int? member becomes an
                // int column, and missing values are stored as DBNull.
                t = Nullable.GetUnderlyingType(t) ?? t;
                dt.Columns.Add(m.Name, t);
            }
            return dt;
        }

        public static DataTable ConvertListToDataTable<T>(List<T> list)
        {
            DataTable dt = CreateTable<T>();
            MemberInfo[] members = Members(typeof(T));
            foreach (T item in list)
            {
                DataRow row = dt.NewRow();
                foreach (MemberInfo m in members)
                {
                    object v = m is PropertyInfo ? ((PropertyInfo)m).GetValue(item, null) : ((FieldInfo)m).GetValue(item);
                    row[m.Name] = v ?? DBNull.Value;
                }
                dt.Rows.Add(row);
            }
            return dt;
        }

        /// <summary>
        /// 两个日期相差的天数（只比较日期部分），d1 晚于 d2 时为正
        /// </summary>
        public static int DateDiff(DateTime d1, DateTime d2)
        {
            // Times are dropped before subtracting, so 23:59 on one day and 00:01 on the next are
            // one day apart.
            return (d1.Date - d2.Date).Days;
        }

        private static MemberInfo[] Members(Type type)
        {
            List<MemberInfo> list = new List<MemberInfo>();
            foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.CanRead && p.GetIndexParameters().Length == 0)
                    list.Add(p);
            }
            // Fields are used only when the type has no qualifying property at all; a type with
            // both yields its properties only.
            if (list.Count == 0)
                list.AddRange(type.GetFields(BindingFlags.Public | BindingFlags.Instance));
            return list.ToArray();
        }

        private static Type MemberType(MemberInfo m)
        {
            return m is PropertyInfo ? ((PropertyInfo)m).PropertyType : ((FieldInfo)m).FieldType;
        }
    }
}
