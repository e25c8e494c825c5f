using System;
using GalaSoft.MvvmLight.Command;

namespace MELRERO.Common.Lib
{
    /// <summary>
    /// A command that runs an action; the translation view model's record, stop and play commands.
    /// </summary>
    public class DelegateCommand : RelayCommand
    {
        public DelegateCommand(Action execute) : base(execute)
        {
        }
    }
}
