using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UseCases.Notification;
using RennoVik.Core.Entities.Extensions;
using RennoVik.Core.Entities.Filters;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RennoVik.App.UI.Notifications.ViewModels
{
	public class NotificationsViewModel : BaseViewModel
	{
		private IRoutingService _routingService;
		private SearchNotifications _searchNotifications;
		private DeleteNotification _deleteNotification;
		public Command NotificationDetailCommand { get; }
		public Command DeleteCommand { get; }

		public NotificationsViewModel(SearchNotifications searchNotifications, IRoutingService routingService, DeleteNotification deleteNotification) : base(false)
		{
			Notifications = new ObservableCollection<MelvanixMensajeExtension>();
			NotificationDetailCommand = new Command<int>(NotificationDetailClicked);
			DeleteCommand = new Command<int>(DeleteSwiped);

			_searchNotifications = searchNotifications;
			ViewNameTelemetryInternal = "ESTADO_SERVICIO";
			_routingService = routingService;
			_deleteNotification = deleteNotification;
		}

		ObservableCollection<MelvanixMensajeExtension> _notifications;
		public ObservableCollection<MelvanixMensajeExtension> Notifications
		{
			get => _notifications;
			set => SetProperty(ref _notifications, value);
		}

		bool _tieneSinLeer;
		public bool TieneSinLeer
		{
			get => _tieneSinLeer;
			set => SetProperty(ref _tieneSinLeer, value);
		}

		string _sinLeerLabel;
		public string SinLeerLabel
		{
			get => _sinLeerLabel;
			set => SetProperty(ref _sinLeerLabel, value);
		}

		// Metodo que obtiene de la api y conforma la lista de notificaciones del usuario.
		private async Task GetNotifications()
		{
			if (IsBusy)
				return;

			IsBusy = true;
			try
			{
				var response = await _searchNotifications.Invoke(CancellationTokenSource.Token, App.ActualUser);
				if (response is not null && response.IsSuccess && response.Data is not null && response.Data.Any())
				{
					Notifications = new ObservableCollection<MelvanixMensajeExtension>(response.Data);
					TieneSinLeer = Notifications.Any(x => x.Leido == false);
					var sinLeer = Notifications.Where(x => x.Leido == false).Count();
					SinLeerLabel = TieneSinLeer ? $"{sinLeer} SIN LEER" : string.Empty;
				}
			}
			catch (Exception ex)
			{
				Crashes.TrackError(ex);
			}
			finally
			{
				IsBusy = false;
			}
		}

		private async void NotificationDetailClicked(int notificationId)
		{
			if (IsBusy)
				return;

			IsBusy = true;
			await _routingService.NavigateTo($"notificationdetail?notificacionId={Convert.ToInt32(notificationId)}");
			IsBusy = false;
		}

		private async void DeleteSwiped(int obj)
		{
			NotificacionFiltro filter = new NotificacionFiltro { MensajeId = obj };
			var result = await _deleteNotification.Invoke(CancellationTokenSource.Token, filter);
			await GetNotifications().ConfigureAwait(false);
		}

		internal void OnAppearing()
		{
			CancellationTokenSource = new CancellationTokenSource();
			GetNotifications().ConfigureAwait(false);
		}
	}
}
