// Stands in for Xamarin.Forms (no rendering): the controls the app uses. Text input, toggles, taps and clicks work for
// real (events, two-way bindings, Command with CommandParameter); look properties are kept as plain values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
    static class Bp
    {
        public static BindableProperty Of<TOwner, TValue>(string name, TValue def = default, BindingMode mode = BindingMode.OneWay, BindableProperty.BindingPropertyChangedDelegate changed = null)
            => BindableProperty.Create(name, typeof(TValue), typeof(TOwner), def, mode, propertyChanged: changed);
    }

    // ---------------- text ----------------

    [ContentProperty(nameof(Text))]
    public class Label : View
    {
        public static readonly BindableProperty TextProperty = Bp.Of<Label, string>(nameof(Text));
        public static readonly BindableProperty FormattedTextProperty = Bp.Of<Label, FormattedString>(nameof(FormattedText), null, BindingMode.OneWay,
            (b, o, n) => { var l = (Label)b; if (o != null) l.RemoveLogicalChild((FormattedString)o); if (n != null) l.AddLogicalChild((FormattedString)n); });
        public static readonly BindableProperty TextColorProperty = Bp.Of<Label, Color>(nameof(TextColor), Color.Default);
        /// <summary>
        /// FontSize defaults to a fixed 14 in this stub, and Span, InputView and Button do the
        /// same. In Xamarin.Forms the default comes from the platform's Default named size, so it
        /// varies by device.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = Bp.Of<Label, double>(nameof(FontSize), 14d);
        public static readonly BindableProperty FontAttributesProperty = Bp.Of<Label, FontAttributes>(nameof(FontAttributes));
        public static readonly BindableProperty FontFamilyProperty = Bp.Of<Label, string>(nameof(FontFamily));
        public static readonly BindableProperty HorizontalTextAlignmentProperty = Bp.Of<Label, TextAlignment>(nameof(HorizontalTextAlignment));
        public static readonly BindableProperty VerticalTextAlignmentProperty = Bp.Of<Label, TextAlignment>(nameof(VerticalTextAlignment));
        public static readonly BindableProperty LineBreakModeProperty = Bp.Of<Label, LineBreakMode>(nameof(LineBreakMode), LineBreakMode.WordWrap);
        public static readonly BindableProperty MaxLinesProperty = Bp.Of<Label, int>(nameof(MaxLines), -1);
        public static readonly BindableProperty TextTypeProperty = Bp.Of<Label, TextType>(nameof(TextType));
        public static readonly BindableProperty TextDecorationsProperty = Bp.Of<Label, TextDecorations>(nameof(TextDecorations));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public FormattedString FormattedText { get => (FormattedString)GetValue(FormattedTextProperty); set => SetValue(FormattedTextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        [TypeConverter(typeof(FontSizeConverter))] public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
        public LineBreakMode LineBreakMode { get => (LineBreakMode)GetValue(LineBreakModeProperty); set => SetValue(LineBreakModeProperty, value); }
        public int MaxLines { get => (int)GetValue(MaxLinesProperty); set => SetValue(MaxLinesProperty, value); }
        public TextType TextType { get => (TextType)GetValue(TextTypeProperty); set => SetValue(TextTypeProperty, value); }
        public TextDecorations TextDecorations { get => (TextDecorations)GetValue(TextDecorationsProperty); set => SetValue(TextDecorationsProperty, value); }
    }

    [ContentProperty(nameof(Spans))]
    public class FormattedString : Element
    {
        public FormattedString() { Spans = new ElementCollection<Span>(this); }
        public IList<Span> Spans { get; }
        public override string ToString() => string.Concat(Spans.Select(s => s.Text));
    }

    /// <summary>A run of a Label's FormattedText; it can carry gesture recognizers.</summary>
    [ContentProperty(nameof(Text))]
    public class Span : Element
    {
        public static readonly BindableProperty TextProperty = Bp.Of<Span, string>(nameof(Text), "");
        public static readonly BindableProperty TextColorProperty = Bp.Of<Span, Color>(nameof(TextColor), Color.Default);
        public static readonly BindableProperty FontSizeProperty = Bp.Of<Span, double>(nameof(FontSize), 14d);
        public static readonly BindableProperty FontAttributesProperty = Bp.Of<Span, FontAttributes>(nameof(FontAttributes));
        public static readonly BindableProperty TextDecorationsProperty = Bp.Of<Span, TextDecorations>(nameof(TextDecorations));
        public Span() { GestureRecognizers = new ElementCollection<GestureRecognizer>(this); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        [TypeConverter(typeof(FontSizeConverter))] public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public TextDecorations TextDecorations { get => (TextDecorations)GetValue(TextDecorationsProperty); set => SetValue(TextDecorationsProperty, value); }
        public IList<GestureRecognizer> GestureRecognizers { get; }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string oldTextValue, string newTextValue) { OldTextValue = oldTextValue; NewTextValue = newTextValue; }
        public string OldTextValue { get; }
        public string NewTextValue { get; }
    }

    /// <summary>Typing sets Text: TextChanged is raised and a two-way binding writes the source.</summary>
    public abstract class InputView : View
    {
        public static readonly BindableProperty TextProperty = Bp.Of<InputView, string>(nameof(Text), null, BindingMode.TwoWay,
            (b, o, n) => ((InputView)b).TextChanged?.Invoke(b, new TextChangedEventArgs((string)o, (string)n)));
        public static readonly BindableProperty KeyboardProperty = Bp.Of<InputView, Keyboard>(nameof(Keyboard), Keyboard.Default);
        public static readonly BindableProperty PlaceholderProperty = Bp.Of<InputView, string>(nameof(Placeholder));
        public static readonly BindableProperty PlaceholderColorProperty = Bp.Of<InputView, Color>(nameof(PlaceholderColor), Color.Default);
        public static readonly BindableProperty TextColorProperty = Bp.Of<InputView, Color>(nameof(TextColor), Color.Default);
        public static readonly BindableProperty FontSizeProperty = Bp.Of<InputView, double>(nameof(FontSize), 14d);
        public static readonly BindableProperty FontAttributesProperty = Bp.Of<InputView, FontAttributes>(nameof(FontAttributes));
        public static readonly BindableProperty FontFamilyProperty = Bp.Of<InputView, string>(nameof(FontFamily));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Keyboard Keyboard { get => (Keyboard)GetValue(KeyboardProperty); set => SetValue(KeyboardProperty, value); }
        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        public Color PlaceholderColor { get => (Color)GetValue(PlaceholderColorProperty); set => SetValue(PlaceholderColorProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        [TypeConverter(typeof(FontSizeConverter))] public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public event EventHandler<TextChangedEventArgs> TextChanged;
    }

    public class Entry : InputView
    {
        public static readonly BindableProperty IsPasswordProperty = Bp.Of<Entry, bool>(nameof(IsPassword));
        public static readonly BindableProperty HorizontalTextAlignmentProperty = Bp.Of<Entry, TextAlignment>(nameof(HorizontalTextAlignment));
        public static readonly BindableProperty VerticalTextAlignmentProperty = Bp.Of<Entry, TextAlignment>(nameof(VerticalTextAlignment), TextAlignment.Center);
        public bool IsPassword { get => (bool)GetValue(IsPasswordProperty); set => SetValue(IsPasswordProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
        /// <summary>
        /// In this stub, SendCompleted raises Completed even while the entry is disabled, and there
        /// is no ReturnCommand to run. Xamarin.Forms raises Completed only while the entry is
        /// enabled, and then runs ReturnCommand if it can execute.
        /// </summary>
        public event EventHandler Completed;
        /// <summary>The user presses the keyboard's return key.</summary>
        public void SendCompleted() => Completed?.Invoke(this, EventArgs.Empty);
    }

    // ---------------- buttons and gestures ----------------

    public interface IGestureRecognizer { }

    public class GestureRecognizer : Element, IGestureRecognizer { }

    public sealed class TappedEventArgs : EventArgs
    {
        public TappedEventArgs(object parameter) { Parameter = parameter; }
        public object Parameter { get; }
    }

    public sealed class TapGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = Bp.Of<TapGestureRecognizer, ICommand>(nameof(Command));
        public static readonly BindableProperty CommandParameterProperty = Bp.Of<TapGestureRecognizer, object>(nameof(CommandParameter));
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public event EventHandler Tapped;

        /// <summary>The user taps the element this recognizer is on: the Command (if it can execute), then Tapped
        /// (nothing happens while the element or a container of it is disabled).</summary>
        public void SendTapped(Element sender)
        {
            if (sender is VisualElement v && !v.IsEnabledInTree) return;
            var cmd = Command;
            if (cmd != null && cmd.CanExecute(CommandParameter)) cmd.Execute(CommandParameter);
            Tapped?.Invoke(sender, new TappedEventArgs(CommandParameter));
        }
    }

    public enum GestureStatus { Started, Running, Completed, Canceled }

    public class PanUpdatedEventArgs : EventArgs
    {
        public PanUpdatedEventArgs(GestureStatus type, int gestureId, double totalx = 0, double totaly = 0) { StatusType = type; GestureId = gestureId; TotalX = totalx; TotalY = totaly; }
        public GestureStatus StatusType { get; }
        public int GestureId { get; }
        public double TotalX { get; }
        public double TotalY { get; }
    }

    public class PinchGestureUpdatedEventArgs : EventArgs
    {
        public PinchGestureUpdatedEventArgs(GestureStatus status, double scale = 1, Point origin = default) { Status = status; Scale = scale; ScaleOrigin = origin; }
        public GestureStatus Status { get; }
        public double Scale { get; }
        public Point ScaleOrigin { get; }
    }

    public class PanGestureRecognizer : GestureRecognizer
    {
        public event EventHandler<PanUpdatedEventArgs> PanUpdated;
        public void SendPan(Element sender, PanUpdatedEventArgs e) => PanUpdated?.Invoke(sender, e);
    }

    public class PinchGestureRecognizer : GestureRecognizer
    {
        public event EventHandler<PinchGestureUpdatedEventArgs> PinchUpdated;
        public void SendPinch(Element sender, PinchGestureUpdatedEventArgs e) => PinchUpdated?.Invoke(sender, e);
    }

    /// <summary>Button and ImageButton: a click runs Clicked, then the Command with its CommandParameter.</summary>
    public abstract class ButtonBase : View
    {
        public static readonly BindableProperty CommandProperty = Bp.Of<ButtonBase, ICommand>(nameof(Command));
        public static readonly BindableProperty CommandParameterProperty = Bp.Of<ButtonBase, object>(nameof(CommandParameter));
        public static readonly BindableProperty BorderColorProperty = Bp.Of<ButtonBase, Color>(nameof(BorderColor), Color.Default);
        public static readonly BindableProperty BorderWidthProperty = Bp.Of<ButtonBase, double>(nameof(BorderWidth), -1d);
        public static readonly BindableProperty CornerRadiusProperty = Bp.Of<ButtonBase, int>(nameof(CornerRadius), -1);
        public static readonly BindableProperty PaddingProperty = Bp.Of<ButtonBase, Thickness>(nameof(Padding));
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public int CornerRadius { get => (int)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public event EventHandler Clicked;

        /// <summary>The user taps the button (nothing happens while it, or a container of it, is disabled, or while its
        /// command cannot execute).</summary>
        public void SendClicked()
        {
            var cmd = Command;
            if (!IsEnabledInTree || (cmd != null && !cmd.CanExecute(CommandParameter))) return;
            Clicked?.Invoke(this, EventArgs.Empty);
            cmd?.Execute(CommandParameter);
        }
    }

    public class Button : ButtonBase
    {
        public static readonly BindableProperty TextProperty = Bp.Of<Button, string>(nameof(Text));
        public static readonly BindableProperty TextColorProperty = Bp.Of<Button, Color>(nameof(TextColor), Color.Default);
        public static readonly BindableProperty FontSizeProperty = Bp.Of<Button, double>(nameof(FontSize), 14d);
        public static readonly BindableProperty FontAttributesProperty = Bp.Of<Button, FontAttributes>(nameof(FontAttributes));
        public static readonly BindableProperty FontFamilyProperty = Bp.Of<Button, string>(nameof(FontFamily));
        public static readonly BindableProperty ImageSourceProperty = Bp.Of<Button, ImageSource>(nameof(ImageSource));
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        [TypeConverter(typeof(FontSizeConverter))] public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public ImageSource ImageSource { get => (ImageSource)GetValue(ImageSourceProperty); set => SetValue(ImageSourceProperty, value); }
        [Obsolete] public int BorderRadius { get => CornerRadius; set => CornerRadius = value; }
    }

    public class ImageButton : ButtonBase
    {
        public static readonly BindableProperty SourceProperty = Bp.Of<ImageButton, ImageSource>(nameof(Source));
        public static readonly BindableProperty AspectProperty = Bp.Of<ImageButton, Aspect>(nameof(Aspect));
        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
    }

    // ---------------- toggles ----------------

    public class ToggledEventArgs : EventArgs
    {
        public ToggledEventArgs(bool value) { Value = value; }
        public bool Value { get; }
    }

    public class Switch : View
    {
        public static readonly BindableProperty IsToggledProperty = Bp.Of<Switch, bool>(nameof(IsToggled), false, BindingMode.TwoWay,
            (b, o, n) => ((Switch)b).Toggled?.Invoke(b, new ToggledEventArgs((bool)n)));
        public static readonly BindableProperty OnColorProperty = Bp.Of<Switch, Color>(nameof(OnColor), Color.Default);
        public static readonly BindableProperty ThumbColorProperty = Bp.Of<Switch, Color>(nameof(ThumbColor), Color.Default);
        public bool IsToggled { get => (bool)GetValue(IsToggledProperty); set => SetValue(IsToggledProperty, value); }
        public Color OnColor { get => (Color)GetValue(OnColorProperty); set => SetValue(OnColorProperty, value); }
        public Color ThumbColor { get => (Color)GetValue(ThumbColorProperty); set => SetValue(ThumbColorProperty, value); }
        public event EventHandler<ToggledEventArgs> Toggled;
    }

    public class CheckedChangedEventArgs : EventArgs
    {
        public CheckedChangedEventArgs(bool value) { Value = value; }
        public bool Value { get; }
    }

    public class CheckBox : View
    {
        public static readonly BindableProperty IsCheckedProperty = Bp.Of<CheckBox, bool>(nameof(IsChecked), false, BindingMode.TwoWay,
            (b, o, n) => ((CheckBox)b).CheckedChanged?.Invoke(b, new CheckedChangedEventArgs((bool)n)));
        public static readonly BindableProperty ColorProperty = Bp.Of<CheckBox, Color>(nameof(Color), Color.Default);
        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public event EventHandler<CheckedChangedEventArgs> CheckedChanged;
    }

    // ---------------- images, shapes, indicators ----------------

    /// <summary>Where an image comes from: a file name (an app resource) or a URI; nothing is loaded.</summary>
    [TypeConverter(typeof(ImageSourceConverter))]
    public abstract class ImageSource : Element
    {
        public static ImageSource FromFile(string file) => new FileImageSource { File = file };
        public static ImageSource FromUri(Uri uri) => new UriImageSource { Uri = uri };
        public static implicit operator ImageSource(string source) => source == null ? null
            : Uri.TryCreate(source, UriKind.Absolute, out var u) && u.Scheme != "file" ? FromUri(u) : FromFile(source);
        public static implicit operator ImageSource(Uri uri) => uri == null ? null : FromUri(uri);
    }

    public sealed class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => (ImageSource)value;
    }

    public sealed class FileImageSource : ImageSource
    {
        public string File { get; set; }
        public override string ToString() => "File: " + File;
    }

    public sealed class UriImageSource : ImageSource
    {
        public Uri Uri { get; set; }
        public override string ToString() => "Uri: " + Uri;
    }

    public class Image : View
    {
        public static readonly BindableProperty SourceProperty = Bp.Of<Image, ImageSource>(nameof(Source));
        public static readonly BindableProperty AspectProperty = Bp.Of<Image, Aspect>(nameof(Aspect));
        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
    }

    public class BoxView : View
    {
        public static readonly BindableProperty ColorProperty = Bp.Of<BoxView, Color>(nameof(Color), Color.Default);
        public static readonly BindableProperty CornerRadiusProperty = Bp.Of<BoxView, CornerRadius>(nameof(CornerRadius));
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    }

    public class ActivityIndicator : View
    {
        public static readonly BindableProperty IsRunningProperty = Bp.Of<ActivityIndicator, bool>(nameof(IsRunning));
        public static readonly BindableProperty ColorProperty = Bp.Of<ActivityIndicator, Color>(nameof(Color), Color.Default);
        public bool IsRunning { get => (bool)GetValue(IsRunningProperty); set => SetValue(IsRunningProperty, value); }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
    }

    // ---------------- web ----------------

    public enum WebNavigationEvent { Back = 1, Forward = 2, NewPage = 3, Refresh = 4 }
    public enum WebNavigationResult { Success = 1, Cancel = 2, Timeout = 3, Failure = 4 }

    public class WebNavigationEventArgs : EventArgs
    {
        protected WebNavigationEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url) { NavigationEvent = navigationEvent; Source = source; Url = url; }
        public WebNavigationEvent NavigationEvent { get; }
        public WebViewSource Source { get; }
        public string Url { get; }
    }

    public class WebNavigatingEventArgs : WebNavigationEventArgs
    {
        public WebNavigatingEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url) : base(navigationEvent, source, url) { }
        public bool Cancel { get; set; }
    }

    public class WebNavigatedEventArgs : WebNavigationEventArgs
    {
        public WebNavigatedEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url, WebNavigationResult result) : base(navigationEvent, source, url) { Result = result; }
        public WebNavigationResult Result { get; }
    }

    [TypeConverter(typeof(WebViewSourceTypeConverter))]
    public abstract class WebViewSource : BindableObject
    {
        public static implicit operator WebViewSource(string url) => new UrlWebViewSource { Url = url };
    }

    public sealed class WebViewSourceTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => new UrlWebViewSource { Url = value };
    }

    public class UrlWebViewSource : WebViewSource
    {
        public string Url { get; set; }
        public override string ToString() => Url;
    }

    /// <summary>Nothing is loaded: once the view is on screen, its Source raises Navigating (which may cancel it), then
    /// Navigated (Success), as the page would see them, a moment later (a phone's web view loads while the page
    /// appears); <see cref="NavigateTo"/> is the user following a link in the page.</summary>
    public class WebView : View
    {
        public static readonly BindableProperty SourceProperty = Bp.Of<WebView, WebViewSource>(nameof(Source), null, BindingMode.OneWay,
            (b, o, n) => ((WebView)b).LoadSource());

        void LoadSource()
        {
            // the page hears of the load on the thread that set the source (the app's main thread, when it has one)
            var ui = System.Threading.SynchronizationContext.Current == null ? System.Threading.Tasks.TaskScheduler.Default : System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext();
            // Every load here reports NewPage with Success after a fixed 100 ms, whatever the URL.
            // A real Xamarin.Forms web view reports Failure or Timeout when the page cannot be
            // loaded.
            if (HasRenderer && Source is WebViewSource s) System.Threading.Tasks.Task.Delay(100).ContinueWith(_ => Load(s, s.ToString()), ui);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == "Renderer") LoadSource();
        }
        public WebViewSource Source { get => (WebViewSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public event EventHandler<WebNavigatingEventArgs> Navigating;
        public event EventHandler<WebNavigatedEventArgs> Navigated;

        void Load(WebViewSource source, string url)
        {
            var e = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url);
            Navigating?.Invoke(this, e);
            if (!e.Cancel) Navigated?.Invoke(this, new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, WebNavigationResult.Success));
        }

        public void NavigateTo(string url) => Load(new UrlWebViewSource { Url = url }, url);
    }

    // ---------------- lists ----------------

    public interface IItemsLayout { }

    [TypeConverter(typeof(ItemsLayoutTypeConverter))]
    public class LinearItemsLayout : BindableObject, IItemsLayout
    {
        LinearItemsLayout(bool vertical) { IsVertical = vertical; }
        public bool IsVertical { get; }
        public static readonly IItemsLayout Vertical = new LinearItemsLayout(true);
        public static readonly IItemsLayout Horizontal = new LinearItemsLayout(false);
    }

    public sealed class ItemsLayoutTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => value?.Trim() switch
        {
            "VerticalList" => LinearItemsLayout.Vertical,
            "HorizontalList" => LinearItemsLayout.Horizontal,
            _ => throw new InvalidOperationException($"Cannot convert \"{value}\" into IItemsLayout"),
        };
    }

    /// <summary>Builds one item view per item of ItemsSource from ItemTemplate (the item is its BindingContext), and follows
    /// the source's collection changes; EmptyView is shown (a logical child) while the source is empty.</summary>
    public abstract class ItemsView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = Bp.Of<ItemsView, IEnumerable>(nameof(ItemsSource), null, BindingMode.OneWay, (b, o, n) => ((ItemsView)b).SourceChanged((IEnumerable)o, (IEnumerable)n));
        public static readonly BindableProperty ItemTemplateProperty = Bp.Of<ItemsView, DataTemplate>(nameof(ItemTemplate), null, BindingMode.OneWay, (b, o, n) => ((ItemsView)b).Realize());
        public static readonly BindableProperty EmptyViewProperty = Bp.Of<ItemsView, object>(nameof(EmptyView), null, BindingMode.OneWay, (b, o, n) => ((ItemsView)b).Realize());
        public static readonly BindableProperty ItemsLayoutProperty = Bp.Of<ItemsView, IItemsLayout>(nameof(ItemsLayout), LinearItemsLayout.Vertical);
        public static readonly BindableProperty RemainingItemsThresholdProperty = Bp.Of<ItemsView, int>(nameof(RemainingItemsThreshold), -1);
        /// <summary>
        /// The threshold and this command are only stored: nothing in this stub ever runs the
        /// command. Xamarin.Forms runs it when scrolling leaves that many items or fewer still to
        /// come.
        /// </summary>
        public static readonly BindableProperty RemainingItemsThresholdReachedCommandProperty = Bp.Of<ItemsView, ICommand>(nameof(RemainingItemsThresholdReachedCommand));

        readonly List<Element> _realized = new List<Element>();

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public object EmptyView { get => GetValue(EmptyViewProperty); set => SetValue(EmptyViewProperty, value); }
        [TypeConverter(typeof(ItemsLayoutTypeConverter))] public IItemsLayout ItemsLayout { get => (IItemsLayout)GetValue(ItemsLayoutProperty); set => SetValue(ItemsLayoutProperty, value); }
        public int RemainingItemsThreshold { get => (int)GetValue(RemainingItemsThresholdProperty); set => SetValue(RemainingItemsThresholdProperty, value); }
        public ICommand RemainingItemsThresholdReachedCommand { get => (ICommand)GetValue(RemainingItemsThresholdReachedCommandProperty); set => SetValue(RemainingItemsThresholdReachedCommandProperty, value); }

        /// <summary>The views built for the items (or the empty view), in order.</summary>
        public IReadOnlyList<Element> ItemViews => _realized.AsReadOnly();

        void SourceChanged(IEnumerable old, IEnumerable now)
        {
            if (old is INotifyCollectionChanged o) o.CollectionChanged -= OnCollectionChanged;
            if (now is INotifyCollectionChanged n) n.CollectionChanged += OnCollectionChanged;
            Realize();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Realize();

        void Realize()
        {
            foreach (var r in _realized) RemoveLogicalChild(r);
            _realized.Clear();
            var items = ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            if (items.Count == 0)
            {
                var empty = EmptyView as Element ?? (EmptyView is string s ? new Label { Text = s } : null);
                if (empty != null) { _realized.Add(empty); AddLogicalChild(empty); }
                return;
            }
            foreach (var item in items)
            {
                var view = ItemTemplate != null ? ItemTemplate.CreateContent(item, this) as Element : new Label { Text = item?.ToString() };
                if (view == null) continue;
                _realized.Add(view);
                AddLogicalChild(view);
            }
        }
    }

    public enum SelectionMode { None, Single, Multiple }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(object previousSelection, object currentSelection)
        {
            PreviousSelection = previousSelection == null ? new List<object>() : new List<object> { previousSelection };
            CurrentSelection = currentSelection == null ? new List<object>() : new List<object> { currentSelection };
        }
        public IReadOnlyList<object> PreviousSelection { get; }
        public IReadOnlyList<object> CurrentSelection { get; }
    }

    public class CollectionView : ItemsView
    {
        public static readonly BindableProperty SelectionModeProperty = Bp.Of<CollectionView, SelectionMode>(nameof(SelectionMode));
        public static readonly BindableProperty SelectedItemProperty = Bp.Of<CollectionView, object>(nameof(SelectedItem), null, BindingMode.TwoWay,
            (b, o, n) => ((CollectionView)b).SelectionChanged?.Invoke(b, new SelectionChangedEventArgs(o, n)));
        /// <summary>
        /// Multiple acts like Single in this stub: a tap replaces SelectedItem, and there is no
        /// SelectedItems list. Xamarin.Forms gathers the picked items in SelectedItems under
        /// Multiple.
        /// </summary>
        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        /// <summary>The user taps an item: it becomes the SelectedItem unless SelectionMode is None.</summary>
        public void SendItemTapped(object item) { if (SelectionMode != SelectionMode.None) SelectedItem = item; }
    }
}
