/*
 * A command that is always enabled and sets the date picker it was constructed with to the current
 * local date.
 */
using System;
using System.Windows.Input;

namespace GarmeLin.GuiElements.Common
{
    /// <summary>
    /// Sets the picker's date to today.
    /// </summary>
    public class MDataPickerTodayCommand : ICommand
    {
        private readonly MDatePicker _datePicker;

        public MDataPickerTodayCommand(MDatePicker datePicker)
        {
            _datePicker = datePicker;
        }

        /// <summary>
        /// CanExecute never changes, so there is nothing to notify and handlers are discarded.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        /// <summary>
        /// DateTime.Today is the local date with its time of day at 00:00.
        /// </summary>
        public void Execute(object parameter) => _datePicker.SelectedDate = DateTime.Today;
    }
}
