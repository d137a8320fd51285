using evberix.model;
using evberix.util;
using System;
using System.Windows.Forms;

namespace evberix
{
    public static class Program
    {
        /// <summary>
        /// The one model of the process. MainForm, ViewerForm and the user controls read it in
        /// their field initializers, so it is set before the first window is created.
        /// </summary>
        public static MainModel MainModelInstance;

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                MainModelInstance = new MainModel();
            }
            catch (Exception ex)
            {
                // The logger may not be up yet when config.json is the cause, so only the dialog
                // reports it.
                Utils.ShowErrorMessage(ex.Message);
                return;
            }
            Application.Run(new MainForm());
        }
    }
}
