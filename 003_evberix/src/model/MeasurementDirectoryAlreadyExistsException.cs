/*
 * An IOException for a measurement directory path that already exists, naming the path in its
 * message.
 */
namespace evberix.model
{
    public class MeasurementDirectoryAlreadyExistsException : System.IO.IOException
    {
        /// <summary>
        /// A null path gives a message with only the fixed prefix.
        /// </summary>
        public MeasurementDirectoryAlreadyExistsException(string path) : base("Measurement directory already exists: " + path) { }
    }
}
