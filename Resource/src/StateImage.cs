/*
 * Holds the three images that ImageStateManager swaps into a PictureBox. Any of them may be null
 * if its resource is absent.
 */
using System.Runtime.CompilerServices;
using System.Drawing;

namespace Resource
{
    public class StateImage
    {
        public System.Drawing.Image GetFocusStateImage;

        public System.Drawing.Image LoseFocusStateImage;

        public System.Drawing.Image SelectedStateImage;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StateImage()
        {
        }
    }
}
