// Stand-in for Paint.NET's plugin API: the property system behind an effect's dialog and token. It does
// its real work: values are checked against their range or choices, a read-only property refuses a new
// value, and rules bound to a collection follow the properties that they watch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.PropertySystem
{
    public class Property
    {
        private object value;

        public Property(object name, object defaultValue)
        {
            Name = name.ToString();
            value = defaultValue;
        }

        public event EventHandler ValueChanged;

        public string Name { get; }
        public bool ReadOnly { get; set; }

        public object Value
        {
            get => value;
            set
            {
                if (ReadOnly)
                    throw new InvalidOperationException(Name + " is read-only");
                this.value = Validate(value);
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected virtual object Validate(object newValue) => newValue;
    }

    public class Property<T>(object name, T defaultValue) : Property(name, defaultValue)
    {
        public new T Value
        {
            get => (T)base.Value;
            set => base.Value = value;
        }

        protected override object Validate(object newValue) => (T)newValue;
    }

    public class ScalarProperty<T>(object name, T defaultValue, T minValue, T maxValue) : Property<T>(name, defaultValue)
        where T : IComparable<T>
    {
        public T MinValue => minValue;
        public T MaxValue => maxValue;

        protected override object Validate(object newValue)
        {
            T value = (T)newValue;
            if (value.CompareTo(MinValue) < 0 || value.CompareTo(MaxValue) > 0)
                throw new ArgumentOutOfRangeException(Name, value, $"{Name} lies in {MinValue}..{MaxValue}");
            return value;
        }
    }

    public class Int32Property(object name, int defaultValue, int minValue, int maxValue)
        : ScalarProperty<int>(name, defaultValue, minValue, maxValue);

    public class DoubleProperty(object name, double defaultValue, double minValue, double maxValue)
        : ScalarProperty<double>(name, defaultValue, minValue, maxValue);

    public class BooleanProperty(object name, bool defaultValue) : Property<bool>(name, defaultValue);

    public class StaticListChoiceProperty(object name, object[] valueChoices, object defaultValue) : Property<object>(name, defaultValue)
    {
        public object[] ValueChoices => valueChoices;

        public static StaticListChoiceProperty CreateForEnum<TEnum>(object name, TEnum defaultValue, bool sortChoicesByName)
            where TEnum : struct
        {
            IEnumerable<object> choices = Enum.GetValues(typeof(TEnum)).Cast<object>();
            if (sortChoicesByName)
                choices = choices.OrderBy(choice => choice.ToString());
            return new StaticListChoiceProperty(name, choices.ToArray(), defaultValue);
        }

        protected override object Validate(object newValue)
        {
            if (!ValueChoices.Contains(newValue))
                throw new ArgumentOutOfRangeException(Name, newValue, $"{Name} is one of {string.Join(", ", ValueChoices)}");
            return newValue;
        }
    }

    public class PropertyCollection : IEnumerable<Property>
    {
        private readonly List<Property> properties;

        public PropertyCollection(IEnumerable<Property> properties, IEnumerable<PropertyCollectionRule> rules)
        {
            this.properties = properties.ToList();
            foreach (PropertyCollectionRule rule in rules)
                rule.Bind(this);
        }

        public Property this[object name] => properties.Single(property => property.Name == name.ToString());

        public T GetProperty<T>(object name)
            where T : Property => (T)this[name];

        public IEnumerator<Property> GetEnumerator() => properties.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class PropertyCollectionRule
    {
        public abstract void Bind(PropertyCollection properties);
    }

    /// <summary>
    /// Makes the target property read-only while the boolean property is false, or while it is true
    /// when inverted.
    /// </summary>
    public sealed class ReadOnlyBoundToBooleanRule(object targetPropertyName, object booleanPropertyName, bool invert) : PropertyCollectionRule
    {
        public override void Bind(PropertyCollection properties)
        {
            Property target = properties[targetPropertyName];
            BooleanProperty source = properties.GetProperty<BooleanProperty>(booleanPropertyName);
            void Follow() => target.ReadOnly = source.Value == invert;
            source.ValueChanged += (sender, e) => Follow();
            Follow();
        }
    }
}
