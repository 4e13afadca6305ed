using System.Reflection;
using GarmeLin.Model.FormElements;

namespace GarmeLin.Model.Transform
{
    public static class Dto2Model
    {
        /// <summary>
        /// One element for each public instance property of the object, under the property's name,
        /// holding its current value.
        /// </summary>
        public static FormGroup CreateFormGroup(object dto)
        {
            var formGroup = new FormGroup();
            foreach (PropertyInfo property in dto.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                formGroup.Properties[property.Name] = CreateFormElement(property.GetValue(dto));
            }
            return formGroup;
        }

        public static FormElement CreateFormElement(object value)
        {
            return new FormElement { Value = value };
        }
    }
}
