/*
 * Mirrors the SessionUser value of the shared StaticProperiesHelper singleton into the sesionuser
 * label, by subscribing to the singleton's PropertyChanged once the XAML has been built.
 */
using RennoVik.App.Framework.Behavior;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Header.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlyoutHeaderCustom : ContentView
    {
        public StaticProperiesHelper StaticProperiesHelperInstance = StaticProperiesHelper.Instance;
        public FlyoutHeaderCustom()
        {
            InitializeComponent();
            StaticProperiesHelperInstance = StaticProperiesHelper.Instance;
            StaticProperiesHelperInstance.PropertyChanged += StaticProperiesHelperInstance_PropertyChanged;

        }
        private void StaticProperiesHelperInstance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            // Other property changes on the shared singleton are ignored, so only SessionUser
            // updates the label.
            if (e.PropertyName == "SessionUser")
            {
                sesionuser.Text = StaticProperiesHelperInstance.SessionUser;
            }
        }
    }
}
