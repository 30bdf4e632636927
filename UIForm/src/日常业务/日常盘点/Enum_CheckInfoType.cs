/*
 * Check info types: Counter is 0, later members count 1 to 4.
 */
using System.Windows.Forms;
using UIForm.用户控件;

namespace UIForm.日常业务.日常盘点 
{
    public enum Enum_CheckInfoType 
    {
        Counter=0,
        Class,
        GoldCode,
        StoneCode,
        StyleCode,
    }
}
