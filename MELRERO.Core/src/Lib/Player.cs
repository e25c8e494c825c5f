/*
 * Fetches synthesized speech for a text and language from a web TTS endpoint and saves the
 * response bytes as a 16 kHz, 16-bit mono WAV file under the current working directory. Both
 * methods build the query URL, delete any old file, open a WaveFileWriter, stream the HTTP
 * response into it, and return true, or false on any exception. PlayFile writes
 * TranslationAudio/AudioWav.wav and DictPlayFile writes AudioWav.wav in the working directory
 * itself.
 */
using NAudio.Wave;
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace MELRERO.Core.Lib
{
    class Player
    {
       
        /// <summary>
        /// Both methods assign this field, so it holds the writer from the most recent call; it is
        /// null until the first call.
        /// </summary>
        public WaveFileWriter waveFile;
        public async Task<bool> PlayFile(string text,string lang)
        {
            try
            {
                
                // Only the text is escaped; lang is appended as given. rate=16000 asks for the
                // same sample rate as the WAV format set below.
                string url = "http://tts-service.example/api/tts?apikey=YOUR_API_KEY&language=" + lang + "&text=" + Uri.EscapeDataString(text) + "&voice=f&rate=16000";

                string CurrentDir = Directory.GetCurrentDirectory();

                // Path.Combine with a single argument returns it unchanged. If the
                // TranslationAudio folder does not exist, the writer constructor throws and the
                // method returns false.
                string directory = Path.Combine(CurrentDir + "//TranslationAudio//AudioWav.wav");
                if (File.Exists(directory))
                {
                    File.Delete(directory);
                }
                // Only the WaveFormat of this object is used, as the output file's format; the
                // device is never started.
                WaveIn waveInStream = new WaveIn();
                waveInStream.WaveFormat = new WaveFormat(16000, 16, 1);

                waveFile = new WaveFileWriter(directory, waveInStream.WaveFormat);
                HttpWebRequest request = (HttpWebRequest)System.Net.WebRequest.Create(url);

                request.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
                request.Headers[HttpRequestHeader.AcceptCharset] = "ISO-8859-1,utf-8;q=0.7,*;q=0.7";

                // A failed request, including a non-success HTTP status, throws here and ends in a
                // false result.
                WebResponse resp = await request.GetResponseAsync();
                Stream s = resp.GetResponseStream();

                byte[] buffer1 = new byte[8192];
                int count1;
                // Copies the body in chunks of up to 8192 bytes until Read returns 0. For example,
                // a 20000-byte body may arrive as 8192, 8192 and 3616. The bytes are stored as-is
                // as sample data.
                while ((count1 = s.Read(buffer1, 0, buffer1.Length)) > 0)
                {
                    waveFile.Write(buffer1, 0, count1);
                }
                
                // Disposing the writer writes the final data lengths into the WAV header.
                waveFile.Dispose();
                waveFile.Close();
              
               return true;
            }
            catch (System.Exception ex)
            {
                if (waveFile != null)
                {
                    waveFile.Dispose();
                    waveFile.Close();
                }
                return false;
            }
            finally
            {
                if (waveFile != null)
                {
                    waveFile.Dispose();
                    waveFile.Close();
                }
            }
        }

        public async Task<bool> DictPlayFile(string text, string lang)
        {
            try
            {

                string url = "http://tts-service.example/api/tts?apikey=YOUR_API_KEY&language=" + lang + "&text=" + Uri.EscapeDataString(text) + "&voice=f&rate=16000";

                string CurrentDir = Directory.GetCurrentDirectory();

                string directory = Path.Combine(CurrentDir + "//AudioWav.wav");

                if (File.Exists(directory))
                {
                    File.Delete(directory);
                }

                WaveIn waveInStream = new WaveIn();
                waveInStream.WaveFormat = new WaveFormat(16000, 16, 1);

                waveFile = new WaveFileWriter(directory, waveInStream.WaveFormat);
               
                HttpWebRequest request = (HttpWebRequest)System.Net.WebRequest.Create(url);
                
                request.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
                request.Headers[HttpRequestHeader.AcceptCharset] = "ISO-8859-1,utf-8;q=0.7,*;q=0.7";

                WebResponse resp = await request.GetResponseAsync();
                Stream s = resp.GetResponseStream();

                byte[] buffer1 = new byte[8192];
                int count1;
                while ((count1 = s.Read(buffer1, 0, buffer1.Length)) > 0)
                {
                    waveFile.Write(buffer1, 0, count1);
                }

                waveFile.Dispose();
                waveFile.Close();

                return true;
            }
            catch (System.Exception ex)
            {
                if (waveFile != null)
                {
                    waveFile.Dispose();
                    waveFile.Close();
                }
                return false;
            }
            finally
            {
                if (waveFile != null)
                {
                    waveFile.Dispose();
                    waveFile.Close();
                }
            }
        }
    }
}
