/*
 * Where a photo is taken from: the camera or the photo library.
 */
namespace GarteBex.Mobile
{
    public enum PhotoSource
    {
        Camera,
        Library,
    }
}
