/*
 * Reports an error to App Center Crashes, shows an awaited alert through Acr.UserDialogs, then
 * returns a value shaped for the caller's return type. Three families share that sequence.
 * HandleLogError returns default(T). HandleLogErrorOperation returns a failed OperationResult
 * holding the message as an Exception. HandleLogErrorForPaged returns a failed PagedResult holding
 * the message. Each family has an exception overload, where a null or empty message falls back to
 * a generic retry-later text, and a message-only overload that wraps the message in a new
 * Exception for reporting.
 */
using RennoVik.App.UseCases.Base.Interface;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using BRILATIA.Framework.Libreria.Comun;
using Xamarin.Essentials;

namespace RennoVik.App.UseCases.Base
{
    public class CustomLogger : ICustomLogger
    {
        private IUserDialogs _userDialogs;

        public CustomLogger(IUserDialogs userDialogs)
        {
            _userDialogs = userDialogs;
        }

        /// <summary>
        /// Use cases call this with T set to their own return type, so a catch block can simply
        /// return its result. For reference types such as OperationResult that value is null; for
        /// bool it is false.
        /// </summary>
        public async Task<T> HandleLogError<T>(Exception error, string message=null)
        {
            Crashes.TrackError(error);

            // The alert is awaited, so the caller resumes only once the user dismisses it.
            // AndroidStyleId comes from the alertDialogCustom preference, falling back to 0 when
            // nothing is stored.
            await _userDialogs.AlertAsync(new AlertConfig
            {
                Title = "Ha ocurrido un problema",
                OkText = "Aceptar",
                Message =string.IsNullOrEmpty(message)? "Ocurrió un problema al obtener los datos. Intente de nuevo mas tarde.":message,
                AndroidStyleId = Preferences.Get("alertDialogCustom", 0)
            });
            return default;
        }

        /// <summary>
        /// The message serves as both the reported error and the alert text, without the fallback
        /// text that the exception overload applies.
        /// </summary>
        public async Task<T> HandleLogError<T>(string message)
        {
            Crashes.TrackError(new Exception(message));
            await _userDialogs.AlertAsync(new AlertConfig
            {
                Title = "Ha ocurrido un problema",
                OkText = "Aceptar",
                Message = message,
                AndroidStyleId = Preferences.Get("alertDialogCustom", 0)
            });
            return default;
        }
        public async Task<OperationResult<T>> HandleLogErrorOperation<T>(Exception error, string message = null)
        {
            Crashes.TrackError(error);

            await _userDialogs.AlertAsync(new AlertConfig
            {
                Title = "Ha ocurrido un problema",
                OkText = "Aceptar",
                Message = string.IsNullOrEmpty(message) ? "Ocurrió un problema al obtener los datos. Intente de nuevo mas tarde." : message,
                AndroidStyleId = Preferences.Get("alertDialogCustom", 0)
            });
            // The fallback check is repeated so the Exception in Errors carries exactly the text
            // the user saw; for example, a null message puts the generic retry-later text in both
            // places.
            return new OperationResult<T>
            {
                IsSuccess = false,
                Errors = new List<Exception>
                {
                    new Exception(string.IsNullOrEmpty(message) ? "Ocurrió un problema al obtener los datos. Intente de nuevo mas tarde." : message)
                }
            };
        }


        public async Task<OperationResult<T>> HandleLogErrorOperation<T>(string message)
        {
            Crashes.TrackError(new Exception(message));
            await _userDialogs.AlertAsync(new AlertConfig
            {
                Title = "Ha ocurrido un problema",
                OkText = "Aceptar",
                Message = message,
                AndroidStyleId = Preferences.Get("alertDialogCustom", 0)
            });
            return new OperationResult<T>
            {
                IsSuccess = false,
                Errors = new List<Exception>
                {
                    new Exception(message)
                }
            };
        }

        public async Task<PagedResult<T>> HandleLogErrorForPaged<T>(Exception error, string message = null)
        {
            Crashes.TrackError(error);

            await _userDialogs.AlertAsync(new AlertConfig
            {
                Title = "Ha ocurrido un problema",
                OkText = "Aceptar",
                Message = string.IsNullOrEmpty(message) ? "Ocurrió un problema al obtener los datos. Intente de nuevo mas tarde." : message,
                AndroidStyleId = Preferences.Get("alertDialogCustom", 0)
            });

            // PagedResult carries the text in Message rather than in an Errors list.
            return new PagedResult<T>
            {
                IsSuccess = false,
                Message = string.IsNullOrEmpty(message) ? "Ocurrió un problema al obtener los datos. Intente de nuevo mas tarde." : message
            };
        }

        public async Task<PagedResult<T>> HandleLogErrorForPaged<T>(string message)
        {
            Crashes.TrackError(new Exception(message));
            await _userDialogs.AlertAsync(new AlertConfig
            {
                Title = "Ha ocurrido un problema",
                OkText = "Aceptar",
                Message = message,
                AndroidStyleId = Preferences.Get("alertDialogCustom", 0)
            });
            return new PagedResult<T>
            {
                IsSuccess = false,
                Message = message
            };
        }
    }
}
