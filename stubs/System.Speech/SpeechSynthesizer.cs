// Stands in for .NET Framework's System.Speech (SAPI text-to-speech), which Mono does not ship.
// SpeechSynthesizer.Speak speaks through Debian's espeak-ng when it is installed, and says nothing
// when it is not.
using System;
using System.Diagnostics;
using System.IO;

namespace System.Speech.Synthesis
{
    public sealed class SpeechSynthesizer : IDisposable
    {
        /// <summary>Speaks the text and returns when it has been spoken.</summary>
        public void Speak(string textToSpeak)
        {
            string exe = FindOnPath("espeak-ng");
            if (exe == null || string.IsNullOrEmpty(textToSpeak))
                return;
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, textToSpeak, new System.Text.UTF8Encoding(false));
                ProcessStartInfo psi = new ProcessStartInfo(exe, "-v cmn -f \"" + file + "\"")
                {
                    UseShellExecute = false,
                    CreateNoWindow = true
                };
                using (Process p = Process.Start(psi))
                {
                    p.WaitForExit();
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        static string FindOnPath(string name)
        {
            foreach (string dir in (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator))
            {
                if (dir.Length == 0) continue;
                string f = Path.Combine(dir, name);
                if (File.Exists(f)) return f;
            }
            return null;
        }

        public void Dispose() { }
    }
}
