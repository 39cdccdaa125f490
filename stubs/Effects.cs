// Stand-in for Paint.NET's plugin API: the effect base class and what the host reads from an effect.
// The host calls the public members in the order Paint.NET does: the property collection, the config
// UI and the window properties before the dialog opens, then the output for the chosen values.
using System;
using PaintDotNet.Direct2D1;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.Effects
{
    public enum EffectCategory
    {
        Effect,
        Adjustment,
    }

    [Flags]
    public enum EffectFlags
    {
        Configurable = 1,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EffectCategoryAttribute(EffectCategory category) : Attribute
    {
        public EffectCategory Category => category;
    }

    public class EffectEnvironment
    {
        public IDeviceImage SourceImage { get; set; }
    }
}

namespace PaintDotNet.Effects.Gpu
{
    public abstract class PropertyBasedGpuImageEffect
    {
        protected PropertyBasedGpuImageEffect(string name, System.Drawing.Image image, string subMenuName, EffectFlags flags)
        {
            Name = name;
            Image = image;
            SubMenuName = subMenuName;
            Flags = flags;
        }

        public string Name { get; }
        public System.Drawing.Image Image { get; }
        public string SubMenuName { get; }
        public EffectFlags Flags { get; }

        public IServiceProvider Services { get; set; }
        public EffectEnvironment Environment { get; set; }
        public PropertyCollection Token { get; set; }

        public PropertyCollection CreatePropertyCollection() => OnCreatePropertyCollection();

        public ControlInfo CreateConfigUI(PropertyCollection properties) => OnCreateConfigUI(properties);

        public PropertyCollection CreateWindowProperties()
        {
            PropertyCollection windowProperties = new PropertyCollection(
                new[]
                {
                    new Property(ControlInfoPropertyNames.WindowTitle, Name),
                    new Property(ControlInfoPropertyNames.WindowHelpContentType, WindowHelpContentType.None),
                    new Property(ControlInfoPropertyNames.WindowHelpContent, ""),
                },
                new PropertyCollectionRule[0]);
            OnCustomizeConfigUIWindowProperties(windowProperties);
            return windowProperties;
        }

        public IDeviceImage CreateOutput(IDeviceContext deviceContext) => OnCreateOutput(deviceContext);

        protected abstract PropertyCollection OnCreatePropertyCollection();

        protected virtual ControlInfo OnCreateConfigUI(PropertyCollection props) => CreateDefaultConfigUI(props);

        protected virtual void OnCustomizeConfigUIWindowProperties(PropertyCollection props)
        {
        }

        protected abstract IDeviceImage OnCreateOutput(IDeviceContext deviceContext);

        protected static ControlInfo CreateDefaultConfigUI(PropertyCollection props) => new ControlInfo(props);
    }
}
