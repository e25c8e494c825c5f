// Stand-in for VoiceRecorder.Audio's AutoCorrelator: pitch by autocorrelation, searched between 85 Hz and 300 Hz.
using System;

namespace VoiceRecorder.Audio
{
    public class AutoCorrelator : IPitchDetector
    {
        private readonly int sampleRate;
        private readonly int minOffset;
        private readonly int maxOffset;

        public AutoCorrelator(int sampleRate)
        {
            this.sampleRate = sampleRate;
            minOffset = sampleRate / 300;
            maxOffset = sampleRate / 85;
        }

        public double DetectPitch(float[] buffer, int frames)
        {
            frames = Math.Min(frames, buffer.Length);
            double best = 0;
            int bestOffset = 0;
            for (int offset = minOffset; offset <= maxOffset && offset < frames; offset++)
            {
                double sum = 0;
                for (int i = 0; i + offset < frames; i++)
                    sum += buffer[i] * buffer[i + offset];
                if (sum > best)
                {
                    best = sum;
                    bestOffset = offset;
                }
            }
            return bestOffset == 0 ? 0 : (double)sampleRate / bestOffset;
        }
    }
}
