/*
 * Trigger action for an ImageButton that swaps its icon and flips HidePassword on each tap,
 * raising PropertyChanged so bindings on HidePassword follow.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace RennoVik.App.Framework.Behavior
{
    public class ShowPasswordTriggerAction : TriggerAction<ImageButton>, INotifyPropertyChanged
    {
        public string ShowIcon { get; set; }
        public string HideIcon { get; set; }

        bool _hidePassword = true;
        public bool HidePassword
        {
            get => _hidePassword;
            set
            {
                _hidePassword = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HidePassword)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected override void Invoke(ImageButton sender)
        {
            // The icon is chosen from the state before the flip: starting hidden (true), the first
            // tap shows ShowIcon and sets HidePassword to false.
            sender.Source = HidePassword ? ShowIcon : HideIcon;
            HidePassword = !HidePassword;
        }
    }
}
