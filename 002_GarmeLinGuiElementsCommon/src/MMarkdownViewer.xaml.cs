/*
 * Shows markdown text held in the MarkdownText dependency property and loads that text from a file
 * path, stream, URL or byte array. It also offers select-all, copy, copy-as-markdown, save-as and
 * print actions. Each loader returns true only after it has assigned MarkdownText, and then
 * records the path or name in _filePath; a caught exception clears _filePath instead. Saving
 * writes MarkdownText unchanged as UTF-8, while printing first converts it to a FlowDocument
 * through MarkdownToFlowDocumentConverter. Both actions therefore need MarkdownText to be set
 * first.
 */
using GarmeLin.Utils;
using GarmeLin.Workspace;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using GarmeLin.GuiElements.Util;
using GarmeLin.Icons;

namespace GarmeLin.GuiElements.Common
{
    /// <summary>
    /// Interaction logic for MMarkdownViewer.xaml
    /// </summary>
    public partial class MMarkdownViewer : System.Windows.Controls.UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// One logger is shared by all instances and is keyed by this control's type, found through
        /// reflection on the static initializer's declaring type.
        /// </summary>
        private static readonly IGuiLog Log = GuiLog.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Stores the value and raises PropertyChanged only when it differs by Equals, returning
        /// whether it changed; setting "a" over "a" returns false and raises no event.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(storage, value))
            {
                return false;
            }

            storage = value;
            this.OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Defaults to false, so the toolbar state is off unless a caller or binding sets it.
        /// </summary>
        public static readonly DependencyProperty HasToolbarProperty =
            DependencyProperty.Register
            (
                "HasToolbar",
                typeof(bool),
                typeof(MMarkdownViewer),
                new PropertyMetadata(false)
            );

        public bool HasToolbar
        {
            get => (bool)GetValue(HasToolbarProperty);
            set => SetValue(HasToolbarProperty, value);
        }

        /// <summary>
        /// Defaults to null and registers no change callback; the loaders, the copy and save
        /// actions and printing all read the text through this property.
        /// </summary>
        public static readonly DependencyProperty MarkdownTextProperty =
            DependencyProperty.Register
            (
                "MarkdownText",
                typeof(string),
                typeof(MMarkdownViewer),
                new PropertyMetadata(null)
            );

        public string MarkdownText
        {
            get => GetValue(MarkdownTextProperty) as string;
            set => SetValue(MarkdownTextProperty, value);
        }

        /// <summary>
        /// Used only as the suggested file name in the save dialog; null leaves that dialog field
        /// empty.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Holds the path, stream name, URL file name or "&lt;FromWeb&gt;" of the last successful
        /// load, and is reset to empty when a load throws.
        /// </summary>
        private string _filePath = "";

        /// <summary>
        /// Constructor
        /// </summary>
        public MMarkdownViewer()
        {
            InitializeComponent();
            // The DataContext is set on the inner layout root rather than on the control itself,
            // so inner bindings resolve against this control while the DataContext the control
            // inherits from its parent stays untouched.
            _layoutRoot.DataContext = this;
        }

        private void ButtonSelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (MarkdownPresenter.Document != null)
            {
                var scrollViewer = GarmeLin.GuiElements.Util.GuiUtil.FindVisualChild<ScrollViewer>(MarkdownPresenter);
                // Keeps the current scroll position, because selecting the whole document can move
                // the view; 0 is only a placeholder when no ScrollViewer is found.
                var currentOffset = scrollViewer?.VerticalOffset ?? 0;

                var start = MarkdownPresenter.Document.ContentStart;
                var end = MarkdownPresenter.Document.ContentEnd;
                MarkdownPresenter.Selection?.Select(start, end);

                if (scrollViewer == null) return;
                // Puts the view back where it was before the selection was made.
                scrollViewer.ScrollToVerticalOffset(currentOffset);
            }
        }

        private void ButtonCopy_Click(object sender, RoutedEventArgs e)
        {
            // An empty selection is skipped, so the clipboard keeps its previous content.
            if (MarkdownPresenter.Selection != null && !MarkdownPresenter.Selection.IsEmpty)
            {
                Clipboard.SetText(MarkdownPresenter.Selection.Text);
            }
        }

        private void ButtonCopyAllAsMarkdown_Click(object sender, RoutedEventArgs e)
        {
            // Copies the raw markdown source, not the rendered text.
            if (MarkdownText != null)
            {
                Clipboard.SetText(MarkdownText);
            }
        }

        private void ButtonSaveAs_Click(object sender, RoutedEventArgs e)
        {
            SaveText();
        }

        private void ButtonPrint_Click(object sender, RoutedEventArgs e)
        {
            PrintText();
        }

        public async Task<bool> OpenDocumentAsync(string filePath)
        {
            if (!string.IsNullOrWhiteSpace(filePath))
            {
                Log.Debug("Open markdown file: " + filePath);
                // The read and the property assignment both run on the control's dispatcher,
                // because MarkdownText is a dependency property owned by the GUI thread. This
                // means the file is also read on that thread. A null or whitespace path returns
                // false without logging.
                return await this.Dispatcher.InvokeAsync
                (
                    () =>
                    {
                        try
                        {
                            MarkdownText = File.ReadAllText(filePath);
                            _filePath = filePath;
                            return true;
                        }
                        catch (Exception ex)
                        {
                            Log.Error("EXCEPTION: Open markdown file from file " + filePath + " failed", ex);
                            _filePath = "";
                            return false;
                        }
                    }
                );
            }
            return false;
        }

        /// <summary>
        /// The stream is read off the GUI thread and only the assignment is marshalled. Disposing
        /// the StreamReader also disposes the caller's stream. A null stream returns false.
        /// </summary>
        public async Task<bool> OpenFromStreamAsync(Stream stream, string name)
        {
            if (stream != null)
            {
                Log.Debug("Open markdown from stream: " + name);
                try
                {
                    string content;

                    // Read stream async
                    using (var reader = new StreamReader(stream))
                    {
                        // An exception here or in the dispatched assignment reaches the catch
                        // below, which clears _filePath and falls through to return false.
                        content = await reader.ReadToEndAsync();
                    }

                    // Assign text on GUI thread
                    return await this.Dispatcher.InvokeAsync
                    (
                        () =>
                        {
                            MarkdownText = content;
                            _filePath = name;
                            return true;
                        }
                    );
                }
                catch (Exception ex)
                {
                    Log.Error("EXCEPTION: Open text from stream " + name + " failed", ex);
                    _filePath = "";
                }
            }
            return false;
        }

        public async Task<bool> OpenFromUrlAsync(string sourceUrl, CookieContainer cookies = null, string referer = null, NameValueCollection extraHeaders = null)
        {
            if (!string.IsNullOrWhiteSpace(sourceUrl))
            {
                Log.Debug("Open markdown from url: " + sourceUrl);
                try
                {
                    // A null or empty download returns false without touching MarkdownText or
                    // _filePath; only a thrown exception clears _filePath.
                    byte[] data = await DownloadUtil.DownloadDataAsync(DownloadUtil.DownloadMethod.DEFAULT, sourceUrl, null, null, cookies, referer, extraHeaders);
                    if (data != null && data.Length > 0)
                    {
                        // Use file name from url only if it has a text format
                        string name = "<FromWeb>";
                        // The URL's last path segment becomes the name only when the URL ends with
                        // one of the accepted text extensions, ignoring case; any other URL keeps
                        // "<FromWeb>".
                        if (sourceUrl.EndsWithIgnoreCaseAny(FileUtil.ACCEPTED_TEXT_FORMATS))
                        {
                            name = Path.GetFileName(sourceUrl);
                        }

                        // The bytes are always decoded as UTF-8, whatever encoding the server
                        // declared.
                        MarkdownText = Encoding.UTF8.GetString(data);
                        _filePath = name;
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("EXCEPTION: Open markdown from URL: " + sourceUrl + " failed", ex);
                    _filePath = "";
                }
            }
            return false;
        }

        public async Task<bool> OpenFromByteArrayAsync(byte[] byteArray, string name)
        {
            // A null or zero-length array returns false before anything is dispatched, so
            // MarkdownText keeps its old value.
            if (byteArray != null && byteArray.Length > 0)
            {
                Log.Debug("Open markdown from byte array size: " + byteArray.Length + ", name: " + name);
                // Assign text on GUI thread
                return await this.Dispatcher.InvokeAsync
                (
                    () =>
                    {
                        try
                        {
                            MarkdownText = Encoding.UTF8.GetString(byteArray);
                            _filePath = name;
                            return true;
                        }
                        catch (FormatException ex)
                        {
                            Log.Error("EXCEPTION: Open markdown from from byte array failed:", ex);
                            _filePath = "";
                        }
                        return false;
                    }
                );
            }
            return false;
        }

        public void SaveText()
        {
            // With no text loaded, no dialog is shown at all.
            if (MarkdownText == null) return;

            Log.Info("SaveAs button clicked");
            try
            {
                var dialog = new System.Windows.Forms.SaveFileDialog();
                dialog.Title = StringUtil.GetResourceText("MMarkdownViewerSaveDialogHeader");
                dialog.CheckPathExists = true;
                dialog.OverwritePrompt = true;
                dialog.RestoreDirectory = true;
                // The dialog offers only *.md files, and its label comes from the resource text.
                dialog.Filter = StringUtil.GetResourceText("MMarkdownViewerSaveDialogFilter") + " (*.md)|*.md";
                dialog.FileName = FileName;

                // Cancelling the dialog does nothing: it writes no file and shows no toast.
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Log.Info("Save pdf to file: " + dialog.FileName);
                    // OverwritePrompt has already asked the user before this replaces an existing
                    // file. The text is written as UTF-8, and a write error lands in the catch,
                    // which shows the error toast.
                    File.WriteAllText(dialog.FileName, MarkdownText, Encoding.UTF8);
                    DialogManager.Instance.ShowNotificationToast(NotificationToast.NotificationType.Info, StringUtil.GetResourceText("ToastHeaderSuccess"), StringUtil.GetResourceText("MMarkdownViewerSaveAsDone"), FontIcon.FontIconType.IconNone);
                }
            }
            catch (Exception ex)
            {
                Log.Error("EXCEPTION: ", ex);
                DialogManager.Instance.ShowNotificationToast(NotificationToast.NotificationType.Error, StringUtil.GetResourceText("ToastHeaderError"), StringUtil.GetResourceText("MMarkdownViewerSaveAsFailed"), FontIcon.FontIconType.IconNone);
            }
        }

        public void PrintText()
        {
            var printDialog = new System.Windows.Controls.PrintDialog();
            // The print dialog comes first, so cancelling it skips the conversion entirely.
            if (printDialog.ShowDialog() == true)
            {
                try
                {
                    // Convert markdown to flowdocument
                    var flowDocument = new MarkdownToFlowDocumentConverter().Convert(MarkdownText, typeof(FlowDocument), null, null) as FlowDocument;
                    // The converter returns null when MarkdownText is null, so printing with no
                    // text loaded only logs.
                    if (flowDocument == null)
                    {
                        Log.Error("FlowDocument is null.");
                        return;
                    }

                    // Adjust flowdocument for printing
                    flowDocument.ColumnWidth = double.PositiveInfinity;
                    // Adds a margin of 50 device-independent units on every side of each printed
                    // page.
                    flowDocument.PagePadding = new Thickness(50);

                    // Print the markdown using a FlowDocumentPaginator
                    var idocPaginatorSource = (IDocumentPaginatorSource)flowDocument;
                    // The FlowDocument is paginated to the page size chosen in the print dialog.
                    // Any failure is only logged and is not shown to the user.
                    printDialog.PrintDocument(idocPaginatorSource.DocumentPaginator, "Markdown document");
                }
                catch (Exception ex)
                {
                    Log.Error("Printing failed", ex);
                }
            }
        }
    }
}
