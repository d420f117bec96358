// Stands in for Xamarin.Forms (no rendering): the controls the app uses. Text input, toggles, taps and clicks work for
// real (events, two-way bindings, Command with CommandParameter); look properties are kept as plain values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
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
        public static readonly BindableProperty FontSizeProperty = Bp.Of<Label, double>(nameof(FontSize), 14d);
        public static readonly BindableProperty FontAttributesProperty = Bp.Of<Label, FontAttributes>(nameof(FontAttributes));
        public static readonly BindableProperty FontFamilyProperty = Bp.Of<Label, string>(nameof(FontFamily));
        public static readonly BindableProperty HorizontalTextAlignmentProperty = Bp.Of<Label, TextAlignment>(nameof(HorizontalTextAlignment));
        public static readonly BindableProperty VerticalTextAlignmentProperty = Bp.Of<Label, TextAlignment>(nameof(VerticalTextAlignment));
        public static readonly BindableProperty LineBreakModeProperty = Bp.Of<Label, LineBreakMode>(nameof(LineBreakMode), LineBreakMode.WordWrap);
        public static readonly BindableProperty MaxLinesProperty = Bp.Of<Label, int>(nameof(MaxLines), -1);
        public static readonly BindableProperty TextTypeProperty = Bp.Of<Label, TextType>(nameof(TextType));
        public static readonly BindableProperty TextDecorationsProperty = Bp.Of<Label, TextDecorations>(nameof(TextDecorations));
        public static readonly BindableProperty TextTransformProperty = Bp.Of<Label, TextTransform>(nameof(TextTransform));
        public static readonly BindableProperty LineHeightProperty = Bp.Of<Label, double>(nameof(LineHeight), -1d);
        public static readonly BindableProperty CharacterSpacingProperty = Bp.Of<Label, double>(nameof(CharacterSpacing));
        public static readonly BindableProperty PaddingProperty = Bp.Of<Label, Thickness>(nameof(Padding));

        /// <summary>The text shown: Text, or the spans of FormattedText joined.</summary>
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public FormattedString FormattedText { get => (FormattedString)GetValue(FormattedTextProperty); set => SetValue(FormattedTextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        [TypeConverter(typeof(FontSizeConverter))] public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
        public TextAlignment XAlign { get => HorizontalTextAlignment; set => HorizontalTextAlignment = value; }
        public TextAlignment YAlign { get => VerticalTextAlignment; set => VerticalTextAlignment = value; }
        public LineBreakMode LineBreakMode { get => (LineBreakMode)GetValue(LineBreakModeProperty); set => SetValue(LineBreakModeProperty, value); }
        public int MaxLines { get => (int)GetValue(MaxLinesProperty); set => SetValue(MaxLinesProperty, value); }
        public TextType TextType { get => (TextType)GetValue(TextTypeProperty); set => SetValue(TextTypeProperty, value); }
        public TextDecorations TextDecorations { get => (TextDecorations)GetValue(TextDecorationsProperty); set => SetValue(TextDecorationsProperty, value); }
        public TextTransform TextTransform { get => (TextTransform)GetValue(TextTransformProperty); set => SetValue(TextTransformProperty, value); }
        public double LineHeight { get => (double)GetValue(LineHeightProperty); set => SetValue(LineHeightProperty, value); }
        public double CharacterSpacing { get => (double)GetValue(CharacterSpacingProperty); set => SetValue(CharacterSpacingProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
    }

    [ContentProperty(nameof(Spans))]
    public class FormattedString : Element
    {
        public FormattedString() { Spans = new ElementCollection<Span>(this); }
        public IList<Span> Spans { get; }
        public static implicit operator FormattedString(string text) => new FormattedString { Spans = { new Span { Text = text } } };
        public override string ToString() => string.Concat(Spans.Select(s => s.Text));
    }

    [ContentProperty(nameof(Text))]
    public class Span : GestureElement
    {
        public static readonly BindableProperty TextProperty = Bp.Of<Span, string>(nameof(Text), "");
        public static readonly BindableProperty TextColorProperty = Bp.Of<Span, Color>(nameof(TextColor), Color.Default);
        public static readonly BindableProperty BackgroundColorProperty = Bp.Of<Span, Color>(nameof(BackgroundColor), Color.Default);
        public static readonly BindableProperty FontSizeProperty = Bp.Of<Span, double>(nameof(FontSize), 14d);
        public static readonly BindableProperty FontAttributesProperty = Bp.Of<Span, FontAttributes>(nameof(FontAttributes));
        public static readonly BindableProperty FontFamilyProperty = Bp.Of<Span, string>(nameof(FontFamily));
        public static readonly BindableProperty TextDecorationsProperty = Bp.Of<Span, TextDecorations>(nameof(TextDecorations));
        public static readonly BindableProperty StyleProperty = Bp.Of<Span, Style>(nameof(Style));
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public Color ForegroundColor { get => TextColor; set => TextColor = value; }
        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        [TypeConverter(typeof(FontSizeConverter))] public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public TextDecorations TextDecorations { get => (TextDecorations)GetValue(TextDecorationsProperty); set => SetValue(TextDecorationsProperty, value); }
        public Style Style { get => (Style)GetValue(StyleProperty); set => SetValue(StyleProperty, value); }
    }

    /// <summary>An element that carries gesture recognizers without being a View (Span).</summary>
    public class GestureElement : Element
    {
        public GestureElement() { GestureRecognizers = new ElementCollection<GestureRecognizer>(this); }
        public IList<GestureRecognizer> GestureRecognizers { get; }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string oldTextValue, string newTextValue) { OldTextValue = oldTextValue; NewTextValue = newTextValue; }
        public string OldTextValue { get; }
        public string NewTextValue { get; }
    }

    public abstract class InputView : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(InputView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((InputView)b).OnTextChanged((string)o, (string)n));
        public static readonly BindableProperty KeyboardProperty = Bp.Of<InputView, Keyboard>(nameof(Keyboard), Keyboard.Default);
        public static readonly BindableProperty PlaceholderProperty = Bp.Of<InputView, string>(nameof(Placeholder));
        public static readonly BindableProperty PlaceholderColorProperty = Bp.Of<InputView, Color>(nameof(PlaceholderColor), Color.Default);
        public static readonly BindableProperty TextColorProperty = Bp.Of<InputView, Color>(nameof(TextColor), Color.Default);
        public static readonly BindableProperty MaxLengthProperty = Bp.Of<InputView, int>(nameof(MaxLength), int.MaxValue);
        public static readonly BindableProperty IsReadOnlyProperty = Bp.Of<InputView, bool>(nameof(IsReadOnly));
        public static readonly BindableProperty IsSpellCheckEnabledProperty = Bp.Of<InputView, bool>(nameof(IsSpellCheckEnabled), true);
        public static readonly BindableProperty FontSizeProperty = Bp.Of<InputView, double>(nameof(FontSize), 14d);
        public static readonly BindableProperty FontAttributesProperty = Bp.Of<InputView, FontAttributes>(nameof(FontAttributes));
        public static readonly BindableProperty FontFamilyProperty = Bp.Of<InputView, string>(nameof(FontFamily));
        public static readonly BindableProperty TextTransformProperty = Bp.Of<InputView, TextTransform>(nameof(TextTransform));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Keyboard Keyboard { get => (Keyboard)GetValue(KeyboardProperty); set => SetValue(KeyboardProperty, value); }
        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        public Color PlaceholderColor { get => (Color)GetValue(PlaceholderColorProperty); set => SetValue(PlaceholderColorProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public int MaxLength { get => (int)GetValue(MaxLengthProperty); set => SetValue(MaxLengthProperty, value); }
        public bool IsReadOnly { get => (bool)GetValue(IsReadOnlyProperty); set => SetValue(IsReadOnlyProperty, value); }
        public bool IsSpellCheckEnabled { get => (bool)GetValue(IsSpellCheckEnabledProperty); set => SetValue(IsSpellCheckEnabledProperty, value); }
        [TypeConverter(typeof(FontSizeConverter))] public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public TextTransform TextTransform { get => (TextTransform)GetValue(TextTransformProperty); set => SetValue(TextTransformProperty, value); }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        protected virtual void OnTextChanged(string oldValue, string newValue) => TextChanged?.Invoke(this, new TextChangedEventArgs(oldValue, newValue));
    }

    public class Entry : InputView
    {
        public static readonly BindableProperty IsPasswordProperty = Bp.Of<Entry, bool>(nameof(IsPassword));
        public static readonly BindableProperty HorizontalTextAlignmentProperty = Bp.Of<Entry, TextAlignment>(nameof(HorizontalTextAlignment));
        public static readonly BindableProperty VerticalTextAlignmentProperty = Bp.Of<Entry, TextAlignment>(nameof(VerticalTextAlignment), TextAlignment.Center);
        public static readonly BindableProperty ReturnTypeProperty = Bp.Of<Entry, ReturnType>(nameof(ReturnType));
        public static readonly BindableProperty ReturnCommandProperty = Bp.Of<Entry, ICommand>(nameof(ReturnCommand));
        public static readonly BindableProperty ReturnCommandParameterProperty = Bp.Of<Entry, object>(nameof(ReturnCommandParameter));
        public static readonly BindableProperty ClearButtonVisibilityProperty = Bp.Of<Entry, ClearButtonVisibility>(nameof(ClearButtonVisibility));
        public static readonly BindableProperty IsTextPredictionEnabledProperty = Bp.Of<Entry, bool>(nameof(IsTextPredictionEnabled), true);
        public static readonly BindableProperty CursorPositionProperty = Bp.Of<Entry, int>(nameof(CursorPosition));

        public bool IsPassword { get => (bool)GetValue(IsPasswordProperty); set => SetValue(IsPasswordProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
        public ReturnType ReturnType { get => (ReturnType)GetValue(ReturnTypeProperty); set => SetValue(ReturnTypeProperty, value); }
        public ICommand ReturnCommand { get => (ICommand)GetValue(ReturnCommandProperty); set => SetValue(ReturnCommandProperty, value); }
        public object ReturnCommandParameter { get => GetValue(ReturnCommandParameterProperty); set => SetValue(ReturnCommandParameterProperty, value); }
        public ClearButtonVisibility ClearButtonVisibility { get => (ClearButtonVisibility)GetValue(ClearButtonVisibilityProperty); set => SetValue(ClearButtonVisibilityProperty, value); }
        public bool IsTextPredictionEnabled { get => (bool)GetValue(IsTextPredictionEnabledProperty); set => SetValue(IsTextPredictionEnabledProperty, value); }
        public int CursorPosition { get => (int)GetValue(CursorPositionProperty); set => SetValue(CursorPositionProperty, value); }

        public event EventHandler Completed;
        /// <summary>The user presses the keyboard's return key.</summary>
        public void SendCompleted()
        {
            Completed?.Invoke(this, EventArgs.Empty);
            if (ReturnCommand?.CanExecute(ReturnCommandParameter) ?? false) ReturnCommand.Execute(ReturnCommandParameter);
        }
    }

    public class Editor : InputView
    {
        public event EventHandler Completed;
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
        public static readonly BindableProperty NumberOfTapsRequiredProperty = Bp.Of<TapGestureRecognizer, int>(nameof(NumberOfTapsRequired), 1);
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public int NumberOfTapsRequired { get => (int)GetValue(NumberOfTapsRequiredProperty); set => SetValue(NumberOfTapsRequiredProperty, value); }
        public event EventHandler Tapped;

        /// <summary>The user taps the element this recognizer is on: the Command (if it can execute), then Tapped.</summary>
        public void SendTapped(Element sender)
        {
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
        public int TouchPoints { get; set; } = 1;
        public event EventHandler<PanUpdatedEventArgs> PanUpdated;
        public void SendPan(Element sender, PanUpdatedEventArgs e) => PanUpdated?.Invoke(sender, e);
    }

    public class PinchGestureRecognizer : GestureRecognizer
    {
        public event EventHandler<PinchGestureUpdatedEventArgs> PinchUpdated;
        public void SendPinch(Element sender, PinchGestureUpdatedEventArgs e) => PinchUpdated?.Invoke(sender, e);
    }

    public enum SwipeDirection { Right = 1, Left = 2, Up = 4, Down = 8 }

    public class SwipedEventArgs : EventArgs
    {
        public SwipedEventArgs(object parameter, SwipeDirection direction) { Parameter = parameter; Direction = direction; }
        public object Parameter { get; }
        public SwipeDirection Direction { get; }
    }

    public class SwipeGestureRecognizer : GestureRecognizer
    {
        public SwipeDirection Direction { get; set; }
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }
        public event EventHandler<SwipedEventArgs> Swiped;
        public void SendSwiped(Element sender, SwipeDirection direction)
        {
            if (Command?.CanExecute(CommandParameter) ?? false) Command.Execute(CommandParameter);
            Swiped?.Invoke(sender, new SwipedEventArgs(CommandParameter, direction));
        }
    }

    /// <summary>Button and ImageButton: a click runs Clicked, then the Command with its CommandParameter.</summary>
    public abstract class ButtonBase : View
    {
        internal bool CommandCanExecute = true;
        internal void CommandChanged(ICommand old, ICommand now)
        {
            if (old != null) old.CanExecuteChanged -= OnCanExecuteChanged;
            if (now != null) now.CanExecuteChanged += OnCanExecuteChanged;
            OnCanExecuteChanged(null, EventArgs.Empty);
        }
        internal abstract ICommand CurrentCommand { get; }
        internal abstract object CurrentParameter { get; }
        void OnCanExecuteChanged(object s, EventArgs e) => CommandCanExecute = CurrentCommand?.CanExecute(CurrentParameter) ?? true;

        public event EventHandler Clicked;
        public event EventHandler Pressed;
        public event EventHandler Released;

        /// <summary>The user taps the button (ignored when the button is disabled or its command cannot execute).</summary>
        public void SendClicked()
        {
            if (!IsEnabled) return;
            var cmd = CurrentCommand;
            if (cmd != null && !cmd.CanExecute(CurrentParameter)) return;
            Clicked?.Invoke(this, EventArgs.Empty);
            cmd?.Execute(CurrentParameter);
        }
        public void SendPressed() => Pressed?.Invoke(this, EventArgs.Empty);
        public void SendReleased() => Released?.Invoke(this, EventArgs.Empty);
    }

    public class Button : ButtonBase
    {
        public static readonly BindableProperty TextProperty = Bp.Of<Button, string>(nameof(Text));
        public static readonly BindableProperty CommandProperty = Bp.Of<Button, ICommand>(nameof(Command), null, BindingMode.OneWay, (b, o, n) => ((Button)b).CommandChanged((ICommand)o, (ICommand)n));
        public static readonly BindableProperty CommandParameterProperty = Bp.Of<Button, object>(nameof(CommandParameter));
        public static readonly BindableProperty TextColorProperty = Bp.Of<Button, Color>(nameof(TextColor), Color.Default);
        public static readonly BindableProperty FontSizeProperty = Bp.Of<Button, double>(nameof(FontSize), 14d);
        public static readonly BindableProperty FontAttributesProperty = Bp.Of<Button, FontAttributes>(nameof(FontAttributes));
        public static readonly BindableProperty FontFamilyProperty = Bp.Of<Button, string>(nameof(FontFamily));
        public static readonly BindableProperty BorderColorProperty = Bp.Of<Button, Color>(nameof(BorderColor), Color.Default);
        public static readonly BindableProperty BorderWidthProperty = Bp.Of<Button, double>(nameof(BorderWidth), -1d);
        public static readonly BindableProperty CornerRadiusProperty = Bp.Of<Button, int>(nameof(CornerRadius), -1);
        public static readonly BindableProperty ImageSourceProperty = Bp.Of<Button, ImageSource>(nameof(ImageSource));
        public static readonly BindableProperty PaddingProperty = Bp.Of<Button, Thickness>(nameof(Padding));
        public static readonly BindableProperty TextTransformProperty = Bp.Of<Button, TextTransform>(nameof(TextTransform), TextTransform.Default);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        [TypeConverter(typeof(FontSizeConverter))] public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public int CornerRadius { get => (int)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        [Obsolete] public int BorderRadius { get => CornerRadius; set => CornerRadius = value; }
        public ImageSource ImageSource { get => (ImageSource)GetValue(ImageSourceProperty); set => SetValue(ImageSourceProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public TextTransform TextTransform { get => (TextTransform)GetValue(TextTransformProperty); set => SetValue(TextTransformProperty, value); }
        internal override ICommand CurrentCommand => Command;
        internal override object CurrentParameter => CommandParameter;
    }

    public class ImageButton : ButtonBase
    {
        public static readonly BindableProperty SourceProperty = Bp.Of<ImageButton, ImageSource>(nameof(Source));
        public static readonly BindableProperty CommandProperty = Bp.Of<ImageButton, ICommand>(nameof(Command), null, BindingMode.OneWay, (b, o, n) => ((ImageButton)b).CommandChanged((ICommand)o, (ICommand)n));
        public static readonly BindableProperty CommandParameterProperty = Bp.Of<ImageButton, object>(nameof(CommandParameter));
        public static readonly BindableProperty AspectProperty = Bp.Of<ImageButton, Aspect>(nameof(Aspect));
        public static readonly BindableProperty BorderColorProperty = Bp.Of<ImageButton, Color>(nameof(BorderColor), Color.Default);
        public static readonly BindableProperty BorderWidthProperty = Bp.Of<ImageButton, double>(nameof(BorderWidth), -1d);
        public static readonly BindableProperty CornerRadiusProperty = Bp.Of<ImageButton, int>(nameof(CornerRadius), -1);
        public static readonly BindableProperty PaddingProperty = Bp.Of<ImageButton, Thickness>(nameof(Padding));
        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public int CornerRadius { get => (int)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        internal override ICommand CurrentCommand => Command;
        internal override object CurrentParameter => CommandParameter;
    }

    // ---------------- toggles ----------------

    public class ToggledEventArgs : EventArgs
    {
        public ToggledEventArgs(bool value) { Value = value; }
        public bool Value { get; }
    }

    public class Switch : View
    {
        public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(Switch), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Switch)b).Toggled?.Invoke(b, new ToggledEventArgs((bool)n)));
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
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CheckBox)b).CheckedChanged?.Invoke(b, new CheckedChangedEventArgs((bool)n)));
        public static readonly BindableProperty ColorProperty = Bp.Of<CheckBox, Color>(nameof(Color), Color.Default);
        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public event EventHandler<CheckedChangedEventArgs> CheckedChanged;
    }

    // ---------------- images, shapes, indicators ----------------

    [TypeConverter(typeof(ImageSourceConverter))]
    public abstract class ImageSource : Element
    {
        public static ImageSource FromFile(string file) => new FileImageSource { File = file };
        public static ImageSource FromUri(Uri uri) => new UriImageSource { Uri = uri };
        public static ImageSource FromResource(string resource, Type resolvingType = null) => new StreamImageSource { Stream = ct => Task.FromResult(resolvingType?.Assembly.GetManifestResourceStream(resource)) };
        public static ImageSource FromStream(Func<Stream> stream) => new StreamImageSource { Stream = ct => Task.FromResult(stream()) };
        public static implicit operator ImageSource(string source) => source == null ? null
            : Uri.TryCreate(source, UriKind.Absolute, out var u) && u.Scheme != "file" ? FromUri(u) : FromFile(source);
        public static implicit operator ImageSource(Uri uri) => uri == null ? null : FromUri(uri);
        public virtual bool IsEmpty => false;
    }

    public sealed class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => (ImageSource)value;
    }

    [TypeConverter(typeof(FileImageSourceConverter))]
    public sealed class FileImageSource : ImageSource
    {
        public string File { get; set; }
        public static implicit operator FileImageSource(string file) => new FileImageSource { File = file };
        public static implicit operator string(FileImageSource file) => file?.File;
        public override string ToString() => "File: " + File;
    }

    public sealed class FileImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => new FileImageSource { File = value };
    }

    public sealed class UriImageSource : ImageSource
    {
        public Uri Uri { get; set; }
        public bool CachingEnabled { get; set; } = true;
        public TimeSpan CacheValidity { get; set; } = TimeSpan.FromDays(1);
        public override string ToString() => "Uri: " + Uri;
    }

    public sealed class StreamImageSource : ImageSource
    {
        public Func<CancellationToken, Task<Stream>> Stream { get; set; }
    }

    public sealed class FontImageSource : ImageSource
    {
        public string Glyph { get; set; }
        public string FontFamily { get; set; }
        public Color Color { get; set; }
        public double Size { get; set; } = 30;
    }

    public class Image : View
    {
        public static readonly BindableProperty SourceProperty = Bp.Of<Image, ImageSource>(nameof(Source));
        public static readonly BindableProperty AspectProperty = Bp.Of<Image, Aspect>(nameof(Aspect));
        public static readonly BindableProperty IsOpaqueProperty = Bp.Of<Image, bool>(nameof(IsOpaque));
        public static readonly BindableProperty IsLoadingProperty = Bp.Of<Image, bool>(nameof(IsLoading));
        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
        public bool IsOpaque { get => (bool)GetValue(IsOpaqueProperty); set => SetValue(IsOpaqueProperty, value); }
        public bool IsLoading => (bool)GetValue(IsLoadingProperty);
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
        public static implicit operator WebViewSource(Uri url) => new UrlWebViewSource { Url = url?.AbsoluteUri };
    }

    public sealed class WebViewSourceTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => new UrlWebViewSource { Url = value };
    }

    public class UrlWebViewSource : WebViewSource
    {
        public static readonly BindableProperty UrlProperty = Bp.Of<UrlWebViewSource, string>(nameof(Url));
        public string Url { get => (string)GetValue(UrlProperty); set => SetValue(UrlProperty, value); }
        public override string ToString() => Url;
    }

    public class HtmlWebViewSource : WebViewSource
    {
        public static readonly BindableProperty HtmlProperty = Bp.Of<HtmlWebViewSource, string>(nameof(Html));
        public static readonly BindableProperty BaseUrlProperty = Bp.Of<HtmlWebViewSource, string>(nameof(BaseUrl));
        public string Html { get => (string)GetValue(HtmlProperty); set => SetValue(HtmlProperty, value); }
        public string BaseUrl { get => (string)GetValue(BaseUrlProperty); set => SetValue(BaseUrlProperty, value); }
    }

    /// <summary>Nothing is loaded: setting Source raises Navigating (which may cancel) and then Navigated (Success), as the
    /// page would see them; <see cref="SendNavigating"/> lets a test follow a link.</summary>
    public class WebView : View
    {
        public static readonly BindableProperty SourceProperty = Bp.Of<WebView, WebViewSource>(nameof(Source), null, BindingMode.OneWay,
            (b, o, n) => { if (n is WebViewSource s) ((WebView)b).Load(s, s.ToString()); });
        public WebViewSource Source { get => (WebViewSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public bool CanGoBack { get; private set; }
        public bool CanGoForward => false;
        public event EventHandler<WebNavigatingEventArgs> Navigating;
        public event EventHandler<WebNavigatedEventArgs> Navigated;
        readonly Stack<WebViewSource> _history = new Stack<WebViewSource>();

        void Load(WebViewSource source, string url)
        {
            if (!SendNavigating(source, url)) return;
            _history.Push(source);
            CanGoBack = _history.Count > 1;
            Navigated?.Invoke(this, new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, WebNavigationResult.Success));
        }

        /// <summary>The page starts loading <paramref name="url"/>: returns false when a Navigating handler cancels it.</summary>
        public bool SendNavigating(WebViewSource source, string url)
        {
            var e = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url);
            Navigating?.Invoke(this, e);
            return !e.Cancel;
        }

        /// <summary>The user follows a link inside the page.</summary>
        public void NavigateTo(string url) => Load(new UrlWebViewSource { Url = url }, url);

        public void GoBack() { if (_history.Count > 1) { _history.Pop(); CanGoBack = _history.Count > 1; } }
        public void GoForward() { }
        public void Reload() { }
        public Task<string> EvaluateJavaScriptAsync(string script) => Task.FromResult<string>(null);
        public void Eval(string script) { }
    }

    // ---------------- lists ----------------

    public interface IItemsLayout { }

    public enum ItemsLayoutOrientation { Vertical, Horizontal }

    [TypeConverter(typeof(ItemsLayoutTypeConverter))]
    public abstract class ItemsLayout : BindableObject, IItemsLayout
    {
        protected ItemsLayout(ItemsLayoutOrientation orientation) { Orientation = orientation; }
        public ItemsLayoutOrientation Orientation { get; }
        public SnapPointsType SnapPointsType { get; set; }
    }

    public enum SnapPointsType { None, Mandatory, MandatorySingle }

    public class LinearItemsLayout : ItemsLayout
    {
        public LinearItemsLayout(ItemsLayoutOrientation orientation) : base(orientation) { }
        public static readonly IItemsLayout Vertical = new LinearItemsLayout(ItemsLayoutOrientation.Vertical);
        public static readonly IItemsLayout Horizontal = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal);
        public double ItemSpacing { get; set; }
    }

    public class GridItemsLayout : ItemsLayout
    {
        public GridItemsLayout(ItemsLayoutOrientation orientation) : base(orientation) { }
        public GridItemsLayout(int span, ItemsLayoutOrientation orientation) : base(orientation) { Span = span; }
        public int Span { get; set; } = 1;
        public double VerticalItemSpacing { get; set; }
        public double HorizontalItemSpacing { get; set; }
    }

    public sealed class ItemsLayoutTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var v = value.Trim();
            if (v == "VerticalList") return LinearItemsLayout.Vertical;
            if (v == "HorizontalList") return LinearItemsLayout.Horizontal;
            if (v.StartsWith("VerticalGrid")) return new GridItemsLayout(v.Contains(",") ? int.Parse(v.Split(',')[1]) : 1, ItemsLayoutOrientation.Vertical);
            if (v.StartsWith("HorizontalGrid")) return new GridItemsLayout(v.Contains(",") ? int.Parse(v.Split(',')[1]) : 1, ItemsLayoutOrientation.Horizontal);
            throw new InvalidOperationException($"Cannot convert \"{value}\" into IItemsLayout");
        }
    }

    /// <summary>Builds one item view per item of ItemsSource from ItemTemplate (the item is its BindingContext), and follows
    /// the source's collection changes; EmptyView is shown (a logical child) while the source is empty.</summary>
    public abstract class ItemsView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = Bp.Of<ItemsView, IEnumerable>(nameof(ItemsSource), null, BindingMode.OneWay, (b, o, n) => ((ItemsView)b).SourceChanged((IEnumerable)o, (IEnumerable)n));
        public static readonly BindableProperty ItemTemplateProperty = Bp.Of<ItemsView, DataTemplate>(nameof(ItemTemplate), null, BindingMode.OneWay, (b, o, n) => ((ItemsView)b).Realize());
        public static readonly BindableProperty EmptyViewProperty = Bp.Of<ItemsView, object>(nameof(EmptyView), null, BindingMode.OneWay, (b, o, n) => ((ItemsView)b).Realize());
        public static readonly BindableProperty EmptyViewTemplateProperty = Bp.Of<ItemsView, DataTemplate>(nameof(EmptyViewTemplate));
        public static readonly BindableProperty RemainingItemsThresholdProperty = Bp.Of<ItemsView, int>(nameof(RemainingItemsThreshold), -1);
        public static readonly BindableProperty RemainingItemsThresholdReachedCommandProperty = Bp.Of<ItemsView, ICommand>(nameof(RemainingItemsThresholdReachedCommand));
        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = Bp.Of<ItemsView, ScrollBarVisibility>(nameof(HorizontalScrollBarVisibility));
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = Bp.Of<ItemsView, ScrollBarVisibility>(nameof(VerticalScrollBarVisibility));

        readonly List<Element> _realized = new List<Element>();

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public object EmptyView { get => GetValue(EmptyViewProperty); set => SetValue(EmptyViewProperty, value); }
        public DataTemplate EmptyViewTemplate { get => (DataTemplate)GetValue(EmptyViewTemplateProperty); set => SetValue(EmptyViewTemplateProperty, value); }
        public int RemainingItemsThreshold { get => (int)GetValue(RemainingItemsThresholdProperty); set => SetValue(RemainingItemsThresholdProperty, value); }
        public ICommand RemainingItemsThresholdReachedCommand { get => (ICommand)GetValue(RemainingItemsThresholdReachedCommandProperty); set => SetValue(RemainingItemsThresholdReachedCommandProperty, value); }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); set => SetValue(HorizontalScrollBarVisibilityProperty, value); }
        public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }

        /// <summary>The views built for the items (or the empty view), in order.</summary>
        public IReadOnlyList<Element> ItemViews => _realized.AsReadOnly();

        public event EventHandler<ItemsViewScrolledEventArgs> Scrolled;
        public event EventHandler RemainingItemsThresholdReached;
        public void ScrollTo(object item, object group = null, ScrollToPosition position = ScrollToPosition.MakeVisible, bool animate = true) => Scrolled?.Invoke(this, new ItemsViewScrolledEventArgs());
        public void ScrollTo(int index, int groupIndex = -1, ScrollToPosition position = ScrollToPosition.MakeVisible, bool animate = true) => Scrolled?.Invoke(this, new ItemsViewScrolledEventArgs());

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
                var empty = EmptyView is Element ev ? ev : EmptyView != null && EmptyViewTemplate != null ? EmptyViewTemplate.CreateContent(EmptyView, this) as Element
                          : EmptyView is string s ? new Label { Text = s } : null;
                if (empty != null) { _realized.Add(empty); AddLogicalChild(empty); }
                return;
            }
            foreach (var item in items)
            {
                var view = ItemTemplate != null ? ItemTemplate.CreateContent(item, this) as Element : new Label { Text = item?.ToString() };
                if (view == null) continue;
                _realized.Add(view);
                AddLogicalChild(view);
                if (ItemTemplate != null && item != null) view.BindingContext = item;
            }
        }
    }

    public class ItemsViewScrolledEventArgs : EventArgs
    {
        public double HorizontalDelta { get; set; }
        public double VerticalDelta { get; set; }
        public int FirstVisibleItemIndex { get; set; }
        public int LastVisibleItemIndex { get; set; }
    }

    public abstract class StructuredItemsView : ItemsView
    {
        public static readonly BindableProperty HeaderProperty = Bp.Of<StructuredItemsView, object>(nameof(Header));
        public static readonly BindableProperty FooterProperty = Bp.Of<StructuredItemsView, object>(nameof(Footer));
        public static readonly BindableProperty ItemsLayoutProperty = Bp.Of<StructuredItemsView, IItemsLayout>(nameof(ItemsLayout), LinearItemsLayout.Vertical);
        public static readonly BindableProperty ItemSizingStrategyProperty = Bp.Of<StructuredItemsView, ItemSizingStrategy>(nameof(ItemSizingStrategy));
        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public object Footer { get => GetValue(FooterProperty); set => SetValue(FooterProperty, value); }
        [TypeConverter(typeof(ItemsLayoutTypeConverter))] public IItemsLayout ItemsLayout { get => (IItemsLayout)GetValue(ItemsLayoutProperty); set => SetValue(ItemsLayoutProperty, value); }
        public ItemSizingStrategy ItemSizingStrategy { get => (ItemSizingStrategy)GetValue(ItemSizingStrategyProperty); set => SetValue(ItemSizingStrategyProperty, value); }
    }

    public enum ItemSizingStrategy { MeasureAllItems, MeasureFirstItem }
    public enum SelectionMode { None, Single, Multiple }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(object previousSelection, object currentSelection)
        {
            PreviousSelection = previousSelection == null ? new List<object>() : new List<object> { previousSelection };
            CurrentSelection = currentSelection == null ? new List<object>() : new List<object> { currentSelection };
        }
        public SelectionChangedEventArgs(IList<object> previousSelection, IList<object> currentSelection)
        { PreviousSelection = previousSelection.ToList(); CurrentSelection = currentSelection.ToList(); }
        public IReadOnlyList<object> PreviousSelection { get; }
        public IReadOnlyList<object> CurrentSelection { get; }
    }

    public class SelectableItemsView : StructuredItemsView
    {
        public static readonly BindableProperty SelectionModeProperty = Bp.Of<SelectableItemsView, SelectionMode>(nameof(SelectionMode));
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SelectableItemsView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SelectableItemsView)b).SelectedItemChanged(o, n));
        public static readonly BindableProperty SelectedItemsProperty = BindableProperty.Create(nameof(SelectedItems), typeof(IList<object>), typeof(SelectableItemsView), null, BindingMode.OneWay,
            defaultValueCreator: b => new ObservableCollection<object>());
        public static readonly BindableProperty SelectionChangedCommandProperty = Bp.Of<SelectableItemsView, ICommand>(nameof(SelectionChangedCommand));
        public static readonly BindableProperty SelectionChangedCommandParameterProperty = Bp.Of<SelectableItemsView, object>(nameof(SelectionChangedCommandParameter));

        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public IList<object> SelectedItems { get => (IList<object>)GetValue(SelectedItemsProperty); set => SetValue(SelectedItemsProperty, value); }
        public ICommand SelectionChangedCommand { get => (ICommand)GetValue(SelectionChangedCommandProperty); set => SetValue(SelectionChangedCommandProperty, value); }
        public object SelectionChangedCommandParameter { get => GetValue(SelectionChangedCommandParameterProperty); set => SetValue(SelectionChangedCommandParameterProperty, value); }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        void SelectedItemChanged(object old, object now)
        {
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(old, now));
            var cmd = SelectionChangedCommand;
            if (cmd != null && cmd.CanExecute(SelectionChangedCommandParameter)) cmd.Execute(SelectionChangedCommandParameter);
        }

        /// <summary>The user taps an item (selects it when SelectionMode is not None).</summary>
        public void SendItemTapped(object item)
        {
            if (SelectionMode == SelectionMode.None) return;
            if (SelectionMode == SelectionMode.Multiple)
            {
                var prev = SelectedItems.ToList();
                if (!SelectedItems.Remove(item)) SelectedItems.Add(item);
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(prev, SelectedItems));
                return;
            }
            SelectedItem = item;
        }
    }

    public class GroupableItemsView : SelectableItemsView
    {
        public static readonly BindableProperty IsGroupedProperty = Bp.Of<GroupableItemsView, bool>(nameof(IsGrouped));
        public static readonly BindableProperty GroupHeaderTemplateProperty = Bp.Of<GroupableItemsView, DataTemplate>(nameof(GroupHeaderTemplate));
        public bool IsGrouped { get => (bool)GetValue(IsGroupedProperty); set => SetValue(IsGroupedProperty, value); }
        public DataTemplate GroupHeaderTemplate { get => (DataTemplate)GetValue(GroupHeaderTemplateProperty); set => SetValue(GroupHeaderTemplateProperty, value); }
    }

    public class CollectionView : GroupableItemsView { }

    public class Picker : View
    {
        public static readonly BindableProperty TitleProperty = Bp.Of<Picker, string>(nameof(Title));
        public static readonly BindableProperty ItemsSourceProperty = Bp.Of<Picker, IList>(nameof(ItemsSource));
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(Picker), -1, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => { var p = (Picker)b; var l = p.ItemsSource; p.SelectedItem = l != null && (int)n >= 0 && (int)n < l.Count ? l[(int)n] : null; p.SelectedIndexChanged?.Invoke(p, EventArgs.Empty); });
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(Picker), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => { var p = (Picker)b; p.SelectedIndex = p.ItemsSource?.IndexOf(n) ?? -1; });
        public static readonly BindableProperty TextColorProperty = Bp.Of<Picker, Color>(nameof(TextColor), Color.Default);
        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public IList<string> Items { get; } = new List<string>();
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public BindingBase ItemDisplayBinding { get; set; }
        public event EventHandler SelectedIndexChanged;
    }
}
