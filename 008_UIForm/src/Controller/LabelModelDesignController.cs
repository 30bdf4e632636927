using LogicLayer;

namespace UIForm.Controller
{
    /// <summary>
    /// 标签模板（LogicLayer.LabelModelDesign）
    /// </summary>
    public static class LabelModelDesignController
    {
        public static bool AddLable(string labelInfo, out string msg)
        {
            LabelModelDesign bl = new LabelModelDesign();
            return LogicResult.Done(bl, bl.AddLable(labelInfo), out msg);
        }

        public static bool SaveLable(string labelInfo, out string msg)
        {
            LabelModelDesign bl = new LabelModelDesign();
            return LogicResult.Done(bl, bl.SaveLable(labelInfo), out msg);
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
