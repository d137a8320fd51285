/*
 * Start hands a stage its Measurement, and Stop takes a bool flag for stopping on error.
 */
namespace evberix.model
{
    public interface IPipelineStage
    {
        void Start(Measurement measurement);
        void Stop(bool errorStopFlg);
    }
}
