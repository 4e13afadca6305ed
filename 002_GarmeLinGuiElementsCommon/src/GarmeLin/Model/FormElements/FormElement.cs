using System.Collections;

namespace GarmeLin.Model.FormElements
{
    public class FormElement : NotifyPropertyBase
    {
        private object _value;

        public object Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
        }

        /// <summary>
        /// The values a choice control offers for Value.
        /// </summary>
        public IList Choices { get; set; }
    }
}
