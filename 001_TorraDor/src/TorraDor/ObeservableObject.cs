using System.ComponentModel;

namespace TorraDor
{
    /// <summary>
    /// Base of every view model: setters call RaisePropertyChanged with the property's name.
    /// </summary>
    public class ObeservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
