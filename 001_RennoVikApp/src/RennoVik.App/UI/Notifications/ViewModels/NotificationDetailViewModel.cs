/*
 * Shows one notification out of the user's full list and lets the user page through the list in a
 * loop, delete the shown entry, or run its action. The route sets NotificacionId. OnAppearing then
 * loads the list through GetNotification, picks the matching entry and stores its position in
 * _actualIndex, which the next, previous and delete handlers move around the in-memory collection.
 * Each notification put on screen is marked read locally and on the server, and on success
 * UpdateNotificationsCount refreshes the user's counters and broadcasts them. The handlers share
 * IsBusy, so a tap that arrives while another runs returns early.
 */
using RennoVik.App.Domain.Common;
using RennoVik.App.Framework.Behavior;
using RennoVik.App.Framework.Helpers;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UseCases.Account;
using RennoVik.App.UseCases.MyUnits;
using RennoVik.App.UseCases.Notification;
using RennoVik.Core.Entities;
using RennoVik.Core.Entities.Enums;
using RennoVik.Core.Entities.Extensions;
using RennoVik.Core.Entities.Filters;
using RennoVik.Core.Entities.Notification;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RennoVik.App.UI.Notifications.ViewModels
{
	/// <summary>
	/// Shell fills NotificacionId from the notificacionId route parameter, and GetNotification uses
	/// it to choose which entry to show.
	/// </summary>
	[QueryProperty(nameof(NotificacionId), "notificacionId")]
	public class NotificationDetailViewModel : BaseViewModel
	{
		IRoutingService _routingService;
		private DeleteNotification _deleteNotification;
		private SearchNotifications _searchNotifications;
		private UpdateNotificationState _updateNotificationState;
		private GetUnit _getUnit;
		private UpdateActualUser _updateActualUser;
		private GetNotifications _getNotifications;
		public Command NextNotificationCommand { get; }
		public Command PreviousNotificationCommand { get; }
		public Command ActionCommand { get; }
		public Command DeleteCommand { get; }
		public StaticProperiesHelper StaticProperiesHelperInstance = StaticProperiesHelper.Instance;

		/// <summary>
		/// In-memory list that paging walks; GetNotification replaces it whole and OnDeleteClicked
		/// shrinks it.
		/// </summary>
		ObservableCollection<MelvanixMensajeExtension> notifications;
		/// <summary>
		/// Cached count used as the wrap bound by paging; it is set after loading and after each
		/// delete.
		/// </summary>
		int _totalNotificaciones;
		string _notificacionId;
		bool _tieneImagen;
		bool _moreThanOneMessage;
		bool _haveAction;
		bool _notificacionNoExiste;
		public NotificationDetailViewModel(IRoutingService routingService, SearchNotifications searchNotifications, UpdateNotificationState updateNotificationState, DeleteNotification deleteNotification, GetUnit getUnit, UpdateActualUser updateActualUser, GetNotifications getNotifications)
		{
			_routingService = routingService;
			_searchNotifications = searchNotifications;
			_updateNotificationState = updateNotificationState;
			_deleteNotification = deleteNotification;
			_getUnit = getUnit;
			_updateActualUser = updateActualUser;
			_getNotifications = getNotifications;
			NextNotificationCommand = new Command(OnNextClicked);
			DeleteCommand = new Command<int>(OnDeleteClicked);
			PreviousNotificationCommand = new Command(OnPreviousClicked);
			ActionCommand = new Command(OnActionClicked);
			notifications = new ObservableCollection<MelvanixMensajeExtension>();
			// Gives bindings a non-null object to read before GetNotification replaces it.
			Notificacion = new MelvanixMensajeExtension();
		}

		/// <summary>
		/// ValorInt1 holds the action type and ValorVarchar2 its argument, which is either a link
		/// or a unit number.
		/// </summary>
		private async void OnActionClicked(object obj)
		{
			try
			{
				if (IsBusy)
					return;

				IsBusy = true;
				if (Notificacion.ValorInt1.HasValue && Notificacion.ValorInt1.Value != NotificacionAccionTipoEnum.SinAccion.Value)
				{
					// External links open in the system browser and end the handler; if opening
					// throws, the error is logged and the code falls through to the route lookup.
					if (Notificacion.ValorInt1.Value == NotificacionAccionTipoEnum.EnlaceExterno.Value && !string.IsNullOrEmpty(Notificacion.ValorVarchar2))
					{
						try
						{
							await Browser.OpenAsync(Notificacion.ValorVarchar2, BrowserLaunchMode.SystemPreferred);
							return;
						}
						catch (Exception ex)
						{
							Crashes.TrackError(ex);
						}
					}

					var resultString = MessageRouteHelper.GetAction(Notificacion.ValorInt1.Value);
					if (!string.IsNullOrEmpty(Notificacion.ValorVarchar2))
					{
						// When the argument names a unit other than the selected one, that unit is
						// fetched, saved as the user's selection and announced, so the target page
						// opens for it; a non-numeric value makes Convert.ToInt64 throw, and the
						// outer catch logs it without navigating.
						if (App.ActualUser.SelectedUnit is not null && App.ActualUser.SelectedUnit.Numero.ToString() != Notificacion.ValorVarchar2)
						{
							var result = await _getUnit.Invoke(CancellationTokenSource.Token, Convert.ToInt64(Notificacion.ValorVarchar2));
							if (result is not null && result.IsSuccess && result.Data is not null)
							{
								App.ActualUser.SelectedUnit = result.Data;
								_updateActualUser.Invoke(App.ActualUser);
								MessagingCenter.Send(new GenericMessage(), "UpdateSelectedUnit");
							}
						}
					}

					if (!string.IsNullOrEmpty(resultString))
					{
						// A route containing "///" is an absolute Shell route, so the stack is
						// cleared to the root before navigating.
						if (resultString.Contains(@"///"))
						{
							await Shell.Current.Navigation.PopToRootAsync();
						}

						await _routingService.NavigateTo(resultString);
					}
				}
			}
			catch (Exception ex)
			{
				Crashes.TrackError(ex);
			}
			finally
			{
				// Runs on every exit, including the early return after the browser opens, so the
				// command is never left blocked.
				IsBusy = false;
			}
		}

		/// <summary>
		/// Position of Notificacion inside notifications.
		/// </summary>
		int _actualIndex { get; set; }

		public string NotificacionId
		{
			get => _notificacionId;
			set => SetProperty(ref _notificacionId, value);
		}

		public bool TieneImagen
		{
			get => _tieneImagen;
			set => SetProperty(ref _tieneImagen, value);
		}

		public bool MoreThanOneMessage
		{
			get => _moreThanOneMessage;
			set => SetProperty(ref _moreThanOneMessage, value);
		}

		public bool HaveAction
		{
			get => _haveAction;
			set => SetProperty(ref _haveAction, value);
		}

		public bool NotificacionNoExiste
		{
			get => _notificacionNoExiste;
			set => SetProperty(ref _notificacionNoExiste, value);
		}

		MelvanixMensajeExtension _notificacion;
		public MelvanixMensajeExtension Notificacion
		{
			get => _notificacion;
			set => SetProperty(ref _notificacion, value);
		}

		/// <summary>
		/// Runs as fire-and-forget async void, so callers continue before the server replies; the
		/// counters refresh only if the update succeeds.
		/// </summary>
		private async void SetNotificationAsReaded()
		{
			List<int?> mensajeIds = new List<int?>
			{
				Notificacion.MensajeId.Value
			};

			NotificacionEstadoActualizar notificacionEstadoActualizar = new NotificacionEstadoActualizar
			{
				Leido = true,
				MensajeIds = mensajeIds,
				UsuarioId = App.ActualUser.UserId,
			};

			var response = await _updateNotificationState.Invoke(CancellationTokenSource.Token, notificacionEstadoActualizar);
			if (response is not null && response.IsSuccess)
			{
				await UpdateNotificationsCount();
			}
		}

		/// <summary>
		/// obj is the MensajeId to delete, and the item removed locally is the one at _actualIndex.
		/// Example: with 3 items at index 1, the count drops to 2, the index moves to 0, and
		/// OnNextClicked shows index 1, the entry that followed the deleted one.
		/// </summary>
		private async void OnDeleteClicked(int obj)
		{
			NotificacionFiltro filter = new NotificacionFiltro { MensajeId = obj };
			var result = await _deleteNotification.Invoke(CancellationTokenSource.Token, filter);
			if (result is not null && result.IsSuccess)
			{
				notifications.RemoveAt(_actualIndex);
				_totalNotificaciones = notifications.Count();
				if (_totalNotificaciones > 1)
				{
					MoreThanOneMessage = true;
				}

				_actualIndex = _actualIndex > 0 ? _actualIndex - 1 : 0;
				// Once the index has been clamped this is true only for an empty list, which
				// closes the modal page.
				if (_totalNotificaciones == _actualIndex && _totalNotificaciones == 0)
				{
					await _routingService.GoBackModal();
				}
				else
				{
					OnNextClicked(obj);
				}
			}
		}

		// Paginacion manual
		private void OnPreviousClicked(object obj)
		{
			if (IsBusy)
				return;

			IsBusy = true;
			if (_actualIndex == 0)
			{
				Notificacion = notifications[_totalNotificaciones - 1];
				_actualIndex = _totalNotificaciones - 1;
			}
			else
			{
				Notificacion = notifications[_actualIndex - 1];
				_actualIndex = _actualIndex - 1;
			}
			Notificacion.Leido = true;
			ShowActionAndImage();
			SetNotificationAsReaded();
			IsBusy = false;
		}

		private void OnNextClicked(object obj)
		{
			if (IsBusy)
				return;

			IsBusy = true;
			// Steps forward and wraps around: with 3 items the order is 0→1, 1→2, 2→0.
			// NotificacionId is updated on every step so it stays in sync with the entry on
			// screen.
			if (_actualIndex == 0 && _totalNotificaciones > 1)
			{
				Notificacion = notifications[1];
				NotificacionId = Notificacion.MensajeId.ToString();
				_actualIndex = 1;
			}
			else
			{
				if (_actualIndex + 1 == _totalNotificaciones)
				{
					Notificacion = notifications[0];
					NotificacionId = Notificacion.MensajeId.ToString();
					_actualIndex = 0;
				}
				else
				{
					Notificacion = notifications[_actualIndex + 1];
					NotificacionId = Notificacion.MensajeId.ToString();
					_actualIndex = _actualIndex + 1;
				}
			}
			Notificacion.Leido = true;
			ShowActionAndImage();
			SetNotificationAsReaded();
			IsBusy = false;
		}

		public async void OnAppearing()
		{
			// A new token source on each appearance; every later server call on this page uses it.
			CancellationTokenSource = new CancellationTokenSource();
			await GetNotification().ConfigureAwait(false);															  
		}



		// El botón de acción y la imagen siguen a la notificación mostrada.
		private void ShowActionAndImage()
		{
			// ValorVarchar1 holds the image; an action counts only when its type is present and is
			// not SinAccion.
			HaveAction = Notificacion.ValorInt1.HasValue && Notificacion.ValorInt1.Value != NotificacionAccionTipoEnum.SinAccion.Value;
			TieneImagen = !string.IsNullOrEmpty(Notificacion.ValorVarchar1);
		}

		// Metodo que obtiene de la api y conforma la lista de notificaciones del usuario.
		private async Task GetNotification()
		{
			if (IsBusy)
				return;

			IsBusy = true;
			try
			{
				// Fetches the whole list for the current user; the chosen id is looked up locally
				// afterwards.
				var response = await _searchNotifications.Invoke(CancellationTokenSource.Token, App.ActualUser);
				if (response is not null && response.IsSuccess && response.Data is not null)
				{
					notifications = new ObservableCollection<MelvanixMensajeExtension>(response.Data);
					// A null NotificacionId converts to 0, so the lookup then finds nothing unless
					// some MensajeId is 0.
					Notificacion = notifications.Where(c => c.MensajeId == Convert.ToInt32(NotificacionId)).FirstOrDefault();
					NotificacionNoExiste = Notificacion is null;
					if (!NotificacionNoExiste)
					{
						Notificacion.Leido = true;
						ShowActionAndImage();
						_totalNotificaciones = notifications.Count();
						if (_totalNotificaciones > 1)
						{
							MoreThanOneMessage = true;
						}

						// Finds the same entry by comparing ids as strings, giving the starting
						// point for paging.
						_actualIndex = notifications.FindIndex(x => x.MensajeId.ToString() == NotificacionId);
						SetNotificationAsReaded();
					}
					else
					{
						///Si la pagina estaba abierta al borrar la notificacion quedaba la propiedad en false
						///por eso restauro la informacion del usuario
						await UpdateNotificationsCount();
					}
				}
			}
			catch (Exception ex)
			{
				Crashes.TrackError(ex);
			}
			// Reset after the catch, so a failed load does not leave the handlers blocked.
			IsBusy = false;
		}


		/// <summary>
		/// Recupero la info del usuario, la guarda en el objeto y manda el mensaje para que la actualice
		/// </summary>
		/// <returns></returns>
		private async Task UpdateNotificationsCount()
		{
			try
			{
				if (App.ActualUser is not null)
				{
					await _getNotifications.Invoke(new CancellationTokenSource().Token, App.ActualUser);
					_updateActualUser.Invoke(App.ActualUser);
					MessagingCenter.Send(new GenericMessage(), "UpdateNotificationCountBell", App.ActualUser.NotificationBell);
					MessagingCenter.Send(new GenericMessage(), "UpdateNotificationUnreaded", App.ActualUser.NotificationBell);
				}
			}
			catch (Exception ex)
			{
				Crashes.TrackError(ex);
			}
		}
	}
}
