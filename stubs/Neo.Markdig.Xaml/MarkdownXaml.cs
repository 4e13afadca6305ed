// Stand-in for Neo.Markdig.Xaml, which no registry serves here: the two members that GarmeLin
// calls, handing on to the served Markdig.Wpf package.
using System.Windows.Documents;
using Markdig;

namespace Neo.Markdig.Xaml
{
    public static class MarkdownXaml
    {
        /// <summary>
        /// Adds the markdown extensions that the XAML renderer can show.
        /// </summary>
        public static MarkdownPipelineBuilder UseXamlSupportedExtensions(MarkdownPipelineBuilder builder)
        {
            return global::Markdig.Wpf.MarkdownExtensions.UseSupportedExtensions(builder);
        }

        public static FlowDocument ToFlowDocument(string markdown, MarkdownPipeline pipeline)
        {
            return global::Markdig.Wpf.Markdown.ToFlowDocument(markdown, pipeline);
        }
    }
}
