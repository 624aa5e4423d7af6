/*
 * Code-behind that only loads the information view's markup, with no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace JW_Scheduler.Views.PersonsViews
{
    public partial class PersonsInformationView
    {
        public PersonsInformationView()
        {
            this.InitializeComponent();
        }
    }
}
