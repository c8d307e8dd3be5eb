using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;

namespace AQDX17Updater
{
    class Program
    {
        static void Main(string[] args)
        {
            // The tick count makes each run's temp file name distinct, so a patch left by an
            // earlier run is never reused.
            string mspPath = Path.Combine(Path.GetTempPath(), string.Format("aqdx17{0}.msp", DateTime.Now.Ticks));
            string resource = "AQDX17Updater.AQDX17.msp";

            try
            {
                using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource))
                {
                    int size = (int)s.Length;
                    byte[] bytes = new byte[size];
                    s.Read(bytes, 0, size);
                    File.WriteAllBytes(mspPath, bytes);
                }
            }
            catch (Exception)
            {
                // An empty path is the failure signal tested below, so any error reading the
                // resource or writing the file takes the error branch.
                mspPath = string.Empty;
            }

            if (mspPath.Length > 0)
            {
                Console.WriteLine("Updating BELVIVEL Designer Deluxe 2017 with " + resource);
                ProcessStartInfo startInfo = new ProcessStartInfo(mspPath);
                startInfo.Arguments = "/qb";
                startInfo.ErrorDialog = true;

                using (Process p = Process.Start(startInfo))
                {
                    int c = 0;
                    while (!p.HasExited)
                    {
                        ++c;
                        // The line breaks on the 61st dot and the count restarts, so each line
                        // holds 61 dots, about 15 seconds at 250 ms per wait.
                        if (c > 60)
                        {
                            c = 0;
                            Console.WriteLine(".");
                        }
                        else
                        {
                            Console.Write(".");
                        }
                        p.WaitForExit(250);
                    }
                    Console.WriteLine();
                    // A failed or cancelled patch is reported, and its exit code is the updater's.
                    Environment.ExitCode = p.ExitCode;
                    Console.WriteLine(p.ExitCode == 0 ? "Finished!" : "Error updating BELVIVEL Designer Deluxe!");
                }
                File.Delete(mspPath);

                string aqpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "FenviVia", "BELVIVEL Designer Deluxe 2017", "aqdx17.exe");
                if (File.Exists(aqpath))
                {
                    try
                    {
                        Process.Start(new ProcessStartInfo(aqpath));
                        Thread.Sleep(1000);
                    }
                    catch { }
                }
            }
            else
            {
                Console.WriteLine("Error updating BELVIVEL Designer Deluxe!");
                Console.WriteLine("Press any key to exit.");
                // The exit code is -1 only when the key has no character, otherwise -2.
                Environment.Exit(Console.ReadKey().KeyChar == '\0' ? -1 : -2);
            }
        }
    }
}
