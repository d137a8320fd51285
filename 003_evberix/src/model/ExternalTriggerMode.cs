/*
 * Trigger options on NIM inputs, with explicit values 1 and 5 rather than 0 and 1.
 */
using System.ComponentModel;

namespace evberix.model
{
    public enum ExternalTriggerMode
    {
        [Description("posedge NIM[0] and NIM[1]")]
        nim_0_1 = 1,
        [Description("posedge NIM[0]")]
        nim_0 = 5
    }
}
