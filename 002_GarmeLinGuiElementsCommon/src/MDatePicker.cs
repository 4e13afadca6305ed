/*
 * Extends the WPF DatePicker with its own default style, extra dependency properties and two
 * command objects, and copies the first validation error into CurrentValidationError. The
 * constructor builds a descriptor for Validation.Errors. Loaded attaches the change handler and
 * can take focus, and Unloaded detaches it, so errors are followed only while the control is in a
 * loaded tree. The handler also hooks the error collection itself, so a replacement inside it is
 * seen.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GarmeLin.Utils;

namespace GarmeLin.GuiElements.Common {
    public class MDatePicker : DatePicker {

        public static readonly DependencyProperty TypeProperty =
            DependencyProperty.Register("Type", typeof(MDatePickerType), typeof(MDatePicker),
            new PropertyMetadata(MDatePickerType.Default));

        public static readonly DependencyProperty TakeInitialFocusProperty =
            DependencyProperty.Register("TakeInitialFocus", typeof(bool), typeof(MDatePicker),
            new PropertyMetadata(false));

        public static readonly DependencyProperty NullTextProperty =
            DependencyProperty.Register("NullText", typeof(string), typeof(MDatePicker),
            new PropertyMetadata(null));

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(MDatePicker),
            new PropertyMetadata(false));

        public static readonly DependencyProperty CurrentValidationErrorProperty =
            DependencyProperty.Register("CurrentValidationError", typeof(ValidationError), typeof(MDatePicker),
            new PropertyMetadata(null));


        public ICommand MDataPickerTodayCommand { get; protected set; }
        public ICommand MDataPickerClearCommand { get; protected set; }

        static MDatePicker() {
            // Makes WPF look up a default style keyed to MDatePicker instead of using
            // DatePicker's.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MDatePicker), new FrameworkPropertyMetadata(typeof(MDatePicker)));
        }

        public MDatePicker() {
            // Each command object is built with this picker. The setters are protected, so derived
            // pickers can replace them.
            this.MDataPickerTodayCommand = new MDataPickerTodayCommand(this);
            this.MDataPickerClearCommand = new MDataPickerClearCommand(this);

            // Subskripsi ValidateErrorsChange
            DependencyPropertyDescriptor validationErrorDescriptor
                = DependencyPropertyDescriptor.FromProperty(Validation.ErrorsProperty, typeof(DatePicker));

            // The handler is attached here rather than in the constructor so that the Unloaded
            // handler below can undo it each time.
            this.Loaded += (s, o) => {
                // Subskripsi
                validationErrorDescriptor.AddValueChanged(this, MDatePicker_ValidationErrorsChanged);

                // TextBox ini didefault level mendapat initial focus
                if (TakeInitialFocus)
                    this.Focus();
            };

            // Detaching on Unloaded stops the descriptor from keeping this picker reachable once
            // it leaves the tree.
            this.Unloaded += (s, o) => {
                // Unsubscribe
                validationErrorDescriptor.RemoveValueChanged(this, MDatePicker_ValidationErrorsChanged);
            };
        }

        /// <summary>
        /// Sets CurrentValidationError to the first entry of Validation.Errors, or to null when the
        /// list is empty or absent, so bindings see one error at a time. The handler is removed
        /// before it is added, which keeps one subscription per collection however often this runs.
        /// </summary>
        public void MDatePicker_ValidationErrorsChanged(object sender, EventArgs e) {
            ValidationError ve = null;
            var errors = DependencyPropertyDescriptor.FromProperty(Validation.ErrorsProperty, typeof(DatePicker)).GetValue(this)
                                            as ReadOnlyObservableCollection<ValidationError>;

            if (errors != null && errors.Count > 0) {
                ve = errors[0];
                // An error replaced by another while the field stays invalid changes only the
                // collection, not the property, so its changes are followed too.
                ((INotifyCollectionChanged)errors).CollectionChanged -= MDatePicker_ValidationErrorsChanged;
                ((INotifyCollectionChanged)errors).CollectionChanged += MDatePicker_ValidationErrorsChanged;
            }

            CurrentValidationError = ve;
        }

        public MDatePickerType Type {
            get { return (MDatePickerType)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        /// <summary>
        /// This is read only inside the Loaded handler, so a change takes effect at the next
        /// Loaded.
        /// </summary>
        public bool TakeInitialFocus {
            get { return (bool)GetValue(TakeInitialFocusProperty); }
            set { SetValue(TakeInitialFocusProperty, value); }
        }

        public string NullText {
            get { return GetValue(NullTextProperty) as string; }
            set { SetValue(NullTextProperty, value); }
        }

        public bool IsReadOnly {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>
        /// Written only by MDatePicker_ValidationErrorsChanged. It holds the first current
        /// validation error, or null.
        /// </summary>
        public ValidationError CurrentValidationError {
            get { return GetValue(CurrentValidationErrorProperty) as ValidationError; }
            set { SetValue(CurrentValidationErrorProperty, value); }
        }

        public enum MDatePickerType {
            Default
        };


    }

}
