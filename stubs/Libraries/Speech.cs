// Stand-in for the RTVoice text-to-speech library: Speak hands the text to espeak-ng (Debian package
// espeak-ng), which writes it as a WAV file into OutputFolder; Silence stops speech under way.
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;

namespace Crosstales.RTVoice.Model
{
    /// <summary>A voice to speak with; null means the default English voice.</summary>
    public class Voice
    {
        public string Name;
    }
}

namespace Crosstales.RTVoice
{
    using Crosstales.RTVoice.Model;

    public static class Speaker
    {
        /// <summary>Setting: the folder the WAV files go to (SPEAKER_OUTPUT, else a temp folder).</summary>
        public static string OutputFolder = Environment.GetEnvironmentVariable("SPEAKER_OUTPUT") ?? Path.Combine(Path.GetTempPath(), "speaker");
        static Process current;
        static int count;

        public static bool isSpeaking => current != null && !current.HasExited;

        public static void Speak(string text, AudioSource source = null, Voice voice = null, bool speakImmediately = true)
        {
            if (string.IsNullOrEmpty(text)) return;
            Directory.CreateDirectory(OutputFolder);
            string file = Path.Combine(OutputFolder, "speech-" + (++count) + ".wav");
            var start = new ProcessStartInfo("espeak-ng") { UseShellExecute = false, RedirectStandardError = true };
            start.ArgumentList.Add("-v");
            start.ArgumentList.Add(voice?.Name ?? "en");
            start.ArgumentList.Add("-w");
            start.ArgumentList.Add(file);
            start.ArgumentList.Add(text);
            try
            {
                if (speakImmediately) Silence();
                current = Process.Start(start);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("Speaker: espeak-ng could not be started: " + e.Message);
            }
        }

        public static void Silence()
        {
            try { if (isSpeaking) current.Kill(); } catch (InvalidOperationException) { }
        }
    }
}
