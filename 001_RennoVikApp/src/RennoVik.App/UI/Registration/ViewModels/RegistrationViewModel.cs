/*
 * Registers a client, either as a plain sign-up or to complete an account that started with a
 * social login. The "socialRegistration" query value, parsed as a bool, sets IsSocialRegistration.
 * In that mode OnAppearing prefills ClientModel from the stored social user, and Registration
 * posts an update instead of a new registration. A successful plain sign-up pushes a result page;
 * a successful social one loads the client, sets App.ActualUser and switches to AppShell at the
 * user home route. Google and Facebook open a provider page modally. Apple signs in through a
 * platform service, then either goes home or pushes a social RegistrationPage. Every command
 * returns early while IsBusy is set.
 */
using Acr.UserDialogs;
using RennoVik.App.Framework.Config;
using BRILATIA.Framework.Social.Enums;
using RennoVik.App.Framework.Services;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UI.Login.Views;
using RennoVik.App.UI.Registration.Views;
using RennoVik.App.UI.TermsAndConditions.Views;
using RennoVik.App.UseCases.Account;
using RennoVik.Core.Entities.Usuario;
using BRILATIA.Framework.Libreria.Comun;
using BRILATIA.Framework.Social.Entities;
using Xamarin.Essentials;
using Xamarin.Forms;
using RennoVik.App.Domain.Account;

namespace RennoVik.App.UI.Registration.ViewModels
{
    /// <summary>
    /// Shell copies the "socialRegistration" query parameter into SocialRegistration, whose setter
    /// derives IsSocialRegistration.
    /// </summary>
    [QueryProperty("SocialRegistration", "socialRegistration")]
    public class RegistrationViewModel : BaseViewModel
    {
        private IRoutingService _routingService;
        private IUserDialogs _userDialogs;
        private PostRegistration _postRegistration;
        private PostUpdateClient _postUpdateRegistration;
        private GetSocialUser _getSocialUser;
        private IAppleSignInService _appleSignInService;
        private GetClientByUserName _getClientByUserName;
        private LoginSocialUser _loginSocialUser;
        private ClientModel _clientModel;
        private string _socialRegistration;
        /// <summary>
        /// Chooses between the register and update calls, and whether OnAppearing prefills the
        /// model.
        /// </summary>
        private bool _isSocialRegistration;

        private string _socialRegistrationUser;
        private string _socialRegistrationUserMessage;
        private bool _isValidForm;
        private bool _hasSocialName;
        private bool _hasSocialSurname;
        public Command Registration { get; }
        public Command GoBackCommand { get; }
        public Command TermsCommand { get; }
        public Command GoogleLoginCommand { get; }
        public Command FacebookLoginCommand { get; }
        public Command AppleLoginCommand { get; set; }

        public RegistrationViewModel(LoginUser loginUser,
        IRoutingService routingService,
        IUserDialogs userDialogs,
        PostRegistration postRegistration,
        PostUpdateClient postUpdateRegistration,
        GetSocialUser getSocialUser,
        GetClientByUserName getClientByUserName,
        LoginSocialUser loginSocialUser)
        {
            Registration = new Xamarin.Forms.Command(OnRegistrationClicked);
            GoBackCommand = new Xamarin.Forms.Command(OnGoBackClicked);
            GoogleLoginCommand = new Xamarin.Forms.Command(OnGoogleLoginClicked);
            FacebookLoginCommand = new Xamarin.Forms.Command(OnFacebookLoginClicked);
            AppleLoginCommand = new Command(OnAppleLoginClicked);
            TermsCommand = new Command(OnTermsClicked);
            ClientModel = new ClientModel();
            _routingService = routingService;
            _userDialogs = userDialogs;
            _postRegistration = postRegistration;
            _postUpdateRegistration = postUpdateRegistration;
            _getSocialUser = getSocialUser;
            _getClientByUserName = getClientByUserName;
            _loginSocialUser = loginSocialUser;
            // Resolved through DependencyService rather than the constructor;
            // IsAppleSignInAvailable checks it for null before use.
            _appleSignInService = DependencyService.Get<IAppleSignInService>();
        }

        /// <summary>
        /// Short-circuiting means IsAvailable is read only on iOS and only when the service was
        /// resolved.
        /// </summary>
        public bool IsAppleSignInAvailable => DeviceInfo.Platform == DevicePlatform.iOS
            && _appleSignInService != null
            && _appleSignInService.IsAvailable;

        public ClientModel ClientModel
        {
            get => _clientModel;
            set => SetProperty(ref _clientModel, value);
        }

        public string SocialRegistration
        {
            get => _socialRegistration;
            set
            {
                // "true" or "True" sets the flag; null or non-boolean text like "yes" leaves it
                // unchanged, though the raw string is still stored.
                if (bool.TryParse(value, out var isSocialRegistration))
                    IsSocialRegistration = isSocialRegistration;
                SetProperty(ref _socialRegistration, value);
            }
        }

        public bool IsSocialRegistration
        {
            get => _isSocialRegistration;
            set => SetProperty(ref _isSocialRegistration, value);
        }

        public string SocialRegistrationUser
        {
            get => _socialRegistrationUser;
            set => SetProperty(ref _socialRegistrationUser, value);
        }

        public string SocialRegistrationUserMessage
        {
            get => _socialRegistrationUserMessage;
            set => SetProperty(ref _socialRegistrationUserMessage, value);
        }

        public bool IsValidForm
        {
            get => _isValidForm;
            set => SetProperty(ref _isValidForm, value);
        }
        public bool HasSocialName
        {
            get => _hasSocialName;
            set => SetProperty(ref _hasSocialName, value);
        }

        public bool HasSocialSurname
        {
            get => _hasSocialSurname;
            set => SetProperty(ref _hasSocialSurname, value);
        }

        async void OnRegistrationClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            // Plain sign-ups post a new registration, and social ones update the client created by
            // the social login.
            var response = !IsSocialRegistration
                ? await _postRegistration.Invoke(CancellationTokenSource.Token, ClientModel)
                : await _postUpdateRegistration.Invoke(CancellationTokenSource.Token, ClientModel);

            if (response != null
                && response.IsSuccess
                && response.Data != null)
            {
                if (response.Data.Exito)
                {
                    if(!IsSocialRegistration)
                        await Application.Current.MainPage.Navigation.PushAsync(new RegistrationResultPage());
                    else
                    {
                        // Loads the client by the registered user name before GetActualUser is
                        // read; the returned response is not inspected.
                        await _getClientByUserName.Invoke(CancellationTokenSource.Token, ClientModel.UserName);
                        App.ActualUser = App.ServiceProvider.GetService<GetActualUser>().Invoke();
                        // Shell.Current refers to the shell in MainPage, so AppShell must be
                        // installed before GoToAsync; the "///" route is absolute and replaces the
                        // shell's stack.
                        Application.Current.MainPage = new AppShell();
                        await Shell.Current.GoToAsync("///main/userhome");
                    }
                }
                else
                {
                    var config = new AlertConfig
                    {
                        Title = "Ha ocurrido un problema",
                        OkText = "Ok",
                        Message = response.Data.Mensaje,
                        AndroidStyleId = Preferences.Get("alertDialogCustom", 0)
                    };
                    await _userDialogs.AlertAsync(config);
                }
            }
            // When the response is null, unsuccessful or has no data, no alert is shown and only
            // IsBusy is cleared.
            IsBusy = false;
        }

        async void OnGoBackClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            await Application.Current.MainPage.Navigation.PopAsync();

            IsBusy = false;
        }

        async void OnGoogleLoginClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            // PushModalAsync completes once the page is shown, so IsBusy is released while the
            // provider page is still open.
            await Application.Current.MainPage.Navigation.PushModalAsync(new ProviderLoginPage(OauthIdentityProviderEnum.GOOGLE, false));

            IsBusy = false;
        }

        async void OnFacebookLoginClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            await Application.Current.MainPage.Navigation.PushModalAsync(new ProviderLoginPage(OauthIdentityProviderEnum.FACEBOOK, false));

            IsBusy = false;
        }

        async void OnAppleLoginClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            // A null account ends the command without any navigation.
            var account = await _appleSignInService.SignInAsync();

            if (account != null)
            {
                var socialUser = new SocialUser
                {
                    Email = account.Email,
                    FirstName = account.Name,
                    LastName = account.LastName
                };

                // The provider is passed as the enum name "APPLE", and the platform as
                // DeviceInfo's text, e.g. "iOS"; the token comes from the Apple account.
                var loginResult = await _loginSocialUser.Invoke(CancellationTokenSource.Token, account.Token, OauthIdentityProviderEnum.APPLE.ToString(), DeviceInfo.Platform.ToString(), socialUser);
                if (loginResult)
                {
                    // The Apple email decides the route: an existing client goes home, and none
                    // pushes a RegistrationPage created with true.
                    var clientResult = await _getClientByUserName.Invoke(CancellationTokenSource.Token, account.Email);

                    if (clientResult != null && clientResult.IsSuccess && clientResult.Data != null)
                    {
                        Application.Current.MainPage = new AppShell();
                        // Navigation here goes through the routing service, whereas the
                        // registration path calls Shell.Current directly.
                        await _routingService.NavigateTo("///main/userhome");
                    } else
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new RegistrationPage(true));
                    }    
                    
                }
            }
            
            IsBusy = false;
        }

        async void OnTermsClicked(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            await Application.Current.MainPage.Navigation.PushModalAsync(new TermsPage(true));

            IsBusy = false;
        }

        public void CheckValidForm()
        {
            // AreaCode needs at least 2 characters and Cellphone at least 6; for example, "11" and
            // "123456" pass, while "1" or "12345" fails. Terms must also be accepted.
            IsValidForm = !string.IsNullOrEmpty(ClientModel.UserName)
                && !string.IsNullOrEmpty(ClientModel.SurName)
                && !string.IsNullOrEmpty(ClientModel.Name)
                && !string.IsNullOrEmpty(ClientModel.AreaCode)
                && ClientModel.AreaCode.Length > 1
                && !string.IsNullOrEmpty(ClientModel.Cellphone)
                && ClientModel.Cellphone.Length > 5
                && ClientModel.IsTermsAccepted;
        }

        public void OnAppearing()
        {
            // A new source on each appearance gives later commands a token that has not been
            // cancelled.
            CancellationTokenSource = new System.Threading.CancellationTokenSource();
            if (IsSocialRegistration)
            {
                // In social mode the model is replaced on each appearance, so earlier edits are
                // overwritten by the social user's id, email, surname and name.
                var userInfo = _getSocialUser.Invoke();
                var client = new ClientModel
                {
                    UserId = userInfo.UserId,
                    UserName = userInfo.Email,
                    SurName = userInfo.SurName,
                    Name = userInfo.Name
                };
                ClientModel = client;
                // The greeting uses the full name, e.g. "Hola Ana Pérez".
                SocialRegistrationUser = $"Hola {userInfo.FullName}";
            }
        }
    }
}
