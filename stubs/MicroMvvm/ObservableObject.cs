// Replacement for the MicroMvvm package (not served here): a small working implementation of
// the observable base class that the program's models and view models derive from.
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MicroMvvm
{
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
