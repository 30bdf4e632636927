/*
 * Turns a semicolon-separated condition string of "column#operator#value[#type]" parts into a SQL
 * Server Compact WHERE clause and matching parameters. GetParameters first counts how many
 * parameters are needed, then fills the array while appending each clause. A later AdditionSql
 * call can append one more raw condition to a statement together with that WHERE text.
 */
using System;
using System.Linq;
using System.Data.SqlServerCe;

namespace LogicLayer
{
    public partial class ConditionHelper
    {
        public static SqlCeParameter[] GetParameters(string condition, out string where)
        {
            where = "";

            if (string.IsNullOrEmpty(condition))
                return null;
            // Escaped quotes (\') are turned back into plain quotes before splitting.
            condition = condition.Replace("\\'", "'");
            string[] arr = condition.Split(new char[] { ';' });
            //创建状态查询参数
            int length = 0;
            // First pass sizes the array. Each "in" part adds one slot per comma-separated value,
            // any other part adds one, and parts with fewer than three fields add none.
            foreach (string value in arr)
            {
                string[] cond = value.Split('#');
                if (cond.Length < 3)
                    continue;
                if (cond[1] != "in")
                {
                    length++;
                    continue;
                }
                string[] arrValue = cond[2].Split(',');
                if (arrValue.Length <= 0)
                    continue;
                length += arrValue.Length;
            }

            // indexPatram is both the next array slot and the numeric suffix that keeps parameter
            // names unique.
            SqlCeParameter[] param = new SqlCeParameter[length];
            int indexPatram = 0;
            foreach (string part in arr)
            {
                string[] str = part.Split('#');
                if (str.Length < 3)
                    continue;

                string parameterName = "";
                string wherePart = "";
                // "TableColumns" uses the bare column name as the parameter name, without the
                // index suffix.
                if (str[1] == "TableColumns")
                {
                    parameterName = str[0];
                }
                else if (str[1] == "in")
                {
                    // Spaces and quotes are removed before splitting. "Id#in#1, 2" becomes "Id in
                    // (@inValue0,@inValue1)" with values "1" and "2".
                    string inValues = str[2].Replace(" ", "");
                    str[2] = inValues.Replace("'", "");
                    string[] sValue = str[2].Trim().Split(',');
                    if (sValue.Length <= 0)
                        continue;

                    foreach (string value in sValue)
                    {
                        // The shared index continues here, so "in" names never collide with other
                        // parameters.
                        string inParameter = "inValue" + indexPatram;
                        param[indexPatram] = new SqlCeParameter("@" + inParameter, value);
                        wherePart += string.Format(",{0}", "@" + inParameter);
                        indexPatram++;
                    }
                    if (!string.IsNullOrEmpty(wherePart))
                        wherePart = wherePart.Substring(1);

                    where += string.IsNullOrEmpty(where) ? " where " : " AND ";
                    where += str[0] + " " + str[1] + " " + string.Format("({0})", wherePart);
                    continue;
                }
                else
                {
                    // Appending the index lets the same column appear in several parts.
                    parameterName = str[0] + indexPatram;
                }

                // Names that contain "(", a space or "." are replaced by "a" plus the index,
                // giving a plain identifier.
                if (parameterName.Contains("(") || parameterName.Contains(" ") || parameterName.Contains("."))
                    parameterName = "a" + indexPatram;


                where += string.IsNullOrEmpty(where) ? " where " : " AND ";
                string columnWhere;
                if (str.Length == 4 && str[3] == "int")
                {
                    // When the operator contains "&", the value goes into the SQL text in brackets
                    // instead of an @ reference.
                    columnWhere = string.Format("{0}", str[0]) + " " + str[1] + " " + (str[1].Contains("&") ? ("[" + str[2] + "]") : ("@" + parameterName));
                }
                else
                {
                    columnWhere = str[0] + " " + str[1] + " " + (str[1].Contains("&") ? ("[" + str[2] + "]") : ("@" + parameterName));
                }
                // An empty value replaces the clause with an IS NULL check combined with a
                // comparison to ''.
                if (string.IsNullOrEmpty(str[2]))
                {
                    columnWhere = " (" + str[0] + " IS NULL OR " + str[0] + " " + str[1] + "'')";
                }
                where += columnWhere;

                // The fourth field picks the value type. DateTime.Parse, Double.Parse and
                // int.Parse throw FormatException on text they cannot parse.
                if (str.Length == 3)
                {
                    param[indexPatram] = new SqlCeParameter("@" + parameterName, str[2]);
                }
                else if (str[3] == "DateTime")
                {
                    param[indexPatram] = new SqlCeParameter("@" + parameterName, DateTime.Parse(str[2]));
                }
                else if (str[3] == "int")
                {
                    param[indexPatram] = new SqlCeParameter("@" + parameterName, str[2]);
                }
                else if (str[3] == "decimal")
                {
                    param[indexPatram] = new SqlCeParameter("@" + parameterName, Double.Parse(str[2]));
                }
                else if (str[3] == "in")
                {
                    param[indexPatram] = new SqlCeParameter("@" + parameterName, int.Parse(str[2]));
                }
                else
                {
                    param[indexPatram] = new SqlCeParameter("@" + parameterName, str[2]);
                }
                indexPatram++;
            }
            return param;
        }

        /// <summary>
        /// where is received by value, so the caller's copy is unchanged. " where " or " AND "
        /// joins additionSql to it, and the result is appended to strSQL.
        /// </summary>
        public static void AdditionSql(ref string strSQL, string where, string additionSql)
        {
            if (string.IsNullOrEmpty(where))
                where = " where ";
            else
                where += " AND ";
            where += additionSql;
            strSQL += where;
        }
    }
}
