/*
 * Passes label template adds, saves, deletes and renames to the business layer, with a new
 * LabelModelDesign object for each call, and returns its success flag with OutParameter in msg.
 * Adds and saves first turn the designer's name separator into the vertical bar the business layer
 * splits on.
 */
using LogicLayer;

namespace UIForm.Controller
{
    /// <summary>
    /// 标签模板（LogicLayer.LabelModelDesign）
    /// </summary>
    public static class LabelModelDesignController
    {
        /// <summary>
        /// 设计器以此隔开模板名与模板内容，业务层以竖线
        /// </summary>
        private const string NameSplit = "[@RS&SPLIT]";

        public static bool AddLable(string labelInfo, out string msg)
        {
            LabelModelDesign bl = new LabelModelDesign();
            // Every occurrence is replaced, so "A[@RS&SPLIT]body" becomes "A|body"; a null
            // labelInfo throws here, before the business layer is called.
            return LogicResult.Done(bl, bl.AddLable(labelInfo.Replace(NameSplit, "|")), out msg);
        }

        public static bool SaveLable(string labelInfo, out string msg)
        {
            LabelModelDesign bl = new LabelModelDesign();
            return LogicResult.Done(bl, bl.SaveLable(labelInfo.Replace(NameSplit, "|")), out msg);
        }

        public static bool DeleteLabel(string labelname, out string msg)
        {
            LabelModelDesign bl = new LabelModelDesign();
            return LogicResult.Done(bl, bl.DeleteLabel(labelname), out msg);
        }

        public static bool RenameLabelName(string oldname, string newname, out string msg)
        {
            LabelModelDesign bl = new LabelModelDesign();
            return LogicResult.Done(bl, bl.RenameLabelName(oldname, newname), out msg);
        }
    }
}
