using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Forms;
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.UserControls.Dialogs;

namespace SYVIRIO.Forms
{
    /// <summary>
    /// Classe statica che definisce un metodo per la visualizzazione del popup
    /// Con questo metodo, il popup viene popolato con il messaggio di errore passato come parametro, con la possibilità, tramite 
    /// due pulsanti definiti opportunamente, di scegliere se ignorare l'errore e proseguire, oppure riprovare.<br />
    /// </summary>
    public static class RetryWithPrompt
    {
        /// <summary>
        /// Consente di visualizzare un messaggio di errore per non bloccare l'utente,
        /// assieme ad un tasto per riprovare ed annullare l'operazione.
        /// </summary>
        /// <typeparam name="TResult">Tipo di risultato restituito dalla funzione</typeparam>
        /// <param name="method">Metodo invocato e che, fallendo, ha causato l'eccezione che ha causato la visualizzazione del dialog</param>
        /// <param name="errorMessage">Messaggio da mostrare nel popup.</param>
        /// <param name="originalException">Eccezione originaria che ha causato la visualizzazione di questo dialog<br />
        /// Il valore eventualmente restituito da questa funzione è null quando l'utente preme il pulsanto Annulla.<br />
        /// E' decisione dell'implementatore di Method stabilire cosa fare in tal caso; di prassi viene restituito
        /// un messaggio che informa l'utente della mancata connessione a database (ovviamente non confondibile con il
        /// messaggio di tale popup).
        /// </param>
        public static Task<TResult> ShowDialogAsync<TResult>(Func<Task<TResult>> method, string errorMessage, Exception originalException)
        {
            // Forwards with a null owner window; the internal overload checks method, and
            // originalException is not checked on this path.
            return ShowDialogAsync<TResult>(null, method, errorMessage, originalException);
        }

        /// <summary>
        /// Consente di visualizzare un messaggio di errore per non bloccare l'utente,
        /// assieme ad un tasto per riprovare ed annullare l'operazione.
        /// </summary>
        /// <param name="method">Metodo invocato e che, fallendo, ha causato l'eccezione che ha causato la visualizzazione del dialog</param>
        /// <param name="errorMessage">Messaggio da mostrare nel popup.</param>
        /// <param name="originalException">Eccezione originaria che ha causato la visualizzazione di questo dialog</param>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1618:GenericTypeParametersMustBeDocumented", Justification = "Viene utilizzato indirettamente")]
        public static Task<bool> ShowDialogAsync(Func<Task> method, string errorMessage, Exception originalException)
        {
            // Forwards with a null owner window to the overload that checks both method and
            // originalException.
            return ShowDialogAsync(null, method, errorMessage, originalException);
        }

        /// <summary>
        /// Consente di visualizzare un messaggio di errore per non bloccare l'utente,
        /// assieme ad un tasto per riprovare ed annullare l'operazione.
        /// </summary>
        /// <param name="window">Finestra su cui verrà mostrato il dialog</param>
        /// <param name="method">Metodo invocato e che, fallendo, ha causato l'eccezione che ha causato la visualizzazione del dialog</param>
        /// <param name="errorMessage">Messaggio da mostrare nel popup.</param>
        /// <param name="originalException">Eccezione originaria che ha causato la visualizzazione di questo dialog</param>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1618:GenericTypeParametersMustBeDocumented", Justification = "Viene utilizzato indirettamente")]
        public static Task<bool> ShowDialogAsync(IWin32Window window, Func<Task> method, string errorMessage, Exception originalException)
        {
            Argument.NotNull(method, nameof(method));
            // originalException must be non-null because only its runtime type is used, to decide
            // which exceptions trigger another prompt.
            Argument.NotNull(originalException, nameof(originalException));

            return ShowDialogBooleanInternalAsync(window, method, errorMessage, originalException);
        }

        /// <summary>
        /// Consente di visualizzare un messaggio di errore per non bloccare l'utente,
        /// assieme ad un tasto per riprovare ed annullare l'operazione.<br />
        /// In caso di successo, viene chiuso il dialog e viene restituito il valore di method.
        /// </summary>
        /// <typeparam name="TResult">Tipo di risultato restituito dalla funzione</typeparam>
        /// <param name="method">Metodo invocato e che, fallendo, ha causato l'eccezione che ha causato la visualizzazione del dialog</param>
        /// <param name="errorMessage">Messaggio da mostrare nel popup.</param>
        /// <param name="originalException">Eccezione originaria che ha causato la visualizzazione di questo dialog</param>
        public static Task<(bool result, TResult value)> ShowDialogWithSuccessResultAsync<TResult>(Func<Task<TResult>> method, string errorMessage, Exception originalException)
        {
            // originalException is checked here because the overload it calls does not check it.
            Argument.NotNull(originalException, nameof(originalException));

            return ShowDialogWithSuccessResultAsync<TResult>(null, method, errorMessage, originalException);
        }

        /// <summary>
        /// Consente di visualizzare un messaggio di errore per non bloccare l'utente,
        /// assieme ad un tasto per riprovare ed annullare l'operazione.<br />
        /// In caso di successo, viene chiuso il dialog e viene restituito il valore di method.
        /// </summary>
        /// <typeparam name="T">Tipo del parametro di input di Method (inParameter)</typeparam>
        /// <typeparam name="TResult">Tipo di risultato restituito dalla funzione</typeparam>
        /// <param name="window">Finestra su cui verrà mostrato il dialog</param>
        /// <param name="method">Metodo invocato e che, fallendo, ha causato l'eccezione che ha causato la visualizzazione del dialog</param>
        /// <param name="inParameter">Input di method</param>
        /// <param name="errorMessage">Messaggio da mostrare nel popup.</param>
        /// <param name="originalException">Eccezione originaria che ha causato la visualizzazione di questo dialog</param>
        internal static Task<TResult> ShowDialogAsync<T, TResult>(IWin32Window window, Func<T, Task<TResult>> method, T inParameter, string errorMessage, Exception originalException)
        {
            Argument.NotNull(method, nameof(method));

            // The lambda captures inParameter, so every retry receives the same value.
            return ShowDialogWithResultInternalAsync(window, () => method(inParameter), errorMessage, originalException);
        }

        /// <summary>
        /// Consente di visualizzare un messaggio di errore per non bloccare l'utente,
        /// assieme ad un tasto per riprovare ed annullare l'operazione.<br />
        /// In caso di successo, viene chiuso il dialog e viene restituito il valore di method.
        /// </summary>
        /// <typeparam name="TResult">Tipo di risultato restituito dalla funzione</typeparam>
        /// <param name="window">Finestra su cui verrà mostrato il dialog</param>
        /// <param name="method">Metodo invocato e che, fallendo, ha causato l'eccezione che ha causato la visualizzazione del dialog</param>
        /// <param name="errorMessage">Messaggio da mostrare nel popup.</param>
        /// <param name="originalException">Eccezione originaria che ha causato la visualizzazione di questo dialog</param>
        internal static Task<TResult> ShowDialogAsync<TResult>(IWin32Window window, Func<Task<TResult>> method, string errorMessage, Exception originalException)
        {
            Argument.NotNull(method, nameof(method));

            return ShowDialogWithResultInternalAsync(window, method, errorMessage, originalException);
        }

        /// <summary>
        /// Consente di visualizzare un messaggio di errore per non bloccare l'utente,
        /// assieme ad un tasto per riprovare ed annullare l'operazione.
        /// </summary>
        /// <typeparam name="T1">Tipo del parametro di input 1 di Method (inParameter1)</typeparam>
        /// <typeparam name="T2">Tipo del parametro di input 2 di Method (inParameter2)</typeparam>
        /// <param name="window">Finestra su cui verrà mostrato il dialog</param>
        /// <param name="method">Metodo invocato e che, fallendo, ha causato l'eccezione che ha causato la visualizzazione del dialog</param>
        /// <param name="inParameter1">Input 1 di method</param>
        /// <param name="inParameter2">Input 2 di method</param>
        /// <param name="errorMessage">Messaggio da mostrare nel popup.</param>
        /// <param name="originalException">Eccezione originaria che ha causato la visualizzazione di questo dialog</param>
        internal static Task<bool> ShowDialogAsync<T1, T2>(IWin32Window window, Func<T1, T2, Task> method, T1 inParameter1, T2 inParameter2, string errorMessage, Exception originalException)
        {
            Argument.NotNull(method, nameof(method));

            // Both inputs are captured once and passed unchanged to every retry.
            return ShowDialogBooleanInternalAsync(window, () => method(inParameter1, inParameter2), errorMessage, originalException);
        }

        /// <summary>
        /// Consente di visualizzare un messaggio di errore per non bloccare l'utente,
        /// assieme ad un tasto per riprovare ed annullare l'operazione.<br />
        /// In caso di successo, viene chiuso il dialog e viene restituito il valore di method.
        /// </summary>
        /// <typeparam name="TResult">Tipo di risultato restituito dalla funzione</typeparam>
        /// <param name="window">Finestra su cui verrà mostrato il dialog</param>
        /// <param name="method">Metodo invocato e che, fallendo, ha causato l'eccezione che ha causato la visualizzazione del dialog</param>
        /// <param name="errorMessage">Messaggio da mostrare nel popup.</param>
        /// <param name="originalException">Eccezione originaria che ha causato la visualizzazione di questo dialog</param>
        internal static async Task<(bool result, TResult value)> ShowDialogWithSuccessResultAsync<TResult>(IWin32Window window, Func<Task<TResult>> method, string errorMessage, Exception originalException)
        {
            Argument.NotNull(method, nameof(method));

            // The first prompt shows the caller's message; later prompts show the message of the
            // latest failure instead.
            var result = TaskDialog.ShowRetryCancel(window, Properties.Resources.ErrorTitle, errorMessage, string.Empty) == TaskDialogButtons.Retry.Id;

            while (result)
            {
                try
                {
                    var operationResult = await method().ConfigureAwait(true);
                    return (true, operationResult);
                }
                catch (Exception ex) when (ex.GetType() == originalException.GetType())
                {
                    // Replacing errorMessage makes the next prompt describe the latest failure
                    // rather than the first one.
                    errorMessage = ex.Message;
                    Logging.WriteLog(ex);

                    result = TaskDialog.ShowRetryCancel(window, Properties.Resources.ErrorTitle, errorMessage, string.Empty) == TaskDialogButtons.Retry.Id;
                }
            }

            // Reached only when the user chooses Cancel. The value is default(TResult) and has no
            // meaning.
            return (false, default);
        }
        /// <summary>
        /// Shared loop for operations that return no value. It returns true on success and false on
        /// Cancel, and the first prompt comes before any attempt.
        /// </summary>
        private static async Task<bool> ShowDialogBooleanInternalAsync(IWin32Window window, Func<Task> operationAsync, string errorMessage, Exception originalException)
        {
            var result = TaskDialog.ShowRetryCancel(window, Properties.Resources.ErrorTitle, errorMessage, string.Empty) == TaskDialogButtons.Retry.Id;

            while (result)
            {
                try
                {
                    await operationAsync().ConfigureAwait(true);
                    return true;
                }
                catch (Exception ex) when (ex.GetType() == originalException.GetType())
                {
                    errorMessage = ex.Message;
                    Logging.WriteLog(ex);

                    result = TaskDialog.ShowRetryCancel(window, Properties.Resources.ErrorTitle, errorMessage, string.Empty) == TaskDialogButtons.Retry.Id;
                }
            }

            return false;
        }

        /// <summary>
        /// Shared loop for operations that return a value; Cancel yields default(TResult), which a
        /// caller cannot tell apart from a successful default result.
        /// </summary>
        private static async Task<TResult> ShowDialogWithResultInternalAsync<TResult>(IWin32Window window, Func<Task<TResult>> operation, string errorMessage, Exception originalException)
        {
            var result = TaskDialog.ShowRetryCancel(window, Properties.Resources.ErrorTitle, errorMessage, string.Empty) == TaskDialogButtons.Retry.Id;

            while (result)
            {
                try
                {
                    return await operation().ConfigureAwait(true);
                }
                catch (Exception ex) when (ex.GetType() == originalException.GetType())
                {
                    errorMessage = ex.Message;
                    Logging.WriteLog(ex);

                    result = TaskDialog.ShowRetryCancel(window, Properties.Resources.ErrorTitle, errorMessage, string.Empty) == TaskDialogButtons.Retry.Id;
                }
            }

            // Reached only after Cancel.
            return default;
        }
    }
}
