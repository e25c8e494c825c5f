using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Forms;

using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.UserControls.Dialogs;

namespace SYVIRIO.Forms
{
    /// <summary>
    /// Classe statica che definisce un metodo per la visualizzazione del popup in caso di 
    /// mancata connessione al database.<br />
    /// Tale popup viene popolato con il messaggio di errore passato come parametro o, nel caso in cui si sia perso
    /// il server, da un messaggio standard e con due pulsanti di scelta: annulla o riprova.<br />
    /// Il motivo per il quale tale classe, avente funzioni analoghe a RetryWithPrompt, 
    /// è definita in file separato è legato alla gestione delle dipendenze tra librerie.<br />
    /// RetryWithPrompt verrebbe inserita nella libreria di appartenenza di DataAccess (SYVIRIO.Controllers.dll), 
    /// ma non è fattibile poichè dipende da una libreria che a sua volta dipende da DataAccess e quindi
    /// genererebbe un loop di dipendenze.
    /// </summary>
    public static class DbRetryWithPrompt
    {
        /// <summary>
        /// Questo metodo consente di visualizzare un dialogo per non bloccare l'utente in caso di
        /// mancata connessione al database, ma invariante con il risultato del tipo specificato restituito
        /// dalla variabile method.<br />
        /// Su tale popup saranno riportati, secondo un messaggio standard, il tipo di accesso ai dati, quali
        /// dati stavano venendo letti/scritti e due pulsanti, Annulla e Riprova.<br />
        /// Premendo Annulla, sarà restituito null, mentre premendo Riprova il metodo method
        /// viene invocato di nuovo.<br />
        /// Nel caso in cui l'esecuzione di method dovesse causare una nuova eccezione di tipo
        /// DataAccessException, si verrà avvertiti nuovamente della mancata connessione.<br />
        /// In caso di successo, viene chiuso il dialog e restituito il risultato di tipo TResult.<br />
        /// </summary>
        /// <typeparam name="TResult">Tipo risultato restituito dalla funzione</typeparam>
        /// <param name="method">Metodo che viene ridefinito in caso di errore al variare dei parametri passati</param>
        /// <param name="accessType">([DataAccessType]) Tipo di accesso ai dati, che può essere Read o
        /// Write</param>
        /// <param name="table">Tabella che abbiamo provato a leggere/scrivere senza successo<br />
        /// Il valore eventualmente restituito da questa funzione è null quando l'utente preme il pulsanto Annulla.<br />
        /// E' decisione dell'implementatore di Method stabilire cosa fare in tal caso; di prassi viene restituito
        /// un messaggio che informa l'utente della mancata connessione a database (ovviamente non confondibile con il
        /// messaggio di tale popup).</param>
        public static Task<TResult> ShowDialogAsync<TResult>(Func<Task<TResult>> method, DataAccessType accessType, DatabaseTable table)
        {
            // A null window passes no owner to the dialog; the overload it forwards to decides the
            // rest, so this wrapper adds no checks of its own.
            return ShowDialogAsync(null, method, accessType, table);
        }


        /// <summary>
        /// Questo metodo consente di visualizzare un dialogo per non bloccare l'utente in caso di
        /// mancata connessione al database, ma invariante con il risultato del tipo specificato restituito
        /// dalla variabile method.<br />
        /// Su tale popup saranno riportati, secondo un messaggio standard, il tipo di accesso ai dati, quali
        /// dati stavano venendo letti/scritti e due pulsanti, Annulla e Riprova.<br />
        /// Premendo Annulla, sarà restituito null, mentre premendo Riprova il metodo method
        /// viene invocato di nuovo.<br />
        /// Nel caso in cui l'esecuzione di method dovesse causare una nuova eccezione di tipo
        /// DataAccessException, si verrà avvertiti nuovamente della mancata connessione.
        /// </summary>
        /// <typeparam name="T">Tipo del valore di input di method</typeparam>
        /// <param name="method">Metodo che viene ridefinito in caso di errore al variare dei parametri passati</param>
        /// <param name="accessType">([DataAccessType]) Tipo di accesso ai dati, che può essere Read o Write</param>
        /// <param name="table">Tabella che abbiamo provato a leggere/scrivere senza successo</param>
        /// <param name="inParameter">Input di method</param>
        public static Task<bool> ShowDialogAsync<T>(Func<T, Task> method, DataAccessType accessType, DatabaseTable table, T inParameter)
        {
            // Forwards with a null owner window; inParameter is captured once and the same value
            // is passed to every retry.
            return ShowDialogAsync(null, method, accessType, table, inParameter);
        }


        /// <summary>
        /// Questo metodo consente di visualizzare un dialogo per non bloccare l'utente in caso di
        /// mancata connessione al database, ma invariante con il risultato del tipo specificato restituito
        /// dalla variabile method.<br />
        /// Su tale popup saranno riportati, secondo un messaggio standard, il tipo di accesso ai dati, quali
        /// dati stavano venendo letti/scritti e due pulsanti, Annulla e Riprova.<br />
        /// Premendo Annulla, sarà restituito null, mentre premendo Riprova il metodo method
        /// viene invocato di nuovo.<br />
        /// Nel caso in cui l'esecuzione di method dovesse causare una nuova eccezione di tipo
        /// DataAccessException, si verrà avvertiti nuovamente della mancata connessione.
        /// </summary>
        /// <param name="method">Metodo che viene ridefinito in caso di errore al variare dei parametri passati</param>
        /// <param name="accessType">([DataAccessType]) Tipo di accesso ai dati, che può essere Read o Write</param>
        /// <param name="table">Tabella che abbiamo provato a leggere/scrivere senza successo</param>
        public static Task<bool> ShowDialogAsync(Func<Task> method, DataAccessType accessType, DatabaseTable table)
        {
            // Forwards with a null owner window; the result is true only if method completes
            // without a caught failure.
            return ShowDialogAsync(null, method, accessType, table);
        }


        /// <summary>
        /// Questo metodo consente di visualizzare un dialogo per non bloccare l'utente in caso di
        /// mancata connessione al database, ma invariante con il risultato del tipo specificato restituito
        /// dalla variabile method.<br />
        /// Su tale popup saranno riportati, secondo un messaggio standard, il tipo di accesso ai dati, quali
        /// dati stavano venendo letti/scritti e due pulsanti, Annulla e Riprova.<br />
        /// Premendo Annulla, sarà restituito null, mentre premendo Riprova il metodo method
        /// viene invocato di nuovo.<br />
        /// Nel caso in cui l'esecuzione di method dovesse causare una nuova eccezione di tipo
        /// DataAccessException, si verrà avvertiti nuovamente della mancata connessione.
        /// </summary>
        /// <typeparam name="T">Tipo del valore di input di method</typeparam>
        /// <param name="window">Finestra su cui verrà mostrato il dialog</param>
        /// <param name="method">Metodo che viene ridefinito in caso di errore al variare dei parametri passati</param>
        /// <param name="accessType">([DataAccessType]) Tipo di accesso ai dati, che può essere Read o Write</param>
        /// <param name="table">Tabella che abbiamo provato a leggere/scrivere senza successo</param>
        /// <param name="inParameter">Input di method</param>
        public static async Task<bool> ShowDialogAsync<T>(IWin32Window window, Func<T, Task> method, DataAccessType accessType, DatabaseTable table, T inParameter)
        {
            // Only method is checked; accessType and table are used just to build the message.
            Argument.NotNull(method, nameof(method));

            // The message is built once and reused for every prompt, so each retry shows the same
            // text whatever the later failure was.
            var message = GenerateMessage(accessType, table);

            // The prompt is shown before the first call: this helper is meant to be called after a
            // failure has already happened, so the operation never runs unless the user first
            // chooses Retry. Cancel on this first prompt returns false without calling method.
            var result = TaskDialog.ShowRetryCancel(window, Properties.Resources.ErrorTitle, message, string.Empty) == TaskDialogButtons.Retry.Id;

            while (result)
            {
                try
                {
                    // ConfigureAwait(true) keeps the continuation on the UI context, which the
                    // following TaskDialog call needs because it shows a Windows Forms dialog.
                    await method(inParameter).ConfigureAwait(true);
                    return true;
                }
                catch (DatabaseFrameworkException ex)
                {
                    // Only these exception types keep the loop going; any other exception leaves
                    // the helper and reaches the caller unlogged here.
                    Logging.WriteExceptionAndInnerExceptions(ex);

                    result = TaskDialog.ShowRetryCancel(window, Properties.Resources.ErrorTitle, message, string.Empty) == TaskDialogButtons.Retry.Id;
                }
                catch (DataException ex)
                {
                    Logging.WriteExceptionAndInnerExceptions(ex);

                    // Retry loops back and calls method again; Cancel sets result to false and
                    // ends the loop. There is no retry limit, so the loop lasts as long as the
                    // user keeps choosing Retry.
                    result = TaskDialog.ShowRetryCancel(window, Properties.Resources.ErrorTitle, message, string.Empty) == TaskDialogButtons.Retry.Id;
                }
                catch (System.OperationCanceledException ex)
                {
                    // A cancelled operation is logged by message only and ends the loop with no
                    // further prompt, so the caller gets false just as if the user had pressed
                    // Cancel.
                    Logging.WriteLog(ex.Message);

                    break;
                }
            }

            // Reached on Cancel at any prompt or after a cancelled operation.
            return false;
        }


        /// <summary>
        /// Questo metodo consente di visualizzare un dialogo per non bloccare l'utente in caso di
        /// mancata connessione al database, ma invariante con il risultato del tipo specificato restituito
        /// dalla variabile method.<br />
        /// Su tale popup saranno riportati, secondo un messaggio standard, il tipo di accesso ai dati, quali
        /// dati stavano venendo letti/scritti e due pulsanti, Annulla e Riprova.<br />
        /// Premendo Annulla, sarà restituito null, mentre premendo Riprova il metodo method
        /// viene invocato di nuovo.<br />
        /// Nel caso in cui l'esecuzione di method dovesse causare una nuova eccezione di tipo
        /// DataAccessException, si verrà avvertiti nuovamente della mancata connessione.<br />
        /// </summary>
        /// <param name="window">Finestra su cui verrà mostrato il dialog</param>
        /// <param name="method">Metodo che viene ridefinito in caso di errore al variare dei parametri passati</param>
        /// <param name="accessType">([DataAccessType]) Tipo di accesso ai dati, che può essere Read o Write</param>
        /// <param name="table">Tabella che abbiamo provato a leggere/scrivere senza successo</param>
        public static async Task<bool> ShowDialogAsync(IWin32Window window, Func<Task> method, DataAccessType accessType, DatabaseTable table)
        {
            // Same flow as the overload with inParameter, with a method that takes no input.
            Argument.NotNull(method, nameof(method));

            var message = GenerateMessage(accessType, table);

            // The first prompt comes before any call, so Cancel here returns false without running
            // method.
            var result = TaskDialog.ShowRetryCancel(window, Properties.Resources.ErrorTitle, message, string.Empty) == TaskDialogButtons.Retry.Id;

            while (result)
            {
                try
                {
                    // The UI context is kept so the next prompt runs on the UI thread.
                    await method().ConfigureAwait(true);
                    return true;
                }
                catch (DatabaseFrameworkException ex)
                {
                    // Exceptions other than the three caught types pass straight to the caller.
                    Logging.WriteExceptionAndInnerExceptions(ex);

                    result = TaskDialog.ShowRetryCancel(window, Properties.Resources.ErrorTitle, message, string.Empty) == TaskDialogButtons.Retry.Id;
                }
                catch (DataException ex)
                {
                    Logging.WriteExceptionAndInnerExceptions(ex);

                    result = TaskDialog.ShowRetryCancel(window, Properties.Resources.ErrorTitle, message, string.Empty) == TaskDialogButtons.Retry.Id;
                }
                catch (System.OperationCanceledException ex)
                {
                    Logging.WriteLog(ex.Message);

                    // A cancelled operation stops retrying without asking the user again.
                    break;
                }
            }

            return false;
        }


        /// <summary>
        /// Questo metodo consente di visualizzare un dialogo per non bloccare l'utente in caso di
        /// mancata connessione al database, ma invariante con il risultato del tipo specificato restituito
        /// dalla variabile method.<br />
        /// Su tale popup saranno riportati, secondo un messaggio standard, il tipo di accesso ai dati, quali
        /// dati stavano venendo letti/scritti e due pulsanti, Annulla e Riprova.<br />
        /// Premendo Annulla, sarà restituito null, mentre premendo Riprova il metodo method
        /// viene invocato di nuovo.<br />
        /// Nel caso in cui l'esecuzione di method dovesse causare una nuova eccezione di tipo
        /// DataAccessException, si verrà avvertiti nuovamente della mancata connessione.<br />
        /// In caso di successo, viene chiuso il dialog e viene restituito il valore di method.
        /// </summary>
        /// <typeparam name="TResult">Tipo risultato restituito dalla funzione</typeparam>
        /// <param name="method">Metodo che viene ridefinito in caso di errore al variare dei parametri passati</param>
        /// <param name="accessType">([DataAccessType]) Tipo di accesso ai dati, che può essere Read o Write</param>
        /// <param name="table">Tabella che abbiamo provato a leggere/scrivere senza successo
        /// Il valore eventualmente restituito da questa funzione è null quando l'utente preme il pulsanto Annulla.<br />
        /// E' decisione dell'implementatore di Method stabilire cosa fare in tal caso; di prassi viene restituito
        /// un messaggio che informa l'utente della mancata connessione a database (ovviamente non confondibile con il
        /// messaggio di tale popup).</param>
        public static Task<(bool, TResult)> ShowDialogWithSuccessResultAsync<TResult>(Func<Task<TResult>> method, DataAccessType accessType, DatabaseTable table)
        {
            // Forwards with a null owner window; the tuple tells apart a real result that happens
            // to be default from a Cancel.
            return ShowDialogWithSuccessResultAsync(null, method, accessType, table);
        }


        /// <summary>
        /// Questo metodo consente di visualizzare un dialogo per non bloccare l'utente in caso di
        /// mancata connessione al database, ma invariante con il risultato del tipo specificato restituito
        /// dalla variabile method.<br />
        /// Su tale popup saranno riportati, secondo un messaggio standard, il tipo di accesso ai dati, quali
        /// dati stavano venendo letti/scritti e due pulsanti, Annulla e Riprova.<br />
        /// Premendo Annulla, sarà restituito null, mentre premendo Riprova il metodo method
        /// viene invocato di nuovo.<br />
        /// Nel caso in cui l'esecuzione di method dovesse causare una nuova eccezione di tipo
        /// DataAccessException, si verrà avvertiti nuovamente della mancata connessione.<br />
        /// In caso di successo, viene chiuso il dialog e viene restituito il valore di method.
        /// </summary>
        /// <typeparam name="TResult">Tipo risultato restituito dalla funzione</typeparam>
        /// <param name="window">Finestra su cui verrà mostrato il dialog</param>
        /// <param name="method">Metodo che viene ridefinito in caso di errore al variare dei parametri passati</param>
        /// <param name="accessType">([DataAccessType]) Tipo di accesso ai dati, che può essere Read o Write</param>
        /// <param name="table">Tabella che abbiamo provato a leggere/scrivere senza successo
        /// Il valore eventualmente restituito da questa funzione è null quando l'utente preme il pulsanto Annulla.<br />
        /// E' decisione dell'implementatore di Method stabilire cosa fare in tal caso; di prassi viene restituito
        /// un messaggio che informa l'utente della mancata connessione a database (ovviamente non confondibile con il
        /// messaggio di tale popup).</param>
        public static async Task<(bool result, TResult value)> ShowDialogWithSuccessResultAsync<TResult>(IWin32Window window, Func<Task<TResult>> method, DataAccessType accessType, DatabaseTable table)
        {
            // Unlike the overloads returning only TResult, this one reports success separately, so
            // a method that legitimately returns null or default is not mistaken for a cancel.
            Argument.NotNull(method, nameof(method));

            var message = GenerateMessage(accessType, table);

            // The first prompt comes before any call; Cancel here yields (false, default) without
            // running method.
            var result = TaskDialog.ShowRetryCancel(window, Properties.Resources.ErrorTitle, message, string.Empty) == TaskDialogButtons.Retry.Id;

            while (result)
            {
                try
                {
                    var operationResult = await method().ConfigureAwait(true);
                    // The flag is true only on this path, so callers should check it before using
                    // the value.
                    return (true, operationResult);
                }
                catch (DatabaseFrameworkException ex)
                {
                    Logging.WriteExceptionAndInnerExceptions(ex);

                    result = TaskDialog.ShowRetryCancel(window, Properties.Resources.ErrorTitle, message, string.Empty) == TaskDialogButtons.Retry.Id;
                }
                catch (DataException ex)
                {
                    Logging.WriteExceptionAndInnerExceptions(ex);

                    result = TaskDialog.ShowRetryCancel(window, Properties.Resources.ErrorTitle, message, string.Empty) == TaskDialogButtons.Retry.Id;
                }
                catch (System.OperationCanceledException ex)
                {
                    // Cancellation ends the loop without a prompt and yields (false, default).
                    Logging.WriteLog(ex.Message);

                    break;
                }
            }

            // The value is default(TResult), for example null for reference types or 0 for int,
            // and has no meaning when the flag is false.
            return (false, default);
        }

        /// <summary>
        /// Questo metodo consente di visualizzare un dialogo per non bloccare l'utente in caso di
        /// mancata connessione al database, ma invariante con il risultato del tipo specificato restituito
        /// dalla variabile method.<br />
        /// Su tale popup saranno riportati, secondo un messaggio standard, il tipo di accesso ai dati, quali
        /// dati stavano venendo letti/scritti e due pulsanti, Annulla e Riprova.<br />
        /// Premendo Annulla, sarà restituito null, mentre premendo Riprova il metodo method
        /// viene invocato di nuovo.<br />
        /// Nel caso in cui l'esecuzione di method dovesse causare una nuova eccezione di tipo
        /// DataAccessException, si verrà avvertiti nuovamente della mancata connessione.<br />
        /// In caso di successo, viene chiuso il dialog e restituito il risultato di tipo TResult.<br />
        /// </summary>
        /// <typeparam name="TResult">Tipo risultato restituito dalla funzione</typeparam>
        /// <param name="window">Finestra su cui verrà mostrato il dialog</param>
        /// <param name="method">Metodo che viene ridefinito in caso di errore al variare dei parametri passati</param>
        /// <param name="accessType">([DataAccessType]) Tipo di accesso ai dati, che può essere Read o
        /// Write</param>
        /// <param name="table">Tabella che abbiamo provato a leggere/scrivere senza successo</param>
        internal static async Task<TResult> ShowDialogAsync<TResult>(IWin32Window window, Func<Task<TResult>> method, DataAccessType accessType, DatabaseTable table)
        {
            // Returns only the value, so a Cancel and a method that returns default look the same
            // to the caller.
            Argument.NotNull(method, nameof(method));

            var message = GenerateMessage(accessType, table);

            var result = TaskDialog.ShowRetryCancel(window, Properties.Resources.ErrorTitle, message, string.Empty) == TaskDialogButtons.Retry.Id;

            // value stays default(TResult) unless method completes, because a failed await never
            // assigns it.
            var value = default(TResult);

            while (result)
            {
                try
                {
                    // Assigns and returns at once; the final return is therefore reached only with
                    // the default value.
                    value = await method().ConfigureAwait(true);
                    return value;
                }
                catch (DatabaseFrameworkException ex)
                {
                    Logging.WriteExceptionAndInnerExceptions(ex);

                    result = TaskDialog.ShowRetryCancel(window, Properties.Resources.ErrorTitle, message, string.Empty) == TaskDialogButtons.Retry.Id;
                }
                catch (DataException ex)
                {
                    Logging.WriteExceptionAndInnerExceptions(ex);

                    result = TaskDialog.ShowRetryCancel(window, Properties.Resources.ErrorTitle, message, string.Empty) == TaskDialogButtons.Retry.Id;
                }
                catch (System.OperationCanceledException ex)
                {
                    Logging.WriteLog(ex.Message);

                    break;
                }
            }

            // Reached only on Cancel or cancellation, and always returns default(TResult).
            return value;
        }


        /// <summary>
        /// Questo metodo consente di visualizzare un dialogo per non bloccare l'utente in caso di
        /// mancata connessione al database, ma invariante con il risultato del tipo specificato restituito
        /// dalla variabile method.<br />
        /// Su tale popup saranno riportati, secondo un messaggio standard, il tipo di accesso ai dati, quali
        /// dati stavano venendo letti/scritti e due pulsanti, Annulla e Riprova.<br />
        /// Premendo Annulla, sarà restituito null, mentre premendo Riprova il metodo method
        /// viene invocato di nuovo.<br />
        /// Nel caso in cui l'esecuzione di method dovesse causare una nuova eccezione di tipo
        /// DataAccessException, si verrà avvertiti nuovamente della mancata connessione.<br />
        /// In caso di successo, viene chiuso il dialog e restituito il risultato di tipo TResult.<br />
        /// </summary>
        /// <typeparam name="T">Tipo del valore di input di method</typeparam>
        /// <typeparam name="TResult">Tipo risultato restituito dalla funzione</typeparam>
        /// <param name="window">Finestra su cui verrà mostrato il dialog</param>
        /// <param name="method">Metodo che viene ridefinito in caso di errore al variare dei parametri passati</param>
        /// <param name="accessType">([DataAccessType]) Tipo di accesso ai dati, che può essere Read o
        /// Write</param>
        /// <param name="table">Tabella che abbiamo provato a leggere/scrivere senza successo</param>
        /// <param name="inParameter">Input di method</param>
        internal static async Task<TResult> ShowDialogAsync<T, TResult>(IWin32Window window, Func<T, Task<TResult>> method, DataAccessType accessType, DatabaseTable table, T inParameter)
        {
            // Same as the overload above, except that inParameter is passed unchanged to each
            // attempt.
            Argument.NotNull(method, nameof(method));

            var message = GenerateMessage(accessType, table);

            var result = TaskDialog.ShowRetryCancel(window, Properties.Resources.ErrorTitle, message, string.Empty) == TaskDialogButtons.Retry.Id;

            // Stays default(TResult) unless a call succeeds, so Cancel and a successful default
            // result cannot be told apart.
            var value = default(TResult);

            while (result)
            {
                try
                {
                    // The UI context is kept for the prompt shown in the catch blocks.
                    value = await method(inParameter).ConfigureAwait(true);
                    return value;
                }
                catch (DatabaseFrameworkException ex)
                {
                    Logging.WriteExceptionAndInnerExceptions(ex);

                    result = TaskDialog.ShowRetryCancel(window, Properties.Resources.ErrorTitle, message, string.Empty) == TaskDialogButtons.Retry.Id;
                }
                catch (DataException ex)
                {
                    Logging.WriteExceptionAndInnerExceptions(ex);

                    result = TaskDialog.ShowRetryCancel(window, Properties.Resources.ErrorTitle, message, string.Empty) == TaskDialogButtons.Retry.Id;
                }
                catch (System.OperationCanceledException ex)
                {
                    Logging.WriteLog(ex.Message);

                    break;
                }
            }

            // Always default(TResult) at this point.
            return value;
        }
        /// <summary>
        /// Gets the message to show in the dialog.
        /// </summary>
        private static string GenerateMessage(DataAccessType accessType, DatabaseTable table)
        {
            // Format arguments are the localized access type, the localized table and a word
            // chosen by direction: Resources.To for Write and Resources.From for any other access
            // type. Their order must match the placeholders in ErrorXYZtheDatabaseRetry_3.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.ErrorXYZtheDatabaseRetry_3, accessType.ToLocalized(), table.ToLocalized(), accessType == DataAccessType.Save ? Properties.Resources.To : Properties.Resources.From);
        }
    }
}
