// Stand-in for the patch package and Windows Installer, which can't be had here: its build writes
// it as src/AQDX17.msp, which the updater embeds; Mono starts the extracted file with /qb. Like
// Windows Installer, it fails with 1642 when the program to patch isn't installed.
using System;
using System.IO;
using System.Reflection;
using System.Threading;

namespace Patch
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("Applying patch " + Assembly.GetEntryAssembly().Location + " " + string.Join(" ", args));
            Thread.Sleep(2000);
            if (!File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "FenviVia", "BELVIVEL Designer Deluxe 2017", "aqdx17.exe")))
            {
                Environment.ExitCode = 1642;
            }
        }
    }
}
