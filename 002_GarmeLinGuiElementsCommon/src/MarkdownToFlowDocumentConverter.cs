using Markdig;
using GarmeLin.ValueConverters;
using Neo.Markdig.Xaml;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using GarmeLin.Utils;

namespace GarmeLin.GuiElements.Common
{
    /// <summary>
    /// Turns a markdown string into a WPF FlowDocument, using a Markdig pipeline limited to
    /// XAML-supported extensions, and gives the document the application's input-field background
    /// when that resource exists.
    /// </summary>
    public class MarkdownToFlowDocumentConverter : BaseValueConverter<MarkdownToFlowDocumentConverter>
    {
        /// <summary>
        /// Built once and shared by every conversion, because the pipeline is static.
        /// </summary>
        private static readonly MarkdownPipeline XamlSupportedPipeline = MarkdownXaml.UseXamlSupportedExtensions(
            new MarkdownPipelineBuilder()
        ).Build();

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            // A value that is not a string makes this cast throw an InvalidCastException.
            var flowDocument = MarkdownXaml.ToFlowDocument((string)value, XamlSupportedPipeline);

            var brush = Application.Current.TryFindResource("MBrushInputFieldBackgroundDefault") as Brush;
            // When the resource is missing or is not a Brush, the document keeps its default
            // background.
            if (brush != null)
            {
                flowDocument.Background = brush;
            }

            return flowDocument;
        }
    }
}
