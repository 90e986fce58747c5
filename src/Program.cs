using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace SSLCertificatesInstaller
{
    class Program
    {
        public static void Main(string[] args)
        {
            string[] dir = null;
            try
            {
                dir = Directory.GetFiles("certs");
            }
            catch (DirectoryNotFoundException)
            {
                Console.WriteLine("certs folder is not found");
                Environment.Exit(-1);
            }
            // An empty folder is reported but not fatal; the loop then does nothing and the tool
            // exits with code 0.
            if (dir.Length <= 0) Console.WriteLine("\ncerts folder is empty");
            Process proc = new Process();
            string stdout = null;
            string file = null;

            foreach (string file1 in dir)
            {
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.StartInfo.FileName = "certutil";
                // The path is quoted so names containing spaces reach certutil as one argument.
                proc.StartInfo.Arguments = " -addstore root \"" + file1 + "\"";

                // GetFiles("certs") returns paths like "certs/name.crt" (or "certs\name.crt" on
                // Windows), so element 1 of the split on the platform's separator is the bare file name.
                file = file1.Split(Path.DirectorySeparatorChar)[1];

                string lower = file.ToLowerInvariant();
                if (lower.EndsWith(".crt") || lower.EndsWith(".cer") || lower.EndsWith(".der") || lower.EndsWith(".pem"))
                {
                    proc.Start();
                    // Only the first line of certutil output is read; it reads "root" when the
                    // import succeeds, otherwise it carries the error message.
                    // The store name may be followed by more text, and a failing certutil may print no line.
                    stdout = proc.StandardOutput.ReadLine();
                    if (stdout != null && stdout.Split(' ')[0].Equals("root"))
                    {
                          Console.WriteLine(file+" imported");
                    }
                    else
                    {
                          Console.WriteLine(stdout);
                    }
                    proc.Close();
                }
                Thread.Sleep(200);
            }
            Environment.Exit(0);
        }
    }
}
