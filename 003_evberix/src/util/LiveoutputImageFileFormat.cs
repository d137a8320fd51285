/*
 * Live output image formats; Png is value 0 and so the default.
 */
namespace evberix.util
{
    public enum LiveoutputImageFileFormat
    {
        Png,
        Tiff,
        Undefined
    }
}
