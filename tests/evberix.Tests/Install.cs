using evberix.model;
using System;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Text.Json;
using System.Threading;
using Xunit;

namespace evberix.Tests
{
    /// <summary>
    /// The program's install directory as seen from the test assembly, and the start and guard the
    /// MainModel tests share.
    /// </summary>
    internal static class Install
    {
        public static string File(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);

        /// <summary>
        /// What Program.Main does for the model, with the sub-board named in config.json and no
        /// setting.json yet.
        /// </summary>
        public static MainModel StartModel(string subBoard)
        {
            System.IO.File.Delete(File("setting.json"));
            var config = new AppConfigRoot();
            config.AppConfig.SubBoardDllName = subBoard + ".dll";
            System.IO.File.WriteAllText(File("config.json"), JsonSerializer.Serialize(config));
            return new MainModel();
        }

        /// <summary>
        /// Runs the body on an STA thread, then the clean-up on the same thread. A dialog (every
        /// Utils.ShowErrorMessage) would block the body, so it fails the test after a minute instead.
        /// </summary>
        public static void Guarded(Action body, Action cleanUp = null)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try { body(); }
                catch (Exception e) { error = e; }
                finally { cleanUp?.Invoke(); }
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromSeconds(60)), "The job is blocked, likely by a dialog.");
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }
    }
}
