/*
 * Loads consumption totals for the user's selected unit and turns them into a bar chart
 * configuration for the view. OnAppearing creates a fresh token source and starts BarcharInit.
 * BarcharInit calls GetConsumption, maps each entry's TotalConsumption and Period to a bar value
 * and a label, and publishes a single-dataset ChartViewConfig. GetConsumption also sets
 * ShowConsumption or ShowEmptyConsumption, depending on whether any data came back.
 */
using RennoVik.App.Domain.MyUnits;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UseCases.MyUnits;
using BRILATIA.Framework.Libreria.Comun;
using Microsoft.AppCenter.Crashes;
using Plugin.XamarinChartJS;
using Plugin.XamarinChartJS.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

namespace RennoVik.App.UI.Units.ViewModels
{
    public class ConsumptionsViewModel : BaseViewModel
    {
        #region Dependencies
        private GetConsumption _getConsumption;
        #endregion

        #region ViewProperties
        private bool _showEmptyConsumption;
        private bool _showConsumption;
        private double _chartContainerHeight;
        private ChartViewConfig _barChartConfig;
        #endregion

        #region Constructor
        public ConsumptionsViewModel(
            GetConsumption getConsumption) : base(false)
        {
            _getConsumption = getConsumption;
            CancellationTokenSource = new System.Threading.CancellationTokenSource();

            // The chart area is the device height minus 250; a height of 800 leaves 550.
            ChartContainerHeight = DeviceDisplayHeight - 250;
        }
        #endregion

        #region PublicProperties
        public bool ShowEmptyConsumption { get => _showEmptyConsumption; set => SetProperty(ref _showEmptyConsumption, value); }
        public bool ShowConsumption { get => _showConsumption; set => SetProperty(ref _showConsumption, value); }
        public double ChartContainerHeight { get => _chartContainerHeight; set => SetProperty(ref _chartContainerHeight, value); }
        public ChartViewConfig BarChartConfig { get => _barChartConfig; set => SetProperty(ref _barChartConfig, value); }
        #endregion

        #region Metodos publicos
        /// <summary>
        /// Obtiene la lista de consumos
        /// </summary>
        /// <returns></returns>
        public async Task<List<ConsumptionModel>> GetConsumption()
        {
            // An empty list is returned for a null or failed result, and in that case neither
            // visibility flag is set.
            List<ConsumptionModel> resultConsumption = new List<ConsumptionModel>();

            // App.ActualUser and its SelectedUnit must be set; the unit number is passed as a
            // string.
            OperationResult<List<ConsumptionModel>> response = await _getConsumption.Invoke(CancellationTokenSource.Token, App.ActualUser.SelectedUnit.Numero.ToString());
            if (response != null && response.IsSuccess)
            {
                if (response.Data != null && response.Data.Any())
                {
                    // These flags are only ever set to true here and are never reset.
                    ShowConsumption = true;
                    resultConsumption = response.Data;
                }
                else
                {
                    ShowEmptyConsumption = true;
                }
            }

            return resultConsumption;
        }
        #endregion

        #region Metodos privados
        /// <summary>
        /// Realiza la generación de la gráfica.
        /// </summary>
        /// <returns></returns>
        private async Task BarcharInit()
        {
            // The busy guard drops a second chart build started while one is running, e.g. from a
            // quick re-appearance.
            if (IsBusy)
                return;

            IsBusy = true;

            List<int> dataSetData = new List<int>();
            List<string> labels = new List<string>();

            try
            {
                foreach (ConsumptionModel consumBar in await GetConsumption().ConfigureAwait(false))
                {
                    // Values and labels are added in step, so each total stays aligned with its
                    // period in the order the service returned them.
                    dataSetData.Add(Convert.ToInt32(consumBar.TotalConsumption));
                    labels.Add(consumBar.Period);
                }

                // One bar dataset with a single background color; the labels supply the category
                // for each bar.
                var chartData = new ChartData
                {
                    datasets = new List<ChartNumberDataset> {
                    new ChartNumberDataset
                    {
                        type = ChartTypes.Bar,
                        label = "M3 de consumos",
                        data = dataSetData,
                        backgroundColor = new List<string> { "#CCE0CC" },
                    },
                },
                    labels = labels
                };

                BarChartConfig = new ChartViewConfig()
                {
                    BackgroundColor = Xamarin.Forms.Color.White,
                    ChartConfig = new ChartConfig
                    {
                        type = ChartTypes.Bar,
                        data = chartData
                    }
                };
            }
            catch (Exception ex)
            {
                // Any failure, including one from GetConsumption, is reported and leaves
                // BarChartConfig unchanged; IsBusy is released after the catch either way.
                Crashes.TrackError(ex);
            }

            IsBusy = false;
        }
        #endregion

        #region Metodos de justificacion de visibilidad
        public void OnAppearing()
        {
            CancellationTokenSource = new System.Threading.CancellationTokenSource();
            // The build starts without being awaited, so appearing is not delayed.
            BarcharInit().ConfigureAwait(false);
        }
        #endregion
    }
}
