using System;
using System.Windows.Input;

namespace Beetle.Sl.EditorControl.Core
{
    /// <summary>
    /// Command whose sole purpose is to relay its functionality to other
    /// objects by invoking delegates. The default return value for the CanExecute
    /// method is 'true'.
    /// </summary>
    public class DelegateCommand
        : ICommand
    {
        /// <summary>
        /// When null, CanExecute always returns true.
        /// </summary>
        private readonly Func<bool> _canExecute;
        private readonly Action<object> _execute;

        /// <summary>
        /// Creates a new command that can always execute.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        public DelegateCommand(Action<object> execute)
        : this(execute, null)
        {
        }

        /// <summary>
        /// Creates a new command.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="canExecute">The execution status logic.</param>
        public DelegateCommand(Action<object> execute, Func<bool> canExecute)
        {
            // Execute calls the delegate with no check, so it is rejected here.
            if (execute == null)
            {
                throw new ArgumentNullException("execute", "Cannot be null");
            }

            _execute = execute;
            _canExecute = canExecute;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // CanExecute ignores the parameter. It only asks the canExecute delegate.
            return _canExecute == null || _canExecute();
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        #region CanExecuteChanged

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Raises the CanExecuteChaged event.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            if (this.CanExecuteChanged != null)
            {
                this.CanExecuteChanged(this, EventArgs.Empty);
            }
        }

        #endregion CanExecuteChanged
    }
}
