/*
 * Gives view models INotifyPropertyChanged support: OnPropertyChanged raises PropertyChanged with
 * the given name when any handler is attached.
 */
using System.ComponentModel;

namespace Dymbrary.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
