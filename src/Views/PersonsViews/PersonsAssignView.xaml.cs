/*
 * Filters keyboard input in this view's text boxes: spaces are blocked, and typed text is dropped
 * unless it holds only digits and commas.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JW_Scheduler.Views.PersonsViews
{
    public partial class PersonsAssignView
    {
        public PersonsAssignView()
        {
            this.InitializeComponent();
        }

        #region Input Events

        private void RemoveSpace(object sender, KeyEventArgs e)
        {
            // A space is blocked here as a key event.
            e.Handled = e.Key == Key.Space;
        }

        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // Handled drops the typed text: "5" or "," passes, while "a" or "5a" contains a
            // disallowed character and is blocked.
            e.Handled = regex.IsMatch(e.Text);
        }

        #endregion Input Events

        #region Number Regex

        private static readonly Regex regex = new Regex("[^0-9,]+"); //regex that matches disallowed text

        #endregion Number Regex
    }
}
