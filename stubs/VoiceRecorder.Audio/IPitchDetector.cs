// Stand-in for VoiceRecorder.Audio's pitch detector interface, as the dictation screen calls it.
namespace VoiceRecorder.Audio
{
    public interface IPitchDetector
    {
        /// <summary>Returns the pitch in Hz of the first <paramref name="frames"/> samples, or 0 when none is found.</summary>
        double DetectPitch(float[] buffer, int frames);
    }
}
