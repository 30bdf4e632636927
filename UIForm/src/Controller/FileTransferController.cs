/*
 * Reports only whether the path is non-empty and names a file that already exists on this machine;
 * nothing is copied, and overwrite and source do not change the result.
 */
using System.IO;

namespace UIForm.Controller
{
    /// <summary>
    /// 商品图片等文件取到本机：图片按 SystemConfig.imagesavepath 存在本机，文件在本机即可用
    /// </summary>
    public static class FileTransferController
    {
        public static bool GetFileLocal(string path, bool overwrite, string source)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }
    }
}
