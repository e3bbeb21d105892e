// Stand-in for Prism 6 (Prism.Core), not served by NuGet here.
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>
    /// ICommand that runs the given method; always executable (no can-execute is used).
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action executeMethod;

        public DelegateCommand(Action executeMethod)
        {
            if (executeMethod == null)
            {
                throw new ArgumentNullException("executeMethod");
            }
            this.executeMethod = executeMethod;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            executeMethod();
        }
    }
}
