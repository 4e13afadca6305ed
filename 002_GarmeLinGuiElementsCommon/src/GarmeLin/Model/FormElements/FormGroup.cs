using System.Collections.Generic;

namespace GarmeLin.Model.FormElements
{
    /// <summary>
    /// Form elements by name, for a view to bind to.
    /// </summary>
    public class FormGroup
    {
        public Dictionary<string, FormElement> Properties { get; } = new Dictionary<string, FormElement>();
    }
}
