/*
 * Behavior that colours an Entry's text black while it is empty or looks like an email address,
 * and red otherwise, by following every text change.
 */
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace RennoVik.App.Framework.Behavior
{
    public class EmailValidator : Behavior<Entry>
    {
        const string EmailRegex = @"^[^@\s]+@[^@\s]+\.[^@\s]+$";

        protected override void OnAttachedTo(Entry bindable)
        {
            bindable.TextChanged += HandleTextChanged;
            base.OnAttachedTo(bindable);
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= HandleTextChanged;
            base.OnDetachingFrom(bindable);
        }

        void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            var isValid = string.IsNullOrEmpty(e.NewTextValue) || Regex.IsMatch(e.NewTextValue, EmailRegex, RegexOptions.IgnoreCase);
            ((Entry)sender).TextColor = isValid ? Color.Black : Color.Red;
        }
    }
}
