/*
 * Selectable row holding a description, a checkbox image and a selected flag. The setters raise no
 * PropertyChanged, so callers must call NotifyPropertyChanged after changing a property.
 */
using System.ComponentModel;

namespace RennoVik.App.Domain.Common
{
    public class CheckeableItem : INotifyPropertyChanged
    {
        public string Description { get; set; }
        public string CheckboxImage { get; set; }
        public bool IsSelected { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
