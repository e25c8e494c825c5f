/*
 * Plays audio for a piece of text. PlayAudio awaits Player.PlayFile with the content and language,
 * then opens a fixed wav file and plays it through WaveOut. The reader and the output device are
 * static fields, so they are shared by every instance, and StopPlay acts on whichever were created
 * last.
 */
using NAudio.Wave;
using System.IO;
using System.Threading.Tasks;
using MELRERO.Core.Lib;

namespace MELRERO.Core.ViewModel
{
    public class RecordingBase
    {
        static RecordingBase()
        {
        }


        private static AudioFileReader audio;
        private static IWavePlayer Iplayer;
        public async Task PlayAudio(string content,string lang)
        {
            // Null or empty content returns right away and plays nothing.
            if (!string.IsNullOrEmpty(content))
            {
                Player pl = new Player();
                await pl.PlayFile(content, lang);
                // The path depends on the process working directory, not the executable's folder.
                string depyPath = System.IO.Directory.GetCurrentDirectory();
                string wavPath = Path.Combine(depyPath, "TranslationAudio", "AudioWav.wav");
                 audio = new AudioFileReader(wavPath);
                 Iplayer = new WaveOut(WaveCallbackInfo.FunctionCallback());
                Iplayer.Init(audio);
                Iplayer.Play();
            }
        }

        public void StopPlay()
        {
            // These null checks let StopPlay be called before any playback without failing.
            if (Iplayer != null)
            {
                Iplayer.Stop();
                Iplayer.Dispose();
            }
            if (audio != null)
            {
                audio.Dispose();
            }
        }

       


        /// <summary>
        /// Returns lang unchanged only when it is "ar". Any other value, including null, gives an
        /// empty string.
        /// </summary>
        private string GetLanguageCode(string lang){
            string langaugeCode = string.Empty;
            if (lang == "ar")
            {
                langaugeCode = lang;             
            }
            return langaugeCode;
        }

    }
}
