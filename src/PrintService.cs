using System.Diagnostics;

namespace BelraTro
{
    /// <summary>
    /// Hands a document to the machine's print spooler (the lp command) where there is one.
    /// </summary>
    public class PrintService
    {
        private const string PRINT_COMMAND = "lp";

        public bool CanPrint()
        {
            string sPath = Environment.GetEnvironmentVariable("PATH") ?? string.Empty;
            return sPath.Split(Path.PathSeparator).Any(dir => File.Exists(Path.Combine(dir, PRINT_COMMAND)));
        }

        /// <summary>
        /// Writes the stream to a temporary file of the given name and queues it for printing.
        /// </summary>
        public async Task PrintFile(Stream stream, string fileName)
        {
            string sFile = Path.Combine(Path.GetTempPath(), fileName);
            using (FileStream file = File.Create(sFile))
            {
                await stream.CopyToAsync(file);
            }
            ProcessStartInfo startInfo = new ProcessStartInfo(PRINT_COMMAND);
            startInfo.ArgumentList.Add(sFile);
            using Process process = Process.Start(startInfo);
            await process.WaitForExitAsync();
        }
    }
}
