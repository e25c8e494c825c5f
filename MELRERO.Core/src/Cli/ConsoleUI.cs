using System;
using System.Globalization;
using System.IO;
using System.Text;

// ReSharper disable DoNotCallOverridableMethodsInConstructor
namespace MELRERO.Core.Cli
{
    /// <summary>
    /// Base class/logic implementation for building a robust console UI.
    /// </summary>
    public class ConsoleUI
    {


        /// <summary>
        /// Newest message is held at index 0. The spool never holds more than its capacity after an
        /// Add.
        /// </summary>
        private readonly OutputMessageSpool _messageSpool;

        /// <summary>
        /// Set once in the constructor. When true, no Render method touches the console.
        /// </summary>
        private readonly bool _supressOutput;

        private readonly object _syncObject = new object();

        private ConsoleColor _bannerBackgroundColor = ConsoleColor.Blue;

        private ConsoleColor _bannerForegroundColor = ConsoleColor.Yellow;

        private string _consoleUIBanner;

        private string _consoleUICurrentTask;

        private string _consoleUIStatusMessage;

        /// <summary>
        /// Background colour fields without an initializer start as ConsoleColor.Black, the enum's
        /// zero value.
        /// </summary>
        private ConsoleColor _currentTaskBackgroundColor;

        private ConsoleColor _currentTaskForegroundColor = ConsoleColor.Yellow;

        private ConsoleColor _defaultBackgroundColor;

        private ConsoleColor _defaultForegroundColor = ConsoleColor.White;

        private ConsoleColor _messageSpoolBackgroundColor;

        private ConsoleColor _messageSpoolErrorForegroundColor = ConsoleColor.Red;

        private ConsoleColor _messageSpoolForegroundColor = ConsoleColor.Gray;

        private ConsoleColor _progressBackgroundColor;

        private ConsoleColor _progressBarColor = ConsoleColor.Green;

        private ConsoleColor _progressForegroundColor = ConsoleColor.Gray;

        private ConsoleColor _separatorBackgroundColor;

        private ConsoleColor _separatorForegroundColor = ConsoleColor.Blue;

        /// <summary>
        /// Initializes a new instance of <see cref="ConsoleUI"/>.
        /// </summary>
        protected ConsoleUI()
        {
            // Fallback history size, kept only when the window height cannot be read, which is
            // also the case where all output is suppressed.
            var maxMessages = 50;

            try
            {
                // Seven rows are reserved for the layout: banner (row 0), current task (1),
                // separator (2), separator (height-4), progress (height-3), status (height-2) and
                // the last row, left blank. Messages fill rows 3 through height-5. For example, a
                // height of 25 gives 18 messages on rows 3 to 20, with the separator on row 21.
                maxMessages = Console.WindowHeight - 7;
            }
            catch (IOException)
            {
                // Reading the window height throws IOException when no console window is attached,
                // for example when output is redirected. From then on every Render method returns
                // at once, but messages are still added to the spool.
                _supressOutput = true;
            }

            // The capacity is fixed here and does not follow later window resizes.
            _messageSpool = new OutputMessageSpool(maxMessages);
        }

        /// <summary>
        /// Get or set the <see cref="ConsoleColor"/> to display banner content with.
        /// </summary>
        protected virtual ConsoleColor BannerBackgroundColor
        {
            get
            {
                return _bannerBackgroundColor;
            }

            set
            {
                _bannerBackgroundColor = value;
            }
        }

        /// <summary>
        /// Get or set the <see cref="ConsoleColor"/> to display banner content with.
        /// </summary>
        protected virtual ConsoleColor BannerForegroundColor
        {
            get
            {
                return _bannerForegroundColor;
            }

            set
            {
                _bannerForegroundColor = value;
            }
        }

        /// <summary>
        /// Get or set Console UI Banner.
        /// </summary>
        protected virtual string ConsoleUIBanner
        {
            get
            {
                return _consoleUIBanner;
            }

            set
            {
                _consoleUIBanner = value;
            }
        }

        /// <summary>
        /// Get or set a string representing the current task.
        /// </summary>
        protected virtual string CurrentTask
        {
            get
            {
                return _consoleUICurrentTask;
            }

            set
            {
                _consoleUICurrentTask = value;
            }
        }

        /// <summary>
        /// Get or set the <see cref="ConsoleColor"/> to display current task content with.
        /// </summary>
        protected virtual ConsoleColor CurrentTaskBackgroundColor
        {
            get
            {
                return _currentTaskBackgroundColor;
            }

            set
            {
                _currentTaskBackgroundColor = value;
            }
        }

        /// <summary>
        /// Get or set the <see cref="ConsoleColor"/> to display current task content with.
        /// </summary>
        protected virtual ConsoleColor CurrentTaskForegroundColor
        {
            get
            {
                return _currentTaskForegroundColor;
            }

            set
            {
                _currentTaskForegroundColor = value;
            }
        }

        /// <summary>
        /// Get or set the <see cref="ConsoleColor"/> to display "raw" content.
        /// </summary>
        protected virtual ConsoleColor DefaultBackgroundColor
        {
            get
            {
                return _defaultBackgroundColor;
            }

            set
            {
                _defaultBackgroundColor = value;
            }
        }

        /// <summary>
        /// Get or set the <see cref="ConsoleColor"/> to display "raw" content.
        /// </summary>
        protected virtual ConsoleColor DefaultForegroundColor
        {
            get
            {
                return _defaultForegroundColor;
            }

            set
            {
                _defaultForegroundColor = value;
            }
        }

        /// <summary>
        /// Get or set the <see cref="ConsoleColor"/> to display message spool content with.
        /// </summary>
        protected virtual ConsoleColor MessageSpoolBackgroundColor
        {
            get
            {
                return _messageSpoolBackgroundColor;
            }

            set
            {
                _messageSpoolBackgroundColor = value;
            }
        }

        /// <summary>
        /// Get or set the <see cref="ConsoleColor"/> to display message spool error messages with.
        /// </summary>
        protected virtual ConsoleColor MessageSpoolErrorForegroundColor
        {
            get
            {
                return _messageSpoolErrorForegroundColor;
            }

            set
            {
                _messageSpoolErrorForegroundColor = value;
            }
        }

        /// <summary>
        /// Get or set the <see cref="ConsoleColor"/> to display message spool content with.
        /// </summary>
        protected virtual ConsoleColor MessageSpoolForegroundColor
        {
            get
            {
                return _messageSpoolForegroundColor;
            }

            set
            {
                _messageSpoolForegroundColor = value;
            }
        }

        /// <summary>
        /// Get or set the <see cref="ConsoleColor"/> to display progress content with.
        /// </summary>
        protected virtual ConsoleColor ProgressBackgroundColor
        {
            get
            {
                return _progressBackgroundColor;
            }

            set
            {
                _progressBackgroundColor = value;
            }
        }

        /// <summary>
        /// Get or set the <see cref="ConsoleColor"/> of the progress bar.
        /// </summary>
        protected virtual ConsoleColor ProgressBarColor
        {
            get
            {
                return _progressBarColor;
            }

            set
            {
                _progressBarColor = value;
            }
        }

        /// <summary>
        /// Get or set the <see cref="ConsoleColor"/> to display progress content with.
        /// </summary>
        protected virtual ConsoleColor ProgressForegroundColor
        {
            get
            {
                return _progressForegroundColor;
            }

            set
            {
                _progressForegroundColor = value;
            }
        }

        /// <summary>
        /// Get or set the <see cref="ConsoleColor"/> to display separator content with.
        /// </summary>
        protected virtual ConsoleColor SeparatorBackgroundColor
        {
            get
            {
                return _separatorBackgroundColor;
            }

            set
            {
                _separatorBackgroundColor = value;
            }
        }

        /// <summary>
        /// Get or set the <see cref="ConsoleColor"/> to display separator content with.
        /// </summary>
        protected virtual ConsoleColor SeparatorForegroundColor
        {
            get
            {
                return _separatorForegroundColor;
            }

            set
            {
                _separatorForegroundColor = value;
            }
        }

        /// <summary>
        /// Get or set the current status message to display.
        /// </summary>
        protected virtual string StatusMessage
        {
            get
            {
                return _consoleUIStatusMessage;
            }

            set
            {
                _consoleUIStatusMessage = value;
            }
        }

        /// <summary>
        /// This method will trigger a full render of the console UI
        /// and should be called only when necessary.
        /// </summary>
        protected virtual void Render()
        {
            if (_supressOutput)
            {
                return;
            }

            // The Render methods called below take the same lock again. Monitor locks are
            // re-entrant on one thread, so this nesting does not block.
            lock (_syncObject)
            {
                RenderBanner();
                RenderCurrentTask();
                RenderMessages();
                // A full render always draws the bar at 0 percent, because the last percentage
                // passed to RenderProgress is not stored.
                RenderProgress(0);
                RenderStatus();
            }
        }

        /// <summary>
        /// Add message to the message spool.
        /// </summary>
        ///
        /// <param name="message"></param>
        protected virtual void AddMessage(string message)
        {
            var m = new OutputMessage(message, false);
            _messageSpool.Add(m);
        }

        /// <summary>
        /// Add error message to the message spool.
        /// </summary>
        ///
        /// <param name="message"></param>
        protected virtual void AddErrorMessage(string message)
        {
            var m = new OutputMessage(message, true);
            _messageSpool.Add(m);
        }

        /// <summary>
        /// Simple render/redraw of console UI banner.
        /// </summary>
        protected virtual void RenderBanner()
        {
            if (_supressOutput)
            {
                return;
            }

            lock (_syncObject)
            {
                // The banner always occupies row 0.
                Console.SetCursorPosition(0, 0);
                Console.BackgroundColor = _bannerBackgroundColor;
                Console.ForegroundColor = _bannerForegroundColor;

                WriteFullLine(ConsoleUIBanner);

                ResetDefaultColors();
            }
        }

        /// <summary>
        /// Render simple document separator horizontally across the console window.
        /// </summary>
        ///
        /// <param name="row">the starting vertical/top row to render the separator on</param>
        protected virtual void RenderSeparator(int row)
        {
            if (_supressOutput)
            {
                return;
            }

            lock (_syncObject)
            {
                Console.SetCursorPosition(0, row);
                Console.BackgroundColor = SeparatorBackgroundColor;
                Console.ForegroundColor = SeparatorForegroundColor;

                var sb = new StringBuilder();
                // Exactly one window width of the double horizontal box-drawing character, so
                // WriteFullLine neither pads nor trims it.
                sb.Append(Convert.ToChar(0x2550), Console.WindowWidth);
                WriteFullLine(sb.ToString());

                ResetDefaultColors();
            }
        }

        /// <summary>
        /// Render current status message.
        /// </summary>
        ///
        /// <param name="statusMessage"></param>
        protected virtual void RenderStatus(string statusMessage)
        {
            if (_supressOutput)
            {
                return;
            }

            lock (_syncObject)
            {
                // In suppressed mode the method returns before this line, so StatusMessage is not
                // updated.
                StatusMessage = statusMessage;
                RenderStatus();
            }
        }

        /// <summary>
        /// Render current status message.
        /// </summary>
        protected virtual void RenderStatus()
        {
            if (_supressOutput)
            {
                return;
            }

            lock (_syncObject)
            {
                // The status sits on the second-to-last row. The bottom row is never written.
                Console.SetCursorPosition(0, Console.WindowHeight - 2);
                ResetDefaultColors();

                WriteFullLine(StatusMessage);
            }
        }

        /// <summary>
        /// Render simple progress bar based on percent complete
        /// supplied.
        /// </summary>
        ///
        /// <param name="percentComplete">a value between 0-100 used to render the progress bar</param>
        protected virtual void RenderProgress(int percentComplete)
        {
            if (_supressOutput)
            {
                return;
            }

            lock (_syncObject)
            {
                RenderSeparator(Console.WindowHeight - 4);
                Console.BackgroundColor = ProgressBackgroundColor;
                Console.ForegroundColor = ProgressForegroundColor;
                Console.SetCursorPosition(0, Console.WindowHeight - 3);

                var value = string.Format(
                    CultureInfo.CurrentCulture,
                    Properties.Resources.ConsoleUIPercentComplete,
                    percentComplete);
                // This is the number of bar cells left after the label, with one column kept free.
                // For example, a width of 80 and a 14-character label give 65 cells.
                var numberOfEquals = (uint)(Console.WindowWidth - value.Length - 1);
                // Multiply before dividing so integer division does not round the result to zero.
                // For example, 65 * 50 = 3250, and 3250 / 100 = 32 filled cells.
                numberOfEquals = (uint)(numberOfEquals * percentComplete);
                numberOfEquals /= 100;

                Console.Write(value);
                // Setting the foreground and background to the same colour makes each space show
                // as a solid block.
                Console.ForegroundColor = ProgressBarColor;
                Console.BackgroundColor = ProgressBarColor;

                // The loop writes exactly the cell count from above, so the label plus the bar
                // leave the final column unwritten.
                for (var i = 0; i < Console.WindowWidth - value.Length - 1; i++)
                {
                    if (i < numberOfEquals)
                    {
                        Console.ForegroundColor = ProgressBarColor;
                        Console.BackgroundColor = ProgressBarColor;
                    }
                    else
                    {
                        // Cells past the filled part are drawn in the default colours, so a
                        // smaller percentage overwrites a longer bar drawn earlier.
                        Console.ForegroundColor = DefaultForegroundColor;
                        Console.BackgroundColor = DefaultBackgroundColor;
                    }

                    Console.Write(' ');
                }

                ResetDefaultColors();
            }
        }

        /// <summary>
        /// Render history of <see cref="OutputMessage" />.
        /// </summary>
        protected virtual void RenderMessages()
        {
            if (_supressOutput)
            {
                return;
            }

            lock (_syncObject)
            {
                var row = 3;
                // Messages are stored newest-first, so walking from the end puts the oldest on row
                // 3 and the newest lowest. Each access to Messages returns a fresh copy of the
                // list.
                for (var i = _messageSpool.Messages.Count - 1; i >= 0; i--)
                {
                    Console.SetCursorPosition(0, row);
                    Console.BackgroundColor = DefaultBackgroundColor;
                    // Only the foreground marks an error. The background is the same for all
                    // messages.
                    Console.ForegroundColor = _messageSpool.Messages[i].IsError
                                                  ? MessageSpoolErrorForegroundColor
                                                  : MessageSpoolForegroundColor;

                    WriteFullLine(_messageSpool.Messages[i].Message);
                    row++;
                }

                ResetDefaultColors();
            }
        }

        /// <summary>
        /// Simple render/redraw of current task.
        /// </summary>
        ///
        /// <param name="currentTask"></param>
        protected virtual void RenderCurrentTask(string currentTask)
        {
            if (_supressOutput)
            {
                return;
            }

            // In suppressed mode the method returns before this line, so CurrentTask keeps its old
            // value.
            CurrentTask = currentTask;
            RenderCurrentTask();
        }

        /// <summary>
        /// Simple render/redraw of current task.
        /// </summary>
        protected virtual void RenderCurrentTask()
        {
            if (_supressOutput)
            {
                return;
            }

            lock (_syncObject)
            {
                // The current task always occupies row 1, directly under the banner.
                Console.SetCursorPosition(0, 1);
                Console.ForegroundColor = CurrentTaskForegroundColor;
                Console.BackgroundColor = CurrentTaskBackgroundColor;

                WriteFullLine(CurrentTask);
                // The separator under the task is redrawn every time the task line changes.
                RenderSeparator(2);

                ResetDefaultColors();
            }
        }

        /// <summary>
        /// Writes output the fill the console window width. helps when rendering
        /// document separators, headers, etc.
        /// </summary>
        ///
        /// <param name="output"></param>
        protected virtual void WriteFullLine(string output)
        {
            // A null string gives an empty builder, so a null banner, task or status is drawn as a
            // row of blanks.
            var sb = new StringBuilder(output);
            if (sb.Length < Console.WindowWidth)
            {
                // Padding to full width overwrites whatever was left on the row from a longer
                // earlier text.
                sb.Append(' ', Console.WindowWidth - sb.Length);
            }
            else
            {
                // Longer text is cut to the window width so it never wraps onto the next layout
                // row.
                sb.Length = Console.WindowWidth;
            }

            Console.Write(sb.ToString());
        }

        /// <summary>
        /// Clears entire console screen.
        /// </summary>
        protected virtual void ClearScreen()
        {
            // Like the Render methods, this does nothing when output is suppressed.
            if (_supressOutput)
            {
                return;
            }

            Console.Clear();
        }

        /// <summary>
        /// Resets the console colors back to the default.
        /// </summary>
        protected void ResetDefaultColors()
        {
            // Every Render method ends here, so later plain writes use the default colours.
            Console.BackgroundColor = DefaultBackgroundColor;
            Console.ForegroundColor = DefaultForegroundColor;
        }

    }


    /// <summary>
    /// Simple output message.
    /// </summary>
    public sealed class OutputMessage
    {


        private readonly bool _isError;

        private readonly string _message;

        /// <summary>
        /// Initializes a new instance of <see cref="OutputMessage" />.
        /// </summary>
        ///
        /// <param name="message"></param>
        /// <param name="isError"></param>
        public OutputMessage(string message, bool isError)
        {
            // Stored as given. Null is drawn as a blank line by WriteFullLine.
            _message = message;
            _isError = isError;
        }

        /// <summary>
        /// Get's whether this message represents an error.
        /// </summary>
        public bool IsError
        {
            get
            {
                return _isError;
            }
        }

        /// <summary>
        /// Get's message.
        /// </summary>
        public string Message
        {
            get
            {
                return _message;
            }
        }


    }

    /// <summary>
    /// Simple spool to retain a limited history of <see cref="OutputMessage" />.
    /// </summary>
    public sealed class OutputMessageSpool
    {


        private readonly System.Collections.Generic.List<OutputMessage> _spool;

        private int _capacity;

        /// <summary>
        /// Initializes a new instance of <see cref="OutputMessageSpool" />.
        /// </summary>
        ///
        /// <param name="capacity"></param>
        public OutputMessageSpool(int capacity)
        {
            _capacity = capacity;
            _spool = new System.Collections.Generic.List<OutputMessage>();
        }

        /// <summary>
        /// Get or set the spool capacity.
        /// </summary>
        public int Capacity
        {
            get
            {
                return _capacity;
            }

            set
            {
                _capacity = value;
                // Changing the capacity trims at once. When the count is at or above the new
                // capacity, only capacity-1 of the newest messages remain.
                Resize();
            }
        }

        /// <summary>
        /// Get enumerable list of output messages in spool.
        /// </summary>
        ///
        /// <returns>list of output messages</returns>
        public System.Collections.Generic.IList<OutputMessage> Messages
        {
            get
            {
                // Callers get a snapshot copy, so changes they make do not affect the spool.
                return new System.Collections.Generic.List<OutputMessage>(_spool);
            }
        }

        /// <summary>
        /// Add an output message to the spool. This method will resize
        /// the list if the capacity has been exceeded.
        /// </summary>
        ///
        /// <param name="message"></param>
        public void Add(OutputMessage message)
        {
            // Trimming before the insert leaves room for the new item. For example, with capacity
            // 5 and 5 stored, index 4 is removed, then the insert brings the count back to 5.
            Resize();
            // Inserting at index 0 keeps the list ordered newest-first, so trimming from the end
            // drops the oldest.
            _spool.Insert(0, message);
        }

        /// <summary>
        /// Handle resizing of list.
        /// </summary>
        private void Resize()
        {
            if (_spool.Count >= _capacity)
            {
                // This removes everything from index capacity-1 to the end. For example, with 10
                // items and capacity 4 it removes 7 items from index 3, leaving 3.
                _spool.RemoveRange(_capacity - 1, _spool.Count - _capacity + 1);
            }
        }


    }
}
// ReSharper restore DoNotCallOverridableMethodsInConstructor
