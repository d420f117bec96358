// Stands in for Plugin.XamarinChartJS: ChartView and the Chart.js configuration models the app fills. Nothing is
// drawn; the view keeps the configuration it is bound to.
using System.Collections.Generic;
using Plugin.XamarinChartJS.Models;
using Xamarin.Forms;

namespace Plugin.XamarinChartJS
{
    public class ChartView : View
    {
        public static readonly BindableProperty ConfigProperty = BindableProperty.Create(nameof(Config), typeof(ChartViewConfig), typeof(ChartView), null);

        /// <summary>
        /// Unlike Plugin.XamarinChartJS, no chart is drawn; the configuration is only stored.
        /// </summary>
        public ChartViewConfig Config { get => (ChartViewConfig)GetValue(ConfigProperty); set => SetValue(ConfigProperty, value); }
    }
}

namespace Plugin.XamarinChartJS.Models
{
    public static class ChartTypes
    {
        public const string Bar = "bar";
        public const string Line = "line";
        public const string Pie = "pie";
    }

    public class ChartViewConfig
    {
        public Color BackgroundColor { get; set; } = Color.White;
        public ChartConfig ChartConfig { get; set; }
    }

    public class ChartConfig
    {
        public string type { get; set; }
        public ChartData data { get; set; }
        public object options { get; set; }
    }

    public class ChartData
    {
        public IEnumerable<string> labels { get; set; }
        public IEnumerable<ChartNumberDataset> datasets { get; set; }
    }

    public class ChartNumberDataset
    {
        public string type { get; set; }
        public string label { get; set; }
        public IEnumerable<int> data { get; set; }
        public IEnumerable<string> backgroundColor { get; set; }
    }
}
