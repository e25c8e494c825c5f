/*
 * RemoteMic has only an empty public constructor and holds no state or behaviour.
 */
using agsXMPP;
using WpfApplication;
using System.Windows;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using VoiceRecorder.Audio;

namespace MELRERO.Core.Services
{
    public class RemoteMic
    {

        public RemoteMic()
        {

        }

     
    }
}
