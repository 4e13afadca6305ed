/*
 * Hosts an AvalonEdit text editor with a toolbar for font size, printing, a file-info dialog and
 * an in-document search panel. Text comes from a file path, a stream, a URL download or a byte
 * array; the loaders that use the Dispatcher do their loading on the UI thread. Each loader sets
 * the highlighting from the name's extension and records that name in _filePath, which the info
 * dialog later reads. Search state is held in properties that raise PropertyChanged for the bound
 * XAML. Changing the term or an option re-runs the search, rebuilds the highlight renderer and
 * selects the match nearest the caret.
 */
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Rendering;
using ICSharpCode.AvalonEdit.Search;
using GarmeLin.Icons;
using GarmeLin.Utils;
using GarmeLin.Workspace;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using static GarmeLin.Icons.FontIcon;

namespace GarmeLin.GuiElements.Common
{
    /// <summary>
    ///  Code behind for MTextEditor
    /// </summary>
    public partial class MTextEditor : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// One logger per declaring type, taken by reflection from the static initializer's own
        /// method.
        /// </summary>
        private static readonly Util.IGuiLog Log = Util.GuiLog.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Writes the backing field and raises PropertyChanged only when the value differs, so
        /// assigning an equal value returns false and notifies nobody.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (object.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            OnPropertyChanged(propertyName);

            return true;
        }
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Font-size bounds and current size as dependency properties, with defaults of 8, 24 and
        /// 12, so the XAML can bind to them.
        /// </summary>
        public static readonly DependencyProperty FontSizeMinProperty =
            DependencyProperty.Register("FontSizeMin", typeof(double), typeof(MTextEditor), new PropertyMetadata(8.0));
        public static readonly DependencyProperty FontSizeMaxProperty =
            DependencyProperty.Register("FontSizeMax", typeof(double), typeof(MTextEditor), new PropertyMetadata(24.0));
        public static readonly DependencyProperty CurrentFontSizeProperty =
            DependencyProperty.Register("CurrentFontSize", typeof(double), typeof(MTextEditor), new PropertyMetadata(12.0));
        public double FontSizeMin { get { return (double)GetValue(FontSizeMinProperty); } set { SetValue(FontSizeMinProperty, value); } }
        public double FontSizeMax { get { return (double)GetValue(FontSizeMaxProperty); } set { SetValue(FontSizeMaxProperty, value); } }
        public double CurrentFontSize
        {
            get { return (double)GetValue(CurrentFontSizeProperty); }
            set
            {
                // Clamps into [FontSizeMin, FontSizeMax]; with the defaults, setting 25 stores 24
                // and setting 3 stores 8.
                double fontSize = Math.Min(Math.Max(value, FontSizeMin), FontSizeMax);
                SetValue(CurrentFontSizeProperty, fontSize);
            }
        }

        public static readonly DependencyProperty HasToolbarProperty =
            DependencyProperty.Register("HasToolbar", typeof(bool), typeof(MTextEditor), new PropertyMetadata(false));
        public bool HasToolbar { get { return (bool)GetValue(HasToolbarProperty); } set { SetValue(HasToolbarProperty, value); } }

        /// <summary>
        /// Bound to Ctrl+F in the constructor and only opens the search panel.
        /// </summary>
        public static readonly RoutedCommand OpenSearchCommand = new RoutedCommand();

        // private members

        private string _filePath = "";

        public MTextEditor()
        {
            InitializeComponent();

            // Points the XAML bindings at this control's own properties (search state, font size,
            // toolbar flag).
            _layoutRoot.DataContext = this;

            // Uses Display text formatting, which snaps glyphs to pixels, for the whole control.
            SetValue(TextOptions.TextFormattingModeProperty, TextFormattingMode.Display);

            // Ctrl+F anywhere inside the control sets IsSearchOpen; unlike the toolbar button it
            // never closes or resets the panel.
            var binding = new KeyBinding(OpenSearchCommand, Key.F, ModifierKeys.Control);
            InputBindings.Add(binding);
            CommandBindings.Add(new CommandBinding(OpenSearchCommand,
                (s, e) => { IsSearchOpen = true; }));

            // Gives the editor keyboard focus once it is loaded so typing goes straight into the
            // text.
            TextEditor.Loaded += (s, e) => { TextEditor.Focus(); };
        }

        #region ToolbarButtons

        private void ButtonSearch_Click(object sender, RoutedEventArgs e)
        {
            // The toolbar button toggles the panel, and closing it also clears the term, matches
            // and highlights through ResetSearch.
            IsSearchOpen = !IsSearchOpen;
            if (!IsSearchOpen)
            {
                ResetSearch();
            }
        }

        private void ButtonPrint_Click(object sender, RoutedEventArgs e)
        {
            PrintText();
        }

        private void ButtonInfo_Click(object sender, RoutedEventArgs e)
        {
            ShowFileInfoDialog();
        }

        private void ButtonIncreaseFontSize_Click(object sender, RoutedEventArgs e)
        {
            IncreaseFontSize();
        }

        private void ButtonDecreaseFontSize_Click(object sender, RoutedEventArgs e)
        {
            DecreaseFontSize();
        }

        private void IncreaseFontSize()
        {
            // Steps by one point; the CurrentFontSize setter clamps, so at 24 an increase stays at
            // 24.
            CurrentFontSize++;
        }

        private void DecreaseFontSize()
        {
            CurrentFontSize--;
        }

        private void TextEditor_MouseWheelEventHandler(object sender, MouseWheelEventArgs e)
        {
            // Ctrl plus wheel zooms by one point per wheel event, with the direction taken from
            // the sign of Delta.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                if (e.Delta > 0) { IncreaseFontSize(); }
                else { DecreaseFontSize(); }
                // Marks the event handled so the editor does not also scroll while zooming.
                e.Handled = true;
            }
        }

        #endregion ToolbarButtons

        #region Load_Text
        /// <summary>
        /// Loads the text editor source based on the provided file path asynchronously.
        /// </summary>
        /// <param name="filePath">The path of the file to load.</param>
        /// <returns>A Task representing the asynchronous operation. The task object's Result property indicates whether the operation succeeded or not.</returns>
        public async Task<bool> OpenDocumentAsync(string filePath)
        {
            // A null, empty or whitespace path returns false without touching the editor or
            // _filePath.
            if (!string.IsNullOrWhiteSpace(filePath))
            {
                Log.Debug($"Open text file: {filePath}");
                // Runs the load on the control's Dispatcher, because the editor's document may
                // only be changed on the UI thread; the awaited operation yields the lambda's
                // bool.
                return await this.Dispatcher.InvokeAsync(() =>
                {
                    try
                    {
                        TextEditor.Load(filePath);
                        // Picks highlighting by extension, such as ".cs"; an extension the manager
                        // does not know gives no highlighting.
                        TextEditor.SyntaxHighlighting = HighlightingManager.Instance.GetDefinitionByExtension(Path.GetExtension(filePath));
                        // The name is recorded only after a successful load, and any failure
                        // clears it, so the info dialog never shows a name for text that did not
                        // load.
                        _filePath = filePath;
                        return true;
                    }
                    catch (Exception ex)
                    {
                        Log.Error($"EXCEPTION: Open text file from file {filePath} failed", ex);
                        _filePath = "";
                    }
                    return false;
                });
            }
            return false;
        }

        public async Task<bool> OpenFromStreamAsync(Stream stream, string name)
        {
            if (stream != null)
            {
                Log.Debug($"Open text from stream: {name}");
                // Same UI-thread load as the file path, but from the caller's stream; this method
                // does not dispose the stream.
                return await this.Dispatcher.InvokeAsync(() =>
                {
                    try
                    {
                        TextEditor.Load(stream);
                        TextEditor.SyntaxHighlighting = HighlightingManager.Instance.GetDefinitionByExtension(Path.GetExtension(name));
                        _filePath = name;
                        return true;
                    }
                    catch (Exception ex)
                    {
                        Log.Error($"EXCEPTION: Open text from stream {name} failed", ex);
                        _filePath = "";
                    }
                    return false;
                });
            }
            return false;
        }

        public async Task<bool> OpenFromUrlAsync(string sourceUrl, CookieContainer cookies = null, string referer = null, System.Collections.Specialized.NameValueCollection extraHeaders = null)
        {
            if (!string.IsNullOrWhiteSpace(sourceUrl))
            {
                Log.Debug($"Open text from url: {sourceUrl}");

                try
                {
                    // The download is awaited before the editor is touched, and a null or empty
                    // result falls through to false.
                    byte[] content = await DownloadUtil.DownloadDataAsync(DownloadUtil.DownloadMethod.DEFAULT,
                                                                          sourceUrl, cookies: cookies, referer: referer, extraHeaders: extraHeaders);
                    if (content != null && content.Length > 0)
                    {
                        using (MemoryStream ms = new MemoryStream(content))
                        {
                            var name = "FromWeb";
                            // Keeps the URL's last path segment as the name only when the URL ends
                            // in an accepted text extension. For example, ".../notes/readme.txt"
                            // gives "readme.txt", and anything else is named "FromWeb" and gets no
                            // extension-based highlighting.
                            if (sourceUrl.EndsWithIgnoreCaseAny(FileUtil.ACCEPTED_TEXT_FORMATS))
                            {
                                name = Path.GetFileName(sourceUrl);
                            }
                            TextEditor.Load(ms);
                            TextEditor.SyntaxHighlighting = HighlightingManager.Instance.GetDefinitionByExtension(Path.GetExtension(name));
                            _filePath = name;
                        }
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error($"EXCEPTION: Open text from URL: {sourceUrl} failed", ex);
                    _filePath = "";
                }
                return false;
            }
            return false;
        }

        public async Task<bool> OpenFromByteArrayAsync(byte[] byteArray, string name)
        {
            // A null or empty array returns false without changing the editor.
            if (byteArray != null && byteArray.Length > 0)
            {
                Log.Debug($"Open text from byte array size: {byteArray.Length}, name: {name}");
                // Wraps the bytes in a MemoryStream, disposed after loading, and loads on the UI
                // thread like the other loaders.
                return await this.Dispatcher.InvokeAsync(() =>
                {
                    try
                    {
                        using (MemoryStream ms = new MemoryStream(byteArray))
                        {
                            TextEditor.Load(ms);
                            TextEditor.SyntaxHighlighting = HighlightingManager.Instance.GetDefinitionByExtension(Path.GetExtension(name));
                            _filePath = name;
                        }
                        return true;
                    }
                    catch (FormatException ex)
                    {
                        Log.Error("EXCEPTION: Open text from from byte array failed:", ex);
                        _filePath = "";
                    }
                    return false;
                });
            }
            return false;
        }
        #endregion Load_Text

        public void PrintText()
        {
            // Configure printer dialog box
            PrintDialog printDialog = new PrintDialog();

            // Show print dialog box
            bool? result = printDialog.ShowDialog();

            // Process print dialog box results
            if (result == true)
            {
                // Builds a FlowDocument from the editor's content, then copies the editor's font
                // so the printout matches the screen.
                FlowDocument doc = ICSharpCode.AvalonEdit.Utils.DocumentPrinter.CreateFlowDocumentForEditor(TextEditor);
                doc.FontFamily = TextEditor.FontFamily;
                doc.FontSize = TextEditor.FontSize;

                // An infinite column width makes each page a single column instead of the
                // FlowDocument default of several.
                doc.ColumnWidth = double.PositiveInfinity;
                doc.PagePadding = new Thickness(50);
                IDocumentPaginatorSource idpSource = doc;
                printDialog.PrintDocument(idpSource.DocumentPaginator, "Text document");
            }
        }

        public MTextInformation GetTextFileInformation()
        {
            string fileExtension = Path.GetExtension(_filePath);

            // FileSize is the length of the editor text in characters, not bytes on disk, and
            // LineNumbers is the editor's line count.
            var textInformation = new MTextInformation
            {
                FileSize = TextEditor.Text.Length,
                FileFormat = FileUtil.GetTextFormat(fileExtension),
                LineNumbers = TextEditor.LineCount,
            };

            // Name and full path are filled only when something was loaded. A name without a
            // directory, such as "FromWeb", is resolved by GetFullPath against the process's
            // current directory.
            if (!string.IsNullOrEmpty(_filePath))
            {
                textInformation.FileName = Path.GetFileName(_filePath);
                textInformation.FilePath = Path.GetFullPath(_filePath);
            }
            return textInformation;
        }

        // Show file info dialog
        private void ShowFileInfoDialog()
        {
            // Returns without a dialog when the editor has no document.
            if (TextEditor.Document == null)
            {
                return;
            }
            var textInformation = GetTextFileInformation();

            var infoElement = new MTextEditorInfo();
            // Hands the collected information to a MTextEditorInfo element, which is shown as the
            // body of a custom dialog with only a close button and the width argument 512.
            infoElement.CreateDataContext(textInformation);

            DialogManager.Instance.ShowCustomDialog(StringUtil.GetResourceText("MTextEditorInfoDialogHeader"), null, null,
                                                    StringUtil.GetResourceText("DialogButtonClose"), infoElement, null, 512);
        }

        #region Search-Panel

        public bool IsSearchOpen
        {
            get { return _isSearchOpen; }
            set { this.SetProperty(ref _isSearchOpen, value); }
        }
        private bool _isSearchOpen;

        /// <summary>
        /// Every change runs a new search and then moves focus back to the search box, because
        /// Search selects a match and focuses the editor.
        /// </summary>
        public string SearchTerm
        {
            get { return _searchTerm; }
            set
            {
                this.SetProperty(ref _searchTerm, value);
                Search();
                SearchTermBox.Focus();
            }
        }
        private string _searchTerm;

        public bool IsSearchMatchCase
        {
            get { return _searchMatchCase; }
            set
            {
                this.SetProperty(ref _searchMatchCase, value);
                Search();
            }
        }
        private bool _searchMatchCase;

        public bool IsSearchMatchWholeWord
        {
            get { return _searchMatchWholeWord; }
            set
            {
                this.SetProperty(ref _searchMatchWholeWord, value);
                Search();
            }
        }
        private bool _searchMatchWholeWord;

        public bool IsSearchHighlightAll
        {
            get { return _searchHighlightAll; }
            set
            {
                this.SetProperty(ref _searchHighlightAll, value);
                Search();
            }
        }
        private bool _searchHighlightAll;

        /// <summary>
        /// 1-based position of the selected match, where 0 means no match is selected.
        /// </summary>
        public int SearchMatchItemNo
        {
            get { return _searchMatchesItemNo; }
            // SearchMatchedText is computed from this value and the count, so both setters raise
            // its change notification themselves.
            set { this.SetProperty(ref _searchMatchesItemNo, value); OnPropertyChanged("SearchMatchedText"); }
        }
        private int _searchMatchesItemNo;

        public int SearchMatchesCount
        {
            get { return _searchMatchesCount; }
            set { this.SetProperty(ref _searchMatchesCount, value); OnPropertyChanged("SearchMatchedText"); }
        }
        private int _searchMatchesCount;

        public string SearchMatchedText
        {
            // Fills the resource format with the position and the count, for example 3 and 7.
            get { return string.Format(StringUtil.GetResourceText("MTextEditorSearchMatchesCount"), SearchMatchItemNo, SearchMatchesCount); }
        }

        public bool IsSearchMatchesVisible
        {
            get { return _isSearchMatchesVisible; }
            set { this.SetProperty(ref _isSearchMatchesVisible, value); }
        }
        private bool _isSearchMatchesVisible;

        /// <summary>
        /// Matches from the last executed search in document order; SearchNext walks this list and
        /// indexes into it.
        /// </summary>
        private List<ISearchResult> _allMatches;
        /// <summary>
        /// Renderer currently attached to the text view when highlight-all is on, kept so
        /// ClearSearchHighlight can detach it.
        /// </summary>
        private MTextEditorSearchBackgroundRenderer _searchRenderer;

        /// <summary>
        /// Term of the last search that found matches; the Next and Previous buttons compare it
        /// with SearchTerm to decide between a fresh search and stepping.
        /// </summary>
        private string _searchTermExecuted;

        #region Search functions

        private void Search()
        {
            // Removes the old highlights and zeroes the counters first, so an empty term or a
            // search with no matches leaves no stale state.
            ClearSearchHighlight();

            SearchMatchesCount = 0;
            SearchMatchItemNo = 0;
            if (string.IsNullOrEmpty(SearchTerm))
            {
                return;
            }

            // Plain-text search, not regex; the factory takes an ignore-case flag, so the
            // match-case option is negated.
            ISearchStrategy searchStrategy = SearchStrategyFactory.Create(SearchTerm, !IsSearchMatchCase, IsSearchMatchWholeWord,
                                                                          SearchMode.Normal);
            _searchTermExecuted = SearchTerm;
            // Scans the whole document, from offset 0 over its full length, at once.
            _allMatches = searchStrategy.FindAll(TextEditor.Document, 0, TextEditor.Document.TextLength).ToList();
            if (!_allMatches.Any())
            {
                IsSearchMatchesVisible = false;
                // Clearing the executed term makes the next Next or Previous click run a full
                // search again instead of stepping through an empty list.
                _searchTermExecuted = null;
                DialogManager.Instance.ShowNotificationToast(NotificationToast.NotificationType.Info,
                                                             StringUtil.GetResourceText("MTextEditorSearchTooltip"),
                                                             StringUtil.GetResourceText("MTextEditorSearchNoMatchesFoundTooltip"),
                                                             FontIconType.IconNone);
                return;
            }

            if (IsSearchHighlightAll)
            {
                // A new renderer holds one segment per match and is added to the view's background
                // renderers, so every match is painted and not only the selected one.
                _searchRenderer = new MTextEditorSearchBackgroundRenderer();
                foreach (var match in _allMatches)
                {
                    _searchRenderer.CurrentResults.Add(new ICSharpCode.AvalonEdit.Document.TextSegment
                    {
                        StartOffset = match.Offset,
                        Length = match.Length
                    });
                }

                TextEditor.TextArea.TextView.BackgroundRenderers.Add(_searchRenderer);
            }

            SearchMatchesCount = _allMatches.Count;
            IsSearchMatchesVisible = true;
            // Selects the first match at or after the caret, wrapping to the first match in the
            // document.
            SearchNext(true);
        }

        private void SearchNext(bool goForward)
        {
            // Does nothing when there is no match list or it is empty.
            if (_allMatches == null || _allMatches.Count == 0)
            {
                return;
            }

            // Forward picks the first match starting at or after the caret. After a match is
            // selected the caret sits at its end, so with matches at 10 and 40 (length 3) the
            // caret at 13 picks 40, and the caret at 43 wraps to 10.
            int caretOffset = TextEditor.CaretOffset;
            ISearchResult nextResult = null;
            if (goForward)
            {
                nextResult = _allMatches.FirstOrDefault(m => m.Offset >= caretOffset) ?? _allMatches.First();
            }
            else
            {
                // Backward takes the last match ending at or before the selection's start, so the
                // one before the selected match, wrapping to the last.
                nextResult = _allMatches.AsEnumerable().Reverse().FirstOrDefault(m => m.Offset + m.Length <= TextEditor.SelectionStart) ?? _allMatches?.Last();
            }

            SearchMatchesCount = _allMatches.Count;
            // IndexOf plus one turns the list position into the 1-based number shown in the panel.
            SearchMatchItemNo = _allMatches.IndexOf(nextResult) + 1;

            TextEditor.Focus();

            // Selecting the match also moves the caret, which sets the starting point for the next
            // forward step.
            TextEditor.Select(nextResult.Offset, nextResult.Length);

            var line = TextEditor.Document.GetLineByOffset(nextResult.Offset);
            TextEditor.ScrollToLine(line.LineNumber);

            // Visual lines must be built before GetVisualPosition can give the match's x
            // coordinate after the vertical scroll.
            TextEditor.TextArea.TextView.EnsureVisualLines();
            Point pos = TextEditor.TextArea.TextView.GetVisualPosition(new TextViewPosition(TextEditor.Document.GetLocation(nextResult.Offset)), VisualYPosition.LineTop);
            var currentVisibleWidth = TextEditor.TextArea.TextView.ActualWidth;
            // Centres the match horizontally. A match at x=900 in a 600-wide view scrolls to 600,
            // and a match near the left edge clamps to 0.
            var newOffset = Math.Max(0, pos.X - currentVisibleWidth / 2);
            TextEditor.ScrollToHorizontalOffset(newOffset);
        }
        #endregion

        // Toolbar events
        private void OnNextFoundClick(object sender, RoutedEventArgs e)
        {
            // When the term changed since the last search that found matches, a full search is
            // run, which already selects a match; otherwise it steps forward.
            if (!string.Equals(SearchTerm, _searchTermExecuted))
            {
                Search();
            }
            else
            {
                SearchNext(true);
            }
        }

        private void OnPrevFoundClick(object sender, RoutedEventArgs e)
        {
            // Same choice as Next, but stepping backward from the selection's start.
            if (!string.Equals(SearchTerm, _searchTermExecuted))
            {
                Search();
            }
            else
            {
                SearchNext(false);
            }
        }

        private void OnCloseSearchClick(object sender, RoutedEventArgs e)
        {
            IsSearchOpen = false;
            ResetSearch();
        }

        // Help functions
        private void ResetSearch()
        {
            ClearSearchHighlight();
            _allMatches = null;
            // Setting the term to null runs Search through the setter, which returns early because
            // the term is empty.
            SearchTerm = null;
            _searchTermExecuted = null;
            SearchMatchesCount = 0;
            SearchMatchItemNo = 0;
            IsSearchOpen = false;
            IsSearchMatchesVisible = false;
        }

        private void ClearSearchHighlight()
        {
            if (_searchRenderer != null)
            {
                // The renderer is detached and the background layer invalidated, otherwise the old
                // highlights stay painted until the next redraw.
                TextEditor.TextArea.TextView.BackgroundRenderers.Remove(_searchRenderer);
                _searchRenderer = null;
                TextEditor.TextArea.TextView.InvalidateLayer(KnownLayer.Background);
            }
        }
        #endregion Search-Panel
    }
}
