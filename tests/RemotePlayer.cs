/*
 * Runs Example.dll under dotnet as a second player, pointed at the same server through PUN_SERVER,
 * with its own prefs file so its saved data stays separate from this process. Tests type lines
 * into its standard input, and everything it prints is gathered for Output and WaitForScreen. A
 * timer sends "wait 0.1" lines so its frames keep pace with wall-clock time between commands. Send
 * and the timer take the same lock, so their lines never interleave.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

// The other player of an online match: the example in its own process, fed lines as a user types
// them. Between the test's lines it keeps running frames, so both players keep pace.
sealed class RemotePlayer : IDisposable
{
    readonly Process process;
    readonly StringBuilder output = new StringBuilder();
    readonly Timer pump;
    readonly Stopwatch clock = Stopwatch.StartNew();
    double framesSent;

    public RemotePlayer(int port, bool callPocket = false)
    {
        string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
        string arguments = "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\" --prefs \"" + prefs + "\"";
        ProcessStartInfo info = new ProcessStartInfo("dotnet", arguments + (callPocket ? " --call-pocket" : ""));
        info.RedirectStandardInput = true;
        info.RedirectStandardOutput = true;
        info.UseShellExecute = false;
        info.Environment["PUN_SERVER"] = "localhost:" + port;
        process = Process.Start(info);
        process.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
        process.BeginOutputReadLine();
        // Ticks every 100 ms, starting after 100 ms.
        pump = new Timer(_ => KeepPace(), null, 100, 100);
    }

    void KeepPace()
    {
        lock (process)
        {
            // Sends at most one 0.1 s wait per tick, and only while the total sent is under
            // elapsed time plus 0.3 s; at 2.0 s elapsed it stops once 2.3 s have been sent.
            if (!process.HasExited && framesSent < clock.Elapsed.TotalSeconds + 0.3)
            {
                process.StandardInput.WriteLine("wait 0.1");
                framesSent += 0.1;
            }
        }
    }

    public void Send(params string[] lines)
    {
        lock (process)
        {
            foreach (string line in lines)
                process.StandardInput.WriteLine(line);
        }
    }

    public string Output
    {
        get { lock (output) return output.ToString(); }
    }

    // Asks for the screen until it shows the text.
    public void WaitForScreen(string text, double seconds = 20)
    {
        Stopwatch waited = Stopwatch.StartNew();
        // Only output printed after this call counts, so an older screen with the same text cannot
        // end the wait.
        int from = Output.Length;
        while (!Output.Substring(from).Contains(text))
        {
            // Past the limit, 20 s by default, the test fails with the full output.
            Assert.True(waited.Elapsed.TotalSeconds < seconds, "the other player's screen never showed " + text + "\n" + Output);
            Send("show");
            Thread.Sleep(300);
        }
    }

    public void Dispose()
    {
        // The pump is stopped while holding the lock, so this cannot happen while a tick is
        // writing; the process is killed only if it is still running, and then waited for.
        lock (process)
            pump.Dispose();
        if (!process.HasExited)
            process.Kill();
        process.WaitForExit();
    }
}
