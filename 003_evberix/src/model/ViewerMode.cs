/*
 * Eight data display modes, from raw data through SNR, pedestal, noise, bad channel and hit
 * counting, each with a Description label.
 */
using System.ComponentModel;

namespace evberix.model
{
    /// <summary>
    /// Values follow declaration order, from 0 for raw_data to 7 for hit_counting.
    /// </summary>
    public enum ViewerMode : int
    {
        [Description("Raw Data")]
        raw_data,
        [Description("Raw Data – Ped.")]
        raw_data_ped,
        [Description("Raw Data – Ped. – CMS")]
        raw_data_ped_cms,
        [Description("SNR")]
        snr,
        [Description("Pedestal")]
        pedestal,
        [Description("Noise")]
        noise,
        [Description("Bad channel")]
        bad_channel,
        [Description("Hit Counting")]
        hit_counting,
    }
}
