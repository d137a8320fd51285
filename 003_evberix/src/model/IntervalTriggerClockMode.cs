/*
 * Trigger clock choices are continuous or fixed rates from 100Hz down to 5Hz, each with a
 * Description label.
 */
using System.ComponentModel;

namespace evberix.model
{
    public enum IntervalTriggerClockMode
    {
        /// <summary>
        /// This is the first member, so it is value 0 and the default.
        /// </summary>
        [Description("continuous")]
        continuous,
        [Description("100Hz")]
        hz_100,
        [Description("75Hz")]
        hz_75,
        [Description("50Hz")]
        hz_50,
        [Description("25Hz")]
        hz_25,
        [Description("10Hz")]
        hz_10,
        [Description("5Hz")]
        hz_5
    }
}
