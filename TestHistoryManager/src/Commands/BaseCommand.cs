/*
 * Base for WPF commands: subclasses supply Execute, and CanExecute defaults to true.
 */
using System;
using System.Windows.Input;

namespace TestHistoryManager.Commands
{
    public abstract class BaseCommand : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            // Subscribers hear CommandManager's global requery instead of a per-command event.
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        public abstract void Execute(object parameter);
    }
}
