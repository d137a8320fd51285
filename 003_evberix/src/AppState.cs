/// <summary>
/// Lists the application's connection, calibration, run and pause states.
/// </summary>
public enum AppState
{
    Disconnected,
    Connected,
    Calibrating,
    Calibrated,
    Running,
    Pausing
}
