/*
 * Program entry point: builds the main form, creates a GUISimulation from it, hands that
 * simulation back to the form, then runs the Windows Forms message loop until the form closes. Any
 * exception from setup or the run is printed to the console and gives exit code 1.
 */
using System.Windows.Forms;
using NetworkSimulation.Interface;

namespace NetworkSimulation
{
    public class StartNetworkSimulation
    {
        public StartNetworkSimulation()
        {

        }

        private static frmMain initializeMainForm()
        {
            return new frmMain();
        }


        /// <summary>
        /// Windows Forms requires the UI thread to be a single-threaded apartment.
        /// </summary>
        [System.STAThreadAttribute()]
        public static int Main(string[] args)
        {
            frmMain mainFrm = initializeMainForm();
            try
            {
                GUISimulation sim = GUISimulation.createSimulation(mainFrm);
                mainFrm.setGUISimulation(sim);
                Application.Run(mainFrm);
                return 0;
            }
            catch (System.Exception m)
            {
                System.Console.WriteLine("*-----------------------------------------------------*");
                System.Console.WriteLine("*"+m.Message);
                System.Console.WriteLine("*-----------------------------------------------------*");
                System.Console.WriteLine(m.StackTrace);
                System.Console.WriteLine("--------------------------------------------------");
                // Only the first inner exception is printed, not any deeper chain.
                if (m.InnerException != null)
                {
                    System.Console.WriteLine(m.InnerException.Message);
                    System.Console.WriteLine(m.InnerException.StackTrace);
                }
                return 1;
            }
        }
    }
}
