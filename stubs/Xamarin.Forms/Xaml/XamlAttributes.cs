// Stands in for Xamarin.Forms.Xaml (no rendering): the attributes the XAML build step writes and the app's
// code-behind carries, the markup-extension contract and the exception a XAML page fails to open with.
using System;

namespace Xamarin.Forms.Xaml
{
    [Flags]
    public enum XamlCompilationOptions { Skip = 1 << 0, Compile = 1 << 1 }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { XamlCompilationOptions = xamlCompilationOptions; }
        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }

    /// <summary>Written by the build step: which embedded resource holds the XAML of <see cref="Type"/>.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class XamlResourceIdAttribute : Attribute
    {
        public XamlResourceIdAttribute(string resourceId, string path, Type type) { ResourceId = resourceId; Path = path; Type = type; }
        public string ResourceId { get; set; }
        public string Path { get; set; }
        public Type Type { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class XamlFilePathAttribute : Attribute
    {
        public XamlFilePathAttribute(string filePath = "") { FilePath = filePath; }
        public string FilePath { get; }
    }

    public interface IMarkupExtension
    {
        object ProvideValue(IServiceProvider serviceProvider);
    }

    public interface IMarkupExtension<out T> : IMarkupExtension
    {
        new T ProvideValue(IServiceProvider serviceProvider);
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class AcceptEmptyServiceProviderAttribute : Attribute { }

    /// <summary>A XAML page that names a type, member, converter, resource key or handler that does not exist.</summary>
    public class XamlParseException : Exception
    {
        public XamlParseException(string message) : base(message) { }
        public XamlParseException(string message, string file, int line, int position, Exception innerException = null)
            : base($"{file}({line},{position}): {message}", innerException)
        { File = file; LineNumber = line; LinePosition = position; }
        public string File { get; }
        public int LineNumber { get; }
        public int LinePosition { get; }
    }
}

namespace Xamarin.Forms.Xaml
{
    public interface IProvideValueTarget
    {
        object TargetObject { get; }
        object TargetProperty { get; }
    }

    public interface IRootObjectProvider
    {
        object RootObject { get; }
    }
}
