// Stand-in for the phone's voice: writes a silent WAV whose length follows the text.
using System;
using System.IO;
using System.Text;

namespace PhoneSpeech {
    public static class TextToSpeech {
        public const int SampleRate = 8000;

        public static void SynthesizeToFile(string text, string path) {
            int samples = (int)(SampleRate * Math.Max(0.5, 0.07 * (text ?? "").Length));
            using (BinaryWriter w = new BinaryWriter(File.Create(path))) {
                w.Write(Encoding.ASCII.GetBytes("RIFF"));
                w.Write(36 + samples);
                w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                w.Write(16);
                w.Write((short)1);
                w.Write((short)1);
                w.Write(SampleRate);
                w.Write(SampleRate);
                w.Write((short)1);
                w.Write((short)8);
                w.Write(Encoding.ASCII.GetBytes("data"));
                w.Write(samples);
                w.Write(new byte[samples]);
            }
        }
    }
}
