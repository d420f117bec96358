/*
 * Turns a tap on this view into a "ReloadConnection" MessagingCenter broadcast carrying an empty
 * GenericMessage. The view does no reconnecting itself, so any reload happens in whatever
 * subscribes to that message name.
 */
namespace RennoVik.App.UI.Header.Views
{
    #region Usings

    using RennoVik.App.Domain.Common;
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    #endregion

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MissingConnectivityView : ContentView
    {
        #region Constructors

        public MissingConnectivityView()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            MessagingCenter.Send(new GenericMessage(), "ReloadConnection");
        }

        #endregion
    }
}
