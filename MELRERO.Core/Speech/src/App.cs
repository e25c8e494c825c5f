using System;
using System.IO;
using System.Windows;
using MELRERO.Core.Views.Chat;
using MELRERO.Core.Views.Dictation;
using MELRERO.Core.Views.Interprephone;
using MELRERO.Core.Views.Translation;

namespace MELRERO.Core
{
    /// <summary>
    /// The start of the speech screens: the user signs in, then the screen named by the first argument opens
    /// (dictation, the default; translation; interprephone; chat), and the program runs until its last window
    /// closes. The screens open each other from there.
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static int Main(string[] args)
        {
            string screen = args.Length > 0 ? args[0] : "dictation";
            // The screens keep their recordings in these folders of the working directory.
            Directory.CreateDirectory("Audio");
            Directory.CreateDirectory("TranslationAudio");
            var app = new App();
            var signIn = new AuthenticationView();
            signIn.OnComplete = (s, e) => FirstScreen(screen).Show();
            return app.Run(signIn);
        }

        public static Window FirstScreen(string name)
        {
            switch (name.ToLowerInvariant())
            {
                case "translation": return new TranslationHub();
                case "interprephone": return new InterPhone();
                case "chat": return new ContactsView();
                default: return new DictationHub();
            }
        }
    }
}
