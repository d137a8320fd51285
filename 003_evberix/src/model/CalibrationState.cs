/*
 * Three calibration stages; Empty is value 0, so a default value means Empty.
 */
namespace evberix.model
{
    public enum CalibrationState
    {
        Empty,
        Loaded,
        Calibrated
    }
}
