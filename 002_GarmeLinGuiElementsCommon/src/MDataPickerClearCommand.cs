/*
 * A command that is always enabled and empties the date picker it was constructed with by setting
 * that picker's SelectedDate to null.
 */
using System;
using System.Windows.Input;

namespace GarmeLin.GuiElements.Common
{
    /// <summary>
    /// Clears the picker's date.
    /// </summary>
    public class MDataPickerClearCommand : ICommand
    {
        private readonly MDatePicker _datePicker;

        public MDataPickerClearCommand(MDatePicker datePicker)
        {
            _datePicker = datePicker;
        }

        /// <summary>
        /// CanExecute is fixed at true, so subscribed handlers are dropped instead of stored.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _datePicker.SelectedDate = null;
    }
}
