/*
 * Adapts a parameterless action and an optional guard to ICommand; the command parameter is
 * ignored and a null guard means always enabled.
 */
using System;
using System.Windows.Input;

namespace Brinebex.CoopApp.Helpers
{
    public class RelayCommand : ICommand
    {
        private readonly Action _Acción;
        private readonly Func<bool> _PuedeEjecutar;

        public event EventHandler CanExecuteChanged;

        public RelayCommand(Action Acción, Func<bool> PuedeEjecutar = null)
        {
            _Acción = Acción;
            _PuedeEjecutar = PuedeEjecutar;
        }

        public bool CanExecute(object Parameter)
        {
            return _PuedeEjecutar == null || _PuedeEjecutar();
        }

        public void Execute(object Parameter)
        {
            // The action never runs while the guard is false.
            if (CanExecute(Parameter))
                _Acción();
        }

        /// <summary>
        /// CanExecuteChanged fires only when this is called, so owners call it from every setter
        /// whose value the guard reads.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
