// Stand-in for the patch package and Windows Installer, which can't be had here: its build writes
// it as src/AQDX17.msp, which the updater embeds; Mono starts the extracted file with /qb.
using System;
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
        }
    }
}
