/*
 * Code-behind that only loads the spiritual view's markup, with no behavior of its own.
 */
using System.Windows.Controls;
using System.Windows;

namespace JW_Scheduler.Views.PersonsViews
{
    public partial class PersonsSpiritualView
    {
        public PersonsSpiritualView()
        {
            this.InitializeComponent();
        }
    }
}
