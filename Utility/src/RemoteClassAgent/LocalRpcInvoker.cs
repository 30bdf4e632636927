/*
 * Runs named calls inside this process by reflection. Methods scans the loaded assemblies, loading
 * LogicLayer if it is absent, and maps each method name to a public bool-returning instance method
 * of a LogicLayer class that has an OutParameter property. Invoke looks up a name, turns the
 * parameter string into typed arguments, calls the method on a fresh instance and returns
 * OutParameter as text. InvokeTable builds on Invoke and converts that text into a DataTable. The
 * map is cached under a lock after the first scan that finds any method.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Utility;

namespace RemoteClassAgent
{
    /// <summary>
    /// 在本进程中执行远程调用：调用名即业务逻辑层（LogicLayer 命名空间）某个类的公共方法名，
    /// 该方法返回 bool，结果或错误信息在 OutParameter 中。方法只有一个参数时整个参数串传给它；
    /// 有多个参数时参数串按竖线（没有竖线时按 #）拆开，依次对应方法的参数。
    /// </summary>
    internal static class LocalRpcInvoker
    {
        private const string LogicNamespace = "LogicLayer";
        private const string LogicAssembly = "LogicLayer";

        private static readonly object locker = new object();
        /// <summary>
        /// Stays null until a scan finds at least one method, so each call rescans while the logic
        /// layer is missing.
        /// </summary>
        private static Dictionary<string, MethodInfo> methods;

        /// <summary>
        /// 业务逻辑层已找到
        /// </summary>
        public static bool Loaded
        {
            // Reading this property can trigger the full assembly scan.
            get { return Methods().Count > 0; }
        }

        private static Dictionary<string, MethodInfo> Methods()
        {
            lock (locker)
            {
                if (methods != null)
                    return methods;
                Dictionary<string, MethodInfo> found = new Dictionary<string, MethodInfo>();
                List<Assembly> assemblies = AppDomain.CurrentDomain.GetAssemblies().ToList();
                // Loading happens only when no loaded assembly has that name; a failed load is
                // logged and the scan continues with what is already loaded.
                if (!assemblies.Any(a => a.GetName().Name == LogicAssembly))
                {
                    try
                    {
                        assemblies.Add(Assembly.Load(LogicAssembly));
                    }
                    catch (Exception ex)
                    {
                        Log.Error("RPC", ex.Message);
                    }
                }
                foreach (Assembly a in assemblies)
                {
                    Type[] types;
                    try
                    {
                        types = a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        // Partially loadable assemblies still contribute the types that did load.
                        types = ex.Types.Where(t => t != null).ToArray();
                    }
                    // Only public, concrete classes with a parameterless constructor qualify,
                    // since Invoke creates them with Activator.CreateInstance; ordinal ordering by
                    // full name makes the winner of a name clash stable.
                    foreach (Type t in types.Where(t => t.Namespace == LogicNamespace && t.IsClass && t.IsPublic && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null).OrderBy(t => t.FullName, StringComparer.Ordinal))
                    {
                        if (t.GetProperty("OutParameter") == null)
                            continue;
                        foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                        {
                            // Method names are global across classes: the first class in sort
                            // order keeps a name, and later same-named or overloaded methods are
                            // dropped. Methods with ref or out parameters are excluded because
                            // arguments come only from the string.
                            if (m.ReturnType == typeof(bool) && !m.IsSpecialName && !found.ContainsKey(m.Name)
                                && m.GetParameters().All(p => !p.ParameterType.IsByRef))
                                found.Add(m.Name, m);
                        }
                    }
                }
                if (found.Count > 0)
                    methods = found;
                return found;
            }
        }

        /// <summary>
        /// 执行调用；没有代码处理该调用名时返回 false，result 说明原因
        /// </summary>
        public static bool Invoke(string name, string param, out string result)
        {
            MethodInfo m;
            // An unknown name fails here without touching the logic layer's code, and the message
            // quotes the name.
            if (string.IsNullOrEmpty(name) || !Methods().TryGetValue(name, out m))
            {
                result = string.Format("没有处理远程调用“{0}”的代码", name);
                return false;
            }
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                // Methods with zero or one parameter get the whole string unsplit; otherwise
                // StringDealer.ParseStringParam_sx splits it, and a null result counts as no
                // items.
                string[] items = ps.Length <= 1 ? new[] { param } : (StringDealer.ParseStringParam_sx(param) ?? new string[0]);
                // Fallback separator: with parameters (string a, int b) and param "x#5", if the
                // first split yields one item, '#' gives ["x","5"].
                if (ps.Length > 1 && items.Length == 1 && param.IndexOf('#') >= 0)
                    items = param.Split('#');
                object[] args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                {
                    // Surplus items are ignored. Missing ones use the parameter's declared
                    // default; otherwise they become "" for strings, and non-string types are
                    // converted from "" by StringConvert.ToType.
                    string s = i < items.Length ? items[i] : null;
                    if (s == null && ps[i].HasDefaultValue)
                        args[i] = ps[i].DefaultValue;
                    else if (ps[i].ParameterType == typeof(string))
                        args[i] = s ?? "";
                    else
                        args[i] = StringConvert.ToType(ps[i].ParameterType, s ?? "");
                }
                // Each call gets a new instance, so no state carries over between calls.
                object target = Activator.CreateInstance(m.DeclaringType);
                bool ok = (bool)m.Invoke(target, args);
                // OutParameter is read after the call whether it succeeded or not, so it carries
                // either the result or the error text.
                result = Convert.ToString(m.DeclaringType.GetProperty("OutParameter").GetValue(target, null));
                return ok;
            }
            catch (Exception ex)
            {
                // Reflection wraps exceptions thrown by the target method, so the inner one's
                // message is reported instead.
                Exception e = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                result = e.Message;
                Log.Error("RPC", name + ": " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// 执行调用并把结果转为表；失败时返回 null，msg 为错误信息
        /// </summary>
        public static DataTable InvokeTable(string name, string param, out string msg)
        {
            string result;
            if (!Invoke(name, param, out result))
            {
                msg = result;
                return null;
            }
            msg = "";
            try
            {
                // A successful call whose text does not convert is treated as a failure, with the
                // conversion message in msg.
                return XMLDataSetConverter.XMLToDataTable(result);
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                return null;
            }
        }
    }
}
