/*
 * Shared single instance whose SessionUser setter raises PropertyChanged, so bindings to
 * Instance.SessionUser refresh, even when the same value is set again.
 */
using System.ComponentModel;

namespace RennoVik.App.Framework.Behavior
{
    public class StaticProperiesHelper : INotifyPropertyChanged
    {
        public static StaticProperiesHelper Instance { get; } = new StaticProperiesHelper();

        public event PropertyChangedEventHandler PropertyChanged;

        private string _sessionUser;
        public string SessionUser
        {
            get => _sessionUser;
            set
            {
                _sessionUser = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SessionUser)));
            }
        }
    }
}
