/*
 * Keeps up to three images for each PictureBox, for the lose-focus, get-focus and selected states,
 * all loaded through ImageManager.LoadImage. AddImageState must register a box before the state
 * methods do anything. Each state method swaps the box's Image for the stored one and ignores
 * unregistered boxes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Resource
{
    public class ImageStateManager
    {
        /// <summary>
        /// Keyed by PictureBox reference, with each value a StateImage.
        /// </summary>
        private System.Collections.Hashtable stateImages;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddImageState(ref PictureBox picturebox, string strLoseFocusStateImage, string strGetFocusStateImage, string strSelectedStateImage = null)
        {
            StateImage stateImage = new StateImage();
            stateImage.LoseFocusStateImage = ImageManager.LoadImage(strLoseFocusStateImage);
            stateImage.GetFocusStateImage = ImageManager.LoadImage(strGetFocusStateImage);
            // If no selected name is given, SelectedStateImage stays null, so selecting the box
            // later clears its picture.
            if (strSelectedStateImage != null)
            {
                stateImage.SelectedStateImage = ImageManager.LoadImage(strSelectedStateImage);
            }
            // The first registration wins, so a repeat call loads its images and then drops them.
            if (!stateImages.Contains(picturebox))
            {
                stateImages.Add(picturebox, stateImage);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoseFocusStateImage(ref PictureBox picturebox)
        {
            if (stateImages.Contains(picturebox))
            {
                picturebox.Image = ((StateImage)stateImages[picturebox]).LoseFocusStateImage;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetFocusStateImage(ref PictureBox picturebox)
        {
            if (stateImages.Contains(picturebox))
            {
                picturebox.Image = ((StateImage)stateImages[picturebox]).GetFocusStateImage;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectedStateImage(ref PictureBox picturebox)
        {
            if (stateImages.Contains(picturebox))
            {
                // Can set null when no selected image was given or its resource was missing.
                picturebox.Image = ((StateImage)stateImages[picturebox]).SelectedStateImage;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ImageStateManager()
        {
            // Synchronized locks each single read or write, but Contains followed by Add are still
            // two separate calls.
            stateImages = System.Collections.Hashtable.Synchronized(new System.Collections.Hashtable());
        }
    }
}
