/*
 * Adapts a delegate to WPF's ICommand: Execute ignores its parameter, CanExecute is true without
 * CanExecuteFunc, and CanExecuteChanged relays CommandManager's requery event.
 */
using System;
using System.Windows.Input;

namespace CrucibleTracker
{
    public class DelegateCommand : ICommand
    {
        public Action CommandAction { get; set; }
        public Func<bool> CanExecuteFunc { get; set; }
        public void Execute(object parameter)
        {
            CommandAction();
        }
        public bool CanExecute(object parameter)
        {
            return CanExecuteFunc == null || CanExecuteFunc();
        }
        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }
    }
}
