/*
 * Drives a password change that a link token authorises. Shell fills UrlToken from the "urltoken"
 * query. OnAppearing creates a fresh cancellation source and starts the token check. A valid check
 * greets the user and stores the token as a Guid in ResetPasswordModel; otherwise it sets an error
 * message that also raises the error flag. CheckValidForm enables the form, and Confirm posts the
 * model, shows the outcome and on success logs off and replaces the app's main page with the login
 * page. Each command returns early while IsBusy is set.
 */
using Acr.UserDialogs;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UI.Login.Views;
using RennoVik.App.UseCases.Account;
using BRILATIA.Framework.Membresia.Entidades.ViewModels;
using System;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Essentials;

namespace RennoVik.App.UI.Registration.ViewModels
{
    /// <summary>
    /// Shell copies the "urltoken" query parameter of the navigation route into UrlToken.
    /// </summary>
    [Xamarin.Forms.QueryProperty("UrlToken", "urltoken")]
    public class ChangePasswordViewModel : BaseViewModel
    {
        private IRoutingService _routingService;
        private IUserDialogs _userDialogs;
        private LogOff _logOff;
        private PostChangePassword _postChangePassword;
        private CheckValidChangePasswordToken _checkValidChangePassword;
        private ResetPasswordVm _resetPasswordVm;
        private string _urlToken;
        private bool _isValidForm;
        private bool _showInvalidUrlTokenError;
        private string _invalidUrlTokenError;
        private string _usuarioDescripcion;
        public Xamarin.Forms.Command Confirm { get; }
        public Xamarin.Forms.Command BackToLogin { get; }

        public ChangePasswordViewModel(IRoutingService routingService,
                                       IUserDialogs userDialogs,
                                       LogOff logOff,
                                       PostChangePassword postChangePassword,
                                       CheckValidChangePasswordToken checkValidChangePassword)
        {
            Confirm = new Xamarin.Forms.Command(OnConfirmClicked);
            BackToLogin = new Xamarin.Forms.Command(OnBackToLoginClicked);
            ResetPasswordModel = new ResetPasswordVm();
            _routingService = routingService;
            _userDialogs = userDialogs;
            _logOff = logOff;
            _postChangePassword = postChangePassword;
            _checkValidChangePassword = checkValidChangePassword;
        }

        public ResetPasswordVm ResetPasswordModel
        {
            get => _resetPasswordVm;
            set => SetProperty(ref _resetPasswordVm, value);
        }

        public string UrlToken
        {
            get => _urlToken;
            set => SetProperty(ref _urlToken, value);
        }

        public bool IsValidForm
        {
            get => _isValidForm;
            set => SetProperty(ref _isValidForm, value);
        }

        public bool ShowInvalidUrlTokenError
        {
            get => _showInvalidUrlTokenError;
            set => SetProperty(ref _showInvalidUrlTokenError, value);
        }

        public string InvalidUrlTokenError
        {
            get => _invalidUrlTokenError;
            set
            {
                // The flag follows the message, so assigning null or "" hides the error and any
                // text shows it.
                ShowInvalidUrlTokenError = !string.IsNullOrEmpty(value);
                SetProperty(ref _invalidUrlTokenError, value);
            }
        }

        public string UsuarioDescripcion
        {
            get => _usuarioDescripcion;
            set => SetProperty(ref _usuarioDescripcion, value);
        }

        async void OnConfirmClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            var response = await _postChangePassword.Invoke(CancellationTokenSource.Token, ResetPasswordModel);

            // A response can fail at transport level (null, not success, no data) or be rejected
            // by the server through Exito being false; each case gets its own alert.
            if(response != null 
               && response.IsSuccess
               && response.Data != null)
            {
                if (response.Data.Exito)
                {
                    var config = new AlertConfig
                    {
                        Title = "Listo",
                        OkText = "Cerrar",
                        Message = response.Data.Mensaje,
                        AndroidStyleId = Preferences.Get("alertDialogCustom", 0)
                    };

                    await _userDialogs.AlertAsync(config);

                    // The session is ended before the login page replaces the whole navigation
                    // stack.
                    await _logOff.Invoke(CancellationTokenSource.Token);

                    // Redirigimos a la página de Login de la App
                    Xamarin.Forms.Application.Current.MainPage = new Xamarin.Forms.NavigationPage(new LoginPage());
                }
                else
                {
                    var config = new AlertConfig
                    {
                        Title = "Ha ocurrido un problema al intentar modificar la contraseña ",
                        OkText = "Cerrar",
                        Message = response.Data.Mensaje,
                        AndroidStyleId = Preferences.Get("alertDialogCustom", 0)
                    };

                    await _userDialogs.AlertAsync(config);
                }
            } 
            else
            {
                var config = new AlertConfig
                {
                    Title = "Ha ocurrido un problema al intentar modificar la contraseña ",
                    OkText = "Cerrar",
                    Message = response?.Data?.Mensaje,
                    AndroidStyleId = Preferences.Get("alertDialogCustom", 0)
                };

                await _userDialogs.AlertAsync(config);
            }
            
            IsBusy = false;
        }

        async void OnBackToLoginClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            // Redirigimos a la página de Login de la App
            Xamarin.Forms.Application.Current.MainPage = new Xamarin.Forms.NavigationPage(new LoginPage());

            IsBusy = false;
        }

        /// <summary>
        /// Runs once per appearance from OnAppearing; the finally block releases IsBusy on every
        /// path, including the early returns.
        /// </summary>
        private async Task CheckValidChangePasswordToken()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                var response = await _checkValidChangePassword.Invoke(CancellationTokenSource.Token, UrlToken);

                if (response != null && response.IsSuccess &&
               response.Data != null)
                {
                    // The greeting puts the surname before the given name, e.g. "Estimado/a Pérez
                    // Ana".
                    UsuarioDescripcion = $"Estimado/a {response.Data.Apellido} {response.Data.Nombre}";
                    // Guid.Parse throws FormatException when UrlToken is not in GUID form; the
                    // catch below reports it and no error message is set.
                    ResetPasswordModel.Token = Guid.Parse(UrlToken);
                    return;
                }

                // The first server message is preferred; the fixed text is used when there is no
                // response or it has no messages.
                InvalidUrlTokenError = (response != null && response.Messages != null && response.Messages.Any())
                    ? response.Messages.First()
                    : "La URL es inválida o está caducada";
                
                return;
            }
            catch (Exception ex)
            {
                // The exception is reported to App Center only; nothing is shown to the user.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public void CheckValidForm()
        {
            // For example, "abc" and "abc" gives true, while "abc" and "abd", or any empty field,
            // gives false.
            IsValidForm = !string.IsNullOrEmpty(ResetPasswordModel.Password)
                && !string.IsNullOrEmpty(ResetPasswordModel.RepetirPassword)
                && ResetPasswordModel.Password == ResetPasswordModel.RepetirPassword;
        }

        public void OnAppearing()
        {
            // A new source on each appearance gives the calls below a token that has not been
            // cancelled.
            CancellationTokenSource = new System.Threading.CancellationTokenSource();

            // OnAppearing does not wait for the check; exceptions inside it are caught within the
            // method.
            _ = CheckValidChangePasswordToken().ConfigureAwait(false);
        }
    }
}
