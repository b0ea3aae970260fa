/*
 * Uses one XML list of field definitions to check posted form values and to build the stored
 * answer data.
 */
using RegisterService.Form.Validate;
using System.Web.Mvc;
using System.Xml.Linq;

namespace RegisterService.Helper
{
    public class FormHelper
    {
        public static ValidateResult FieldsValidate(XElement fields, FormCollection collection)
        {
            ValidateResult validateResult = new ValidateResult();
            foreach (XElement field in fields.Elements("field"))
            {
                // A field is checked only when its required attribute reads true; a blank or
                // whitespace value adds a message made from its title.
                if ((bool?)field.Attribute("required") == true && string.IsNullOrWhiteSpace(collection[(string)field.Attribute("name")]))
                    validateResult.Errors.Add("請填寫" + (string)field.Attribute("title"));
            }
            return validateResult;
        }

        public static XElement FillData(XElement fields, FormCollection collection)
        {
            // Works on a copy so the caller's definitions stay unchanged; a value that was not
            // posted becomes empty text.
            XElement data = new XElement(fields);
            foreach (XElement field in data.Elements("field"))
                field.Value = collection[(string)field.Attribute("name")] ?? "";
            return data;
        }
    }
}
