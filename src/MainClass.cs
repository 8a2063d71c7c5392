/*
 * Entry point: it allows one running instance through a named mutex, shows unhandled exceptions in
 * a message box, fixes the culture to en-US and runs AppMainForm.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Threading;

    namespace IXVOTIX {

    public class MainClass
        {
        [STAThread]
        public static void Main() 
            {
            Mutex mutex = new Mutex(false, "MotorTesterMutex");
            // If another instance holds the mutex past the 10 ms wait, this one exits without
            // showing anything.
            if (mutex.WaitOne(10, false) == false)
                {
                return;
                }
            try
                {
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

                // en-US gives the same number formatting whatever the system settings are.
                Application.CurrentCulture = new CultureInfo("en-US");
                Application.ThreadException += Application_ThreadException;
                Application.EnableVisualStyles();
                Application.Run(new AppMainForm());
                }
            finally
                {
                // Runs once Application.Run returns, after the main form closes.
                mutex.ReleaseMutex();
                }

            }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
            {
            MessageBox.Show(e.Exception.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
            {
            MessageBox.Show(e.ExceptionObject.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
}
