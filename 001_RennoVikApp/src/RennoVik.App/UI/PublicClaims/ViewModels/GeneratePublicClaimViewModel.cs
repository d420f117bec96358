/*
 * Drives a three-step wizard that builds a public-space claim and submits it. Step 1 takes a map
 * position and a motive, step 2 takes up to three photos, and step 3 is judged on the claim's
 * comment; CheckValidSteps recomputes the three validity flags as a chain. All of this gathers in
 * PublicClaimModel, whose Imagenes list holds base64 images that three HasPhoto/PhotoPath pairs
 * mirror as UI slots. Photos go from a selector popup through permission checks to capture or
 * gallery pick, a cache copy, and a downsampled base64 encode. The view must set Mapa and
 * MotiveLabel, and call OnAppearing before confirming, because that call creates the cancellation
 * source used by PostAddClaim.
 */
using Rg.Plugins.Popup.Animations;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RennoVik.App.Domain.Claims;
using RennoVik.App.Domain.Common;
using RennoVik.App.Framework.Abstractions;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UseCases.Claim;
using RennoVik.App.UseCases.Location;
using RennoVik.App.Framework.Helpers;
using RennoVik.App.Framework.Controls;
using Acr.UserDialogs;
using System.IO;
using System.Net.Http;
using FFImageLoading;
using FFImageLoading.Work;
using Microsoft.AppCenter.Crashes;

namespace RennoVik.App.UI.PublicClaims.ViewModels
{
    public class GeneratePublicClaimViewModel : BaseViewModel
    {
        GetLocation _getLocation;
        PostAddPublicClaim _postAddPublicClaim;
        IRoutingService _routingService;
        IUserDialogs _userDialogs;
        /// <summary>
        /// Height given to each step's content area. The constructor sets it to 60% of the device
        /// display height, so a display height of 800 gives 480.
        /// </summary>
        private double _stepContentHeight;
        string _imageButtonGps = "icon_gpsposition.png";
        /// <summary>
        /// Android 13+ media-read flag, combined with the camera status in CheckPermissionsCamera.
        /// It starts true so other platforms and older versions pass. Only CheckPermissionsCamera
        /// and RequestPermissionsResult change it.
        /// </summary>
        bool PermissionMediaServiceGranted;
        Label _motiveLabel;
        bool _motiveChecked;
        /// <summary>
        /// Set to true when OnAppearing centres the map on the default position, and set to false
        /// once a GPS fix has moved the map.
        /// </summary>
        public bool FirstPositionSet;
        private PublicClaimFormalityModel _publicClaimModel;
        /// <summary>
        /// Fixed default coordinates. OnAppearing copies them into MapInitialPosition each time the
        /// page appears.
        /// </summary>
        public Position InitialPosition;
        Position _mapInitialPosition;
        /// <summary>
        /// Current wizard page, starting at 1. Next and previous change it by one without bounds;
        /// UpdateActualStep shows step 1 for any value outside 1 to 3.
        /// </summary>
        int _actualPage;
        bool _setLocationButtonEnabled;
        bool _showStep1;
        bool _isValidStep1;
        bool _showStep2;
        bool _isValidStep2;
        bool _showStep3;
        bool _isValidStep3;
        bool _hasPhoto1;
        bool _hasPhoto2;
        bool _hasPhoto3;
        string _photoPath1;
        string _photoPath2;
        string _photoPath3;
        public Command NextCommand { get; }
        public Command PreviusCommand { get; }
        public Command ConfirmCommand { get; }
        public Command GpsCommand { get; }
        public Command SetLocationCommand { get; }
        public Command TakePhotoCommand { get; }
        public Command DeleteImageCommand { get; }
        public Command OpenSelectorCommand { get; }
        public Command ClaimMotiveCommand { get; }

        /// <summary>
        /// Wires each command to its handler, then starts the wizard on step 1 with an empty image
        /// list, three empty photo slots and no motive chosen.
        /// </summary>
        public GeneratePublicClaimViewModel(GetLocation getLocation, PostAddPublicClaim postAddPublicClaim, IRoutingService routingService, IUserDialogs userDialogs)
        {
            _getLocation = getLocation;
            _postAddPublicClaim = postAddPublicClaim;
            _routingService = routingService;
            _userDialogs = userDialogs;

            NextCommand = new Command(OnNextClicked);
            PreviusCommand = new Command(OnPreviousClicked);
            ConfirmCommand = new Command(OnConfirmClicked);
            GpsCommand = new Command(OnGPSClicked);
            TakePhotoCommand = new Command(OnTakePhotoClicked);
            DeleteImageCommand = new Command(OnDeleteImageClicked);
            OpenSelectorCommand = new Command(OnSelectorClicked);
            ClaimMotiveCommand = new Command(OnClaimSelectedClicked);

            ShowStep1 = true;
            _actualPage = 1;

            InitialPosition = new Position(-27.468572648690042, -58.83110994039539);

            PublicClaimModel = new PublicClaimFormalityModel();
            PublicClaimModel.Imagenes = new List<ImagenBase64Model>();
            SetLocationButtonEnabled = false;
            PhotoPath1 = string.Empty;
            PhotoPath2 = string.Empty;
            PhotoPath3 = string.Empty;
            HasPhoto1 = false;
            HasPhoto2 = false;
            HasPhoto3 = false;
            MotiveChecked = false;
            PermissionMediaServiceGranted = true;

            StepContentHeight = DeviceDisplayHeight * 0.6;
        }

        /// <summary>
        /// Opens the motive selection popup, which the background tap cannot dismiss. This method
        /// stores no motive: the motive, label and validity are filled in by the ClaimTypeSelected
        /// subscription made in OnAppearing. IsBusy blocks a second popup while the first one is
        /// being pushed.
        /// </summary>
        private async void OnClaimSelectedClicked(object obj)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            //Open motives popup
            var popup = new OptionSelectionPopup();
            popup.Animation = new ScaleAnimation
            {
                PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right,
                PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left
            };
            popup.CloseWhenBackgroundIsClicked = false;
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup);
            IsBusy = false;

        }

        /// <summary>
        /// Shows a two-button chooser labelled for camera and gallery. The confirm handler and the
        /// close handler are passed through, and codeOb carries the photo slot index so the chosen
        /// handler knows which slot to fill.
        /// </summary>
        async Task OpenSelectPopup(string text = null, EventHandler<object> ConfirmEvent = null,
             EventHandler<object> CloseEvent = null, string codeOb = null)
        {

            var popup = new SelectOptionPopup(text, ConfirmEvent, CloseEvent, "TOMAR FOTO", "ABRIR GALERIA", codeOb);
            popup.Animation = new ScaleAnimation
            {
                PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right,
                PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left
            };
            popup.CloseWhenBackgroundIsClicked = true;
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup);

        }

        async void OnSelectorClicked(object obj)
        {
            string codeObj = obj.ToString();
            // The command parameter is the slot index as text ("0" to "2"). Confirm is routed to
            // taking a photo and close to picking from the gallery.
            await OpenSelectPopup("Elija una opción", Pr_TakePhoto, Pr_SelectPhoto, codeObj);

        }

        void Pr_SelectPhoto(object sender, object e)
        {
            OnUploadPhotoClicked(e);
        }
        void Pr_TakePhoto(object sender, object e)
        {
            OnTakePhotoClicked(e);
        }

        /// <summary>
        /// The parameter is the slot index as text, and an unparsable value makes int.Parse throw.
        /// The index is also used as the list position, so it must be below Imagenes.Count or
        /// RemoveAt throws. Indexes other than 0, 1 and 2 change nothing.
        /// </summary>
        public void OnDeleteImageClicked(object e)
        {
            var positionDeleted = int.Parse(e.ToString());
            switch (positionDeleted)
            {
                case 0:
                    {
                        PublicClaimModel.Imagenes.RemoveAt(positionDeleted);
                        HasPhoto1 = false;
                        PhotoPath1 = string.Empty;
                        FixImagesPisitions(positionDeleted);
                        break;
                    }
                case 1:
                    {
                        PublicClaimModel.Imagenes.RemoveAt(positionDeleted);
                        HasPhoto2 = false;
                        PhotoPath2 = string.Empty;
                        FixImagesPisitions(positionDeleted);
                        break;
                    }
                case 2:
                    {
                        PublicClaimModel.Imagenes.RemoveAt(positionDeleted);
                        HasPhoto3 = false;
                        PhotoPath3 = string.Empty;
                        FixImagesPisitions(positionDeleted);
                        break;
                    }
            }
        }

        /// <summary>
        /// Shifts the on-screen slots left after a removal so they follow the compacted Imagenes
        /// list. Worked example: with photos in slots 0, 1 and 2, deleting 0 leaves a count of 2,
        /// so slot 1 takes the path from slot 2, slot 2 takes the path from slot 3, and slot 3 is
        /// cleared. A count of 0 or 3 moves nothing. Validity is then recomputed.
        /// </summary>
        void FixImagesPisitions(int position)
        {
            switch (PublicClaimModel.Imagenes.Count)
            {
                case 1:
                    {
                        // One image is left: the remaining path from slot 2 or slot 3 moves into
                        // slot 1, and that source slot is hidden.
                        if (HasPhoto2 && !String.IsNullOrEmpty(PhotoPath2))
                        {
                            PhotoPath1 = PhotoPath2;
                            HasPhoto2 = false;
                        }
                        else if (HasPhoto3 && !String.IsNullOrEmpty(PhotoPath3))
                        {
                            PhotoPath1 = PhotoPath3;
                            HasPhoto3 = false;
                        }
                        HasPhoto1 = true;
                        break;
                    }
                case 2:
                    {
                        if (position == 0)
                        {
                            PhotoPath1 = PhotoPath2;
                            HasPhoto1 = true;
                            PhotoPath2 = PhotoPath3;
                            PhotoPath3 = null;
                            HasPhoto3 = false;
                        }
                        else if (position == 1)
                        {
                            PhotoPath2 = PhotoPath3;
                            HasPhoto2 = true;
                            PhotoPath3 = null;
                            HasPhoto3 = false;
                        }
                        else
                        {
                            PhotoPath3 = null;
                            HasPhoto3 = false;
                        }

                        break;
                    }
                default:
                    break;
            }
            CheckValidSteps();
        }

        public double StepContentHeight
        {
            get => _stepContentHeight;
            set => SetProperty(ref _stepContentHeight, value);
        }
        public Label MotiveLabel
        {
            get => _motiveLabel;
            set => SetProperty(ref _motiveLabel, value);
        }

        public bool MotiveChecked
        {
            get => _motiveChecked;
            set => SetProperty(ref _motiveChecked, value);
        }

        public CustomMap Mapa { get; set; }

        public PublicClaimFormalityModel PublicClaimModel
        {
            get => _publicClaimModel;
            set => SetProperty(ref _publicClaimModel, value);
        }
        public Position MapInitialPosition
        {
            get => _mapInitialPosition;
            set => SetProperty(ref _mapInitialPosition, value);
        }
        public bool SetLocationButtonEnabled
        {
            get => _setLocationButtonEnabled;
            set => SetProperty(ref _setLocationButtonEnabled, value);
        }
        public bool ShowStep1
        {
            get => _showStep1;
            set => SetProperty(ref _showStep1, value);
        }

        public string ImageButtonGps
        {
            get => _imageButtonGps;
            set => SetProperty(ref _imageButtonGps, value);
        }

        public bool IsValidStep1
        {
            get => _isValidStep1;
            set => SetProperty(ref _isValidStep1, value);
        }
        public bool ShowStep2
        {
            get => _showStep2;
            set => SetProperty(ref _showStep2, value);
        }
        public bool IsValidStep2
        {
            get => _isValidStep2;
            set => SetProperty(ref _isValidStep2, value);
        }
        public bool ShowStep3
        {
            get => _showStep3;
            set => SetProperty(ref _showStep3, value);
        }
        public bool IsValidStep3
        {
            get => _isValidStep3;
            set => SetProperty(ref _isValidStep3, value);
        }

        #region Callbacks

        /// <summary>
        /// Camera path for a slot. The photo is taken only once CheckPermissionsCamera returns
        /// true; otherwise the tap does nothing more.
        /// </summary>
        public async void OnTakePhotoClicked(object e)
        {
            int code = int.Parse(e.ToString());
            bool cameraApproved = await CheckPermissionsCamera();
            if (cameraApproved)
                await TakePhotoAsync(code);
        }

        public bool HasPhoto1
        {
            get => _hasPhoto1;
            set => SetProperty(ref _hasPhoto1, value);
        }

        public bool HasPhoto2
        {
            get => _hasPhoto2;
            set => SetProperty(ref _hasPhoto2, value);
        }
        public bool HasPhoto3
        {
            get => _hasPhoto3;
            set => SetProperty(ref _hasPhoto3, value);
        }

        public string PhotoPath1
        {
            get => _photoPath1;
            set => SetProperty(ref _photoPath1, value);
        }
        public string PhotoPath2
        {
            get => _photoPath2;
            set => SetProperty(ref _photoPath2, value);
        }
        public string PhotoPath3
        {
            get => _photoPath3;
            set => SetProperty(ref _photoPath3, value);
        }

        /// <summary>
        /// On Android 13 and later it first checks media-image read access through the platform
        /// service. If that access is missing, it requests it and returns false, so the user has to
        /// tap again after granting. It then returns true when the camera is already granted and
        /// the media flag holds. Otherwise it requests the camera: only a Denied answer shows an
        /// alert and returns false, and any other status returns true.
        /// </summary>
        async Task<bool> CheckPermissionsCamera()
        {
            if (DeviceInfo.Platform == DevicePlatform.Android && DeviceInfo.Version.Major >= 13)
            {
                var service = DependencyService.Get<IPermissionRequesterService>();
                PermissionMediaServiceGranted = service.CheckReadMediaImages();

                if (!PermissionMediaServiceGranted)
                {
                    service.RequestReadMediaImages();
                    return false;
                }
            }

            var status = await Permissions.CheckStatusAsync<Permissions.Camera>();
            if (status == PermissionStatus.Granted && PermissionMediaServiceGranted)
                return true;

            var request = await Permissions.RequestAsync<Permissions.Camera>();
            if (request == PermissionStatus.Denied)
            {
                AlertConfig alert = new AlertConfig()
                {
                    Title = "Permiso denegado ",
                    Message = "La aplicación necesita los permisos para la cámara",
                    OkText = "Ok",
                    AndroidStyleId = Preferences.Get("alertDialogCustom", 0)
                };
                await _userDialogs.AlertAsync(alert);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Takes the platform's permission results and sets the media flag true only when
        /// READ_MEDIA_IMAGES appears with value 0, which is Android's granted code. An empty
        /// dictionary or a denial leaves the flag false.
        /// </summary>
        internal void RequestPermissionsResult(Dictionary<string, int> permissions)
        {
            PermissionMediaServiceGranted = false;
            foreach (var entry in permissions)
            {
                if (entry.Key == "android.permission.READ_MEDIA_IMAGES" && entry.Value == 0)
                {
                    PermissionMediaServiceGranted = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Gallery path for a slot. Only an explicit Denied media status stops it; any other status
        /// goes on to the picker.
        /// </summary>
        public async void OnUploadPhotoClicked(object e)
        {
            int code = int.Parse(e.ToString());
            var status = await Permissions.CheckStatusAsync<Permissions.Media>();
            if (status == PermissionStatus.Denied)
            {
                await _userDialogs.AlertAsync("Se ha denegado el acceso a la galería");
                return;
            }
            await TakePhotoAsync(code, true);
        }

        /// <summary>
        /// Runs the picker or the camera on the main thread, as the media APIs need. Each failure
        /// is reported to App Center and shown as one of three messages: feature unsupported,
        /// permission refused, or any other error.
        /// </summary>
        async Task TakePhotoAsync(int position, bool upload = false)
        {
            try
            {
                FileResult photo;

                if (upload)
                {
                    photo = await Device.InvokeOnMainThreadAsync(async () => await MediaPicker.PickPhotoAsync());
                }
                else
                {
                    photo = await Device.InvokeOnMainThreadAsync(async () => await MediaPicker.CapturePhotoAsync());
                }
                await LoadPhotoAsync(photo, position);
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                Crashes.TrackError(fnsEx);
                await _userDialogs.AlertAsync("Esta funcionalidad no está soportada en su dispositivo");
            }
            catch (PermissionException pEx)
            {
                Crashes.TrackError(pEx);
                await _userDialogs.AlertAsync("Se denegó un permiso requerido para esta funcionalidad");
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await _userDialogs.AlertAsync("Ocurrió un error inesperado al intentar completar esta acción");
            }
        }

        /// <summary>
        /// A null result means the user cancelled, so nothing changes.
        /// </summary>
        async Task LoadPhotoAsync(FileResult photo, int position)
        {
            // canceled
            if (photo == null)
            {
                return;
            }
            // save the file into local storage
            photo.FileName = $"{position}-{DateTime.Now.Millisecond}.jpg";
            // The photo is copied into the app cache, and CheckAndSavePhoto later reads from this
            // copy.
            var newFile = System.IO.Path.Combine(FileSystem.CacheDirectory, photo.FileName);

            using (var stream = await photo.OpenReadAsync())
            using (var newStream = File.OpenWrite(newFile))
                await stream.CopyToAsync(newStream);

            MultipartFormDataContent content = new System.Net.Http.MultipartFormDataContent();

            content.Add(new StreamContent(await photo.OpenReadAsync()), "file", photo.FileName);
            // CheckAndSavePhoto is async void and is not awaited, so this method returns before
            // the image is stored.
            CheckAndSavePhoto(newFile, photo, position);
        }

        /// <summary>
        /// Downsamples the cached file (1024) and re-encodes it as JPEG at quality 80. The bytes go
        /// into base64, and the result lands in the slot given by position.
        /// </summary>
        async void CheckAndSavePhoto(string newFile, FileResult photo, int position)
        {
            try
            {
                var stream = await ImageService.Instance.LoadFile(newFile).DownSample(1024).AsJPGStreamAsync(80);
                byte[] imageBytes = new byte[stream.Length];
                await stream.ReadAsync(imageBytes, 0, (int)stream.Length);
                var base64strValue = System.Convert.ToBase64String(imageBytes);

                ImagenBase64Model img = new ImagenBase64Model { ImageBase64 = base64strValue };
                int total = PublicClaimModel.Imagenes.Count;

                switch (position)
                {
                    case 0:
                        {
                            HasPhoto1 = true;
                            PhotoPath1 = newFile;
                            // When the slot index equals the list length, the image is appended;
                            // otherwise the image at that index is replaced. With an empty list,
                            // slot 0 appends; with three images, retaking slot 1 replaces index 1.
                            if (total == position)
                            {
                                PublicClaimModel.Imagenes.Add(img);
                            }
                            else
                            {
                                PublicClaimModel.Imagenes[position] = img;
                            }
                            break;
                        }
                    case 1:
                        {
                            PhotoPath2 = newFile;
                            HasPhoto2 = true;
                            if (total == position)
                            {
                                PublicClaimModel.Imagenes.Add(img);
                            }
                            else
                            {
                                PublicClaimModel.Imagenes[position] = img;
                            }
                            break;
                        }

                    case 2:
                        {
                            PhotoPath3 = newFile;
                            HasPhoto3 = true;
                            if (total == position)
                            {
                                PublicClaimModel.Imagenes.Add(img);
                            }
                            else
                            {
                                PublicClaimModel.Imagenes[position] = img;
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await _userDialogs.AlertAsync("Ocurrió un error inesperado al intentar completar esta acción");
            }
            // Runs after success or failure, so the step flags always reflect the current list.
            CheckValidSteps();
        }

        /// <summary>
        /// When disap is false, stores the current map centre in the claim as strings and marks
        /// step 1 valid directly, without checking the motive. The next CheckValidSteps call
        /// recomputes step 1 with the motive included.
        /// </summary>
        public void OnSetLocationClicked(bool disap = false)
        {
            if (!disap)
            {
                PublicClaimModel.Latitud = MapInitialPosition.Latitude.ToString();
                PublicClaimModel.Longitud = MapInitialPosition.Longitude.ToString();
                IsValidStep1 = true;
            }
        }

        /// <summary>
        /// Moves the map to the device location within a 0.3-mile radius and clears
        /// FirstPositionSet. A null location changes nothing, and errors are only reported to App
        /// Center, with no alert.
        /// </summary>
        async void OnGPSClicked(object obj)
        {
            try
            {
                var location = await _getLocation.Invoke();
                if (location != null)
                {
                    MapInitialPosition = new Position(location.Latitude, location.Longitude);
                    FirstPositionSet = false;
                    Mapa.MoveToRegion(MapSpan.FromCenterAndRadius(MapInitialPosition, Distance.FromMiles(0.3)));
                }
            }
            catch (Exception exception)
            {
                Crashes.TrackError(exception);
            }
        }

        /// <summary>
        /// The confirmation popup opens only when all three steps are valid. The busy flag blocks
        /// repeated taps while the popup is pushed.
        /// </summary>
        async void OnConfirmClicked(object obj)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            if (IsValidStep3)
            {
                //Open confirm popup
                await OpenConfirmPopup(PublicClaimModel);

            }

            IsBusy = false;

        }
        void OnNextClicked(object obj)
        {
            _actualPage++;
            UpdateActualStep();
        }

        /// <summary>
        /// Hides every step and then shows exactly one. For example, "previous" from page 1 leaves
        /// _actualPage at 0, which still shows step 1, and a later "next" returns it to 1.
        /// </summary>
        void UpdateActualStep()
        {
            ShowStep1 = false;
            ShowStep2 = false;
            ShowStep3 = false;

            switch (_actualPage)
            {
                case 1:
                    {
                        ShowStep1 = true;
                        break;
                    }
                case 2:
                    {
                        ShowStep2 = true;
                        break;
                    }
                case 3:
                    {
                        ShowStep3 = true;
                        break;
                    }
                default:
                    ShowStep1 = true;
                    break;
            }
        }

        void OnPreviousClicked(object obj)
        {
            _actualPage--;
            UpdateActualStep();
        }

        /// <summary>
        /// Chained rules: step 1 needs latitude, longitude and motive; step 2 also needs at least
        /// one image; step 3 also needs a comment that is not whitespace.
        /// </summary>
        public void CheckValidSteps()
        {
            IsValidStep1 = PublicClaimModel != null && !String.IsNullOrEmpty(PublicClaimModel.Latitud) && !String.IsNullOrEmpty(PublicClaimModel.Longitud) && !String.IsNullOrEmpty(PublicClaimModel.Motive);
            IsValidStep2 = IsValidStep1 && PublicClaimModel.Imagenes.Count > 0;
            IsValidStep3 = IsValidStep2 && !String.IsNullOrWhiteSpace(PublicClaimModel.Comentarios);
        }

        #endregion

        /// <summary>
        /// Runs each time the page appears. It creates a new cancellation source for submission and
        /// recentres the map on the default position. It also subscribes to motive selection
        /// messages, and each message sets the motive, updates MotiveLabel (which must already be
        /// set) and recomputes validity.
        /// </summary>
        internal void OnAppearing()
        {
            CancellationTokenSource = new System.Threading.CancellationTokenSource();

            MapInitialPosition = InitialPosition;
            Mapa.MoveToRegion(MapSpan.FromCenterAndRadius(MapInitialPosition, Distance.FromMiles(0.3)));
            FirstPositionSet = true;

            MessagingCenter.Subscribe<GenericMessage, ClaimFormalityModel>(this, "ClaimTypeSelected", (sender, args) =>
            {
                PublicClaimModel.Motive = args.Motive;
                MotiveChecked = true;
                MotiveLabel.Text = args.Description;
                MotiveLabel.TextColor = Color.Black;
                CheckValidSteps();

            });

        }

        /// <summary>
        /// The confirm handler starts PostAddClaim without awaiting it, so the popup's confirm does
        /// not wait for the server.
        /// </summary>
        async Task OpenConfirmPopup(PublicClaimFormalityModel newClaim)
        {
            var popup = new ConfirmPopup("Al presionar el botón \"CONFIRMAR\", va a generar un RECLAMO EN VIA PÚBLICA.");
            popup.Animation = new ScaleAnimation
            {
                PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right,
                PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left
            };
            popup.CloseWhenBackgroundIsClicked = false;
            popup.OnConfirmEvent += (object sender, object e) => { PostAddClaim(newClaim); };
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup);
        }

        /// <summary>
        /// Submits only when a user is signed in. Success requires IsSuccess, non-null Data and
        /// Data.IsNew; the returned number is then stored on the claim and its success text is
        /// shown, with navigation back when that popup closes. On failure the default message is
        /// used unless the result carries a first error or a first message. A null result shows
        /// nothing.
        /// </summary>
        public async Task PostAddClaim(PublicClaimFormalityModel claimFormalityModel)
        {
            if (IsBusy)
                return;
            IsBusy = true;

            if (App.ActualUser != null)
            {
                var result = await _postAddPublicClaim.Invoke(CancellationTokenSource.Token, claimFormalityModel);
                if (result != null)
                {
                    if (result.IsSuccess && result.Data != null && result.Data.IsNew)
                    {
                        claimFormalityModel.Number = result.Data.Number;

                        string newClaimResultText = claimFormalityModel.SuccesMessageResult;

                        await OpenResultPopup(newClaimResultText, true);
                        TelemetryHelper.Beat(this, "BTN_RECLAMO_NUEVO_VIA_PUBLICA", App.ActualUser.Email ?? "");

                    }
                    else
                    {
                        TelemetryHelper.Beat(this, "BTN_GENERAR_CONFIRMAR_FRACASO_VIA_PUBLICA", App.ActualUser.Email ?? "");
                        string errorMessage = " Para realizar este reclamo, debe comunicarse al 0800 555 0199";
                        if (result.Errors != null && result.Errors.Any())
                        {
                            errorMessage = result.Errors.First().Message;
                        }
                        else if (result.Messages != null && result.Messages.Any())
                        {
                            errorMessage = result.Messages.First();
                        }
                        await OpenResultPopup(errorMessage);

                    }
                }
            }

            IsBusy = false;

        }

        /// <summary>
        /// finishOperation is true when the text contains the phone number from the default failure
        /// message, which is the case when no server error or message replaced it. For a success
        /// result, closing the popup navigates back with the ".." route.
        /// </summary>
        async Task OpenResultPopup(string message, bool navigateBackOnClose = false)
        {
            bool finishOperation = message.Contains("0800 555 0199");
            var popup = new ResultPopup(message, finishOperation);
            popup.Animation = new ScaleAnimation
            {
                PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right,
                PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left
            };
            popup.CloseWhenBackgroundIsClicked = false;
            if (navigateBackOnClose)
            {
                popup.OnCloseEvent += async (object sender, object e) => { await _routingService.NavigateTo(".."); };
            }

            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup);
        }


    }
}
