/*
 * Loads images embedded as manifest resources in the assembly that holds this class, and assigns
 * them to picture boxes and form icons. The static constructor captures that assembly once,
 * LoadImage and LoadImageIcon read from it, and the Set methods only assign their results.
 * LoadImageIcon keeps the first icon it builds and returns it on every later call, whatever name
 * is passed.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Resource
{
    public static class ImageManager
    {
        private static Assembly executingAssembly;

        private static Icon cachedIcon;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Image LoadImage(string strResource)
        {
            Stream manifestResourceStream = null;
            try
            {
                // A missing resource name yields a null stream, which becomes a null image rather
                // than an exception.
                manifestResourceStream = executingAssembly.GetManifestResourceStream(strResource);
                if (manifestResourceStream == null)
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
            // This call is outside the try, so bad image data throws to the caller. The stream
            // stays open because an Image built by FromStream needs its stream for its lifetime.
            return Image.FromStream(manifestResourceStream);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetImage(ref PictureBox picturebox, string strResource)
        {
            // An unknown resource name sets the Image to null, which clears the box.
            picturebox.Image = LoadImage(strResource);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Icon LoadImageIcon(string strIcon)
        {
            // Once an icon has been built, the name passed here is ignored.
            if (cachedIcon != null)
            {
                return cachedIcon;
            }
            Stream manifestResourceStream = null;
            try
            {
                manifestResourceStream = executingAssembly.GetManifestResourceStream(strIcon);
                if (manifestResourceStream == null)
                {
                    return null;
                }
                // The resource is decoded, re-encoded as PNG into memory, and turned into a Bitmap
                // whose HICON is wrapped as the Icon.
                MemoryStream memoryStream = new MemoryStream();
                Image image = Image.FromStream(manifestResourceStream);
                image.Save(memoryStream, ImageFormat.Png);
                cachedIcon = Icon.FromHandle(new Bitmap(memoryStream).GetHicon());
                memoryStream.Close();
            }
            catch (Exception)
            {
                // If a failure happens before the icon is assigned, cachedIcon stays null, so the
                // next call tries again.
                return null;
            }
            return cachedIcon;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetIcon(Form form, string strIcon)
        {
            form.Icon = LoadImageIcon(strIcon);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static ImageManager()
        {
            executingAssembly = Assembly.GetExecutingAssembly();
            cachedIcon = null;
        }
    }
}
