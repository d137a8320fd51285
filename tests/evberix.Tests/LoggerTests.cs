using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using evberix.util;
using Xunit;

namespace evberix.Tests
{
    public class LoggerTests
    {
        /// <summary>
        /// The DAQ Control tab's log is a LogWritten handler on the measurement's logger: one that
        /// throws (a closed window, say) costs no later line.
        /// </summary>
        [Fact]
        public void AHandlerThatThrowsOnceStopsNoLaterLine()
        {
            string path = Path.Combine(Path.GetTempPath(), "evberix-logger-" + Guid.NewGuid().ToString("N") + ".log");
            var shown = new List<string>();
            var logger = new Logger(path, LogLevel.INFO);
            logger.LogWritten += item =>
            {
                if (item.Message == "first") throw new InvalidOperationException("window closed");
                lock (shown) shown.Add(item.Message);
            };
            try
            {
                logger.Info("first");
                logger.Info("second");
                logger.Dispose();

                Assert.Equal(new[] { "second" }, shown);
                Assert.EndsWith("[INFO] second", File.ReadAllLines(path).Last());
            }
            finally
            {
                logger.Dispose();
                File.Delete(path);
            }
        }
    }
}
