/*
 * Base class that raises INotifyPropertyChanged's PropertyChanged event; OnPropertyChanged fills
 * in the caller's member name through CallerMemberName when none is passed.
 */
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace ConfigurationChecker.GUI
{
    public class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
