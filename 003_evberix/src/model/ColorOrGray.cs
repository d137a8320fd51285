/*
 * Two image choices, color or gray, each with a capitalized Description label.
 */
using System.ComponentModel;

namespace evberix.model
{
    public enum ColorOrGray
    {
        [Description("Color")]
        color,
        [Description("Gray")]
        gray
    }
}
