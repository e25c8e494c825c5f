
/*
 * Sends audio to a remote speech-recognition HTTP endpoint on a background thread and reports the
 * recognized text through On_RecognizeCompleted, which fires on that worker thread. StartRecognize
 * uploads the stream given to the constructor. StartTransRecognize instead uploads a numbered wav
 * file from a TranslationAudio folder under the current directory. Failures come through the same
 * event, with the exception message as data and a null path, while successful results carry an
 * empty path.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;

using MELRERO.Common.Lib;


namespace MELRERO.Core.Common
{
    class RecognizeEngine
    {
        /// <summary>
        /// Replaced on every Start call, so starting twice leaves the first thread running
        /// untracked.
        /// </summary>
        Thread m_thread;

        /// <summary>
        /// Shared by all instances; each translation attempt increments it first, so starting from
        /// 0 the first call reads UserId followed by 1.wav.
        /// </summary>
        public static int transnumber;

        /// <summary>
        /// One RecognizeData run reads it to its end and does not rewind it, so a later run on the
        /// same instance sends only what remains.
        /// </summary>
        public Stream stream;

        public RecognizeEngine(Stream sr)
        {
            this.stream = sr;
        }

        public delegate void OnRecognizeCompleted(object sender, string data, string path);

        public delegate void OnExceptionOccured(object sender, Exception ex);

        public event OnRecognizeCompleted On_RecognizeCompleted;

        public event OnExceptionOccured On_ExceptionOccured;

        public void StartTransRecognize(string lang)
        {
            this.m_thread= new Thread(this.TranslationRecognizeData);
            this.m_thread.IsBackground = true;
            this.m_thread.Start(lang);
        }

        public void StartRecognize(string lang)
        {
            this.m_thread = new Thread(this.RecognizeData);
            this.m_thread.IsBackground=true;
            this.m_thread.Start(lang);
        }

        public void Stoprecording()
        {

        }
        
        public void RecognizeData(Object  param)
        {
            string lang = (string)param;
            string currentPath = Directory.GetCurrentDirectory();

            // Advances the shared dictation counter before uploading, so it moves even if the
            // request then fails.
            int filenumber = Settings.dictfilenumber;
            filenumber = filenumber + 1;
            
            Settings.dictfilenumber = filenumber;

            string fileName =GlobalSettings.UserId+filenumber+".wav";

            currentPath = currentPath + "//Audio//";

            string targetFilename = Path.Combine(currentPath + fileName);

            
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create("https://speechone.co/api/ASR/Post?quality=hq&apikey=YOUR_SPEECHONE_API_KEY&lang="+lang+"&store=true");

            httpWebRequest.Method = "POST";
            // Chunked transfer lets the stream be copied without knowing its length beforehand.
            httpWebRequest.SendChunked = true;
            
            Stream requestStream = httpWebRequest.GetRequestStream();

            this.stream.CopyTo(requestStream);
            
            requestStream.Close();

            // Only the response handling is inside this try; errors here reach handlers as the
            // exception message with a null path.
            try
            {
                WebResponse httpResponse = httpWebRequest.GetResponse();
                requestStream = httpResponse.GetResponseStream();
                StreamReader sr = new StreamReader(requestStream);

                string data = sr.ReadLine();

                var length = data.Length;

                length = length - 2;

                // Drops the first and last characters of the first response line, e.g. the
                // 7-character line "hello" with its quotes yields hello; a null, empty or
                // one-character line throws and is reported as an error.
                data = data.Substring(1, length);
                sr.Close();
                requestStream.Close();
                string path = "";

                this.On_RecognizeCompleted(this, data, path);
            }

            catch(Exception ex)
            {
                this.On_RecognizeCompleted(this, ex.Message, null);
            }
        }

        public void TranslationRecognizeData(Object param)
        {
            try
            {
                string lang = (string)param;
                string currentPath = Directory.GetCurrentDirectory();

                int filenumber = Settings.dictfilenumber;
                // The counter advances before the existence check, so a missing file still uses up
                // its number.
                transnumber= transnumber + 1;

                string fileName = GlobalSettings.UserId + transnumber + ".wav";

                currentPath = currentPath + "\\TranslationAudio\\";

                string audio = Path.Combine(currentPath + fileName);

                if (!File.Exists(audio))
                {
                    // A missing file is reported as the text File error with an empty path, not as
                    // a failure with a null path.
                    this.On_RecognizeCompleted(this, "File error","");
                    return;
                }

                Stream audioStream = File.Open(audio, FileMode.Open, FileAccess.Read);


                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create("https://speechone.co/api/ASR/Post?quality=lq&apikey=YOUR_SPEECHONE_API_KEY&lang=" + lang);

                httpWebRequest.Method = "POST";
                httpWebRequest.SendChunked = true;

                Stream requestStream = httpWebRequest.GetRequestStream();

                byte[] fileArray = new byte[audioStream.Length];

                audioStream.Read(fileArray, 0, System.Convert.ToInt32(audioStream.Length));

                // The whole file is sent in 8320-byte writes plus a remainder: a 20000-byte file
                // gives two full writes and then a 3360-byte write at offset 16640.
                int run = System.Convert.ToInt32(audioStream.Length) / 8320;
                int rem = System.Convert.ToInt32(audioStream.Length) % 8320;
                int pos = 0;
                for (int i = 0; i < run; i++)
                {
                    requestStream.Write(fileArray, pos, 8320);
                    pos = pos + 8320;
                }
                requestStream.Write(fileArray, pos, rem);

                requestStream.Close();
                audioStream.Close();

                WebResponse httpResponse = httpWebRequest.GetResponse();
                requestStream = httpResponse.GetResponseStream();
                StreamReader sr = new StreamReader(requestStream);

                string data = sr.ReadLine();

                var length = data.Length;

                length = length - 2;

                data = data.Substring(1, length);
                sr.Close(); requestStream.Close();
                string path = "";

                this.On_RecognizeCompleted(this, data, path);
            }
            catch (Exception ex)
            {
                this.On_RecognizeCompleted(this, ex.Message, null);
            }
        }
    }
}
