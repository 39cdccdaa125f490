// Stand-in for Paint.NET's plugin API: the description of an effect's dialog. The host draws the
// dialog from it; this stand-in keeps what the effect sets, one entry a property.
using System.Collections.Generic;
using System.Linq;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.IndirectUI
{
    public enum ControlInfoPropertyNames
    {
        WindowTitle,
        WindowHelpContentType,
        WindowHelpContent,
        DisplayName,
        ShowResetButton,
        ControlColors,
        ControlStyle,
        Description,
    }

    public enum WindowHelpContentType
    {
        None,
        CustomViaCallback,
    }

    public enum SliderControlStyle
    {
        Hue,
        SaturationHue,
    }

    public class PropertyControlInfo
    {
        private readonly Dictionary<object, string> valueDisplayNames = new Dictionary<object, string>();

        public PropertyControlInfo(Property property)
        {
            Property = property;
            ControlValues[ControlInfoPropertyNames.DisplayName] = property.Name;
        }

        public Property Property { get; }
        public Dictionary<ControlInfoPropertyNames, object> ControlValues { get; } = new Dictionary<ControlInfoPropertyNames, object>();

        public void SetValueDisplayName(object value, string displayName) => valueDisplayNames[value] = displayName;

        public string GetValueDisplayName(object value) => valueDisplayNames.TryGetValue(value, out string name) ? name : value.ToString();
    }

    public class ControlInfo
    {
        public ControlInfo(PropertyCollection properties)
        {
            Controls = properties.Select(property => new PropertyControlInfo(property)).ToList();
        }

        public IReadOnlyList<PropertyControlInfo> Controls { get; }

        public PropertyControlInfo FindControlForPropertyName(object propertyName) =>
            Controls.Single(control => control.Property.Name == propertyName.ToString());

        public void SetPropertyControlValue(object propertyName, ControlInfoPropertyNames controlPropertyName, object value) =>
            FindControlForPropertyName(propertyName).ControlValues[controlPropertyName] = value;
    }
}
