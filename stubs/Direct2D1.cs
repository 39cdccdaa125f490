// Stand-in for Paint.NET's plugin API: Direct2D, the renderer. It computes no pixels: each effect
// records its inputs and the values set on it, and prints as the graph that the host would render,
// for example Invert(Sepia(Source)).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1
{
    public interface IDeviceContext
    {
    }

    public interface IDeviceImage
    {
    }

    public sealed class DeviceContext : IDeviceContext
    {
    }

    public sealed class DeviceImage(string name) : IDeviceImage
    {
        public override string ToString() => name;
    }
}

namespace PaintDotNet.Direct2D1.Effects
{
    public sealed class EffectInput(DeviceEffect effect, int index)
    {
        public void Set(IDeviceImage image, bool retain) => effect.SetInput(index, image, retain);
    }

    public sealed class EffectValue<T>(Dictionary<string, object> values, string name)
    {
        public void SetValue(T value) => values[name] = value;
    }

    public abstract class DeviceEffect : IDeviceImage
    {
        private readonly List<IDeviceImage> inputs = new List<IDeviceImage>();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>
        /// The device context is ignored in this stub; in Paint.NET a device effect is created on
        /// the device context it is given.
        /// </summary>
        protected DeviceEffect(IDeviceContext deviceContext)
        {
            InputCount = 1;
        }

        public int InputCount
        {
            get => inputs.Count;
            set
            {
                while (inputs.Count < value)
                    inputs.Add(null);
                inputs.RemoveRange(value, inputs.Count - value);
            }
        }

        public EffectInput Input => new EffectInput(this, 0);

        public void SetInput(int index, IDeviceImage image, bool retain) => inputs[index] = image;

        protected EffectValue<T> Value<T>([CallerMemberName] string name = null) => new EffectValue<T>(values, name);

        public override string ToString()
        {
            string settings = string.Join(", ", values.Select(value => string.Format(CultureInfo.InvariantCulture, "{0}={1}", value.Key, value.Value)));
            string sources = string.Join(", ", inputs.Select(input => input?.ToString() ?? "null"));
            return GetType().Name.Replace("Effect", "") + "(" + string.Join("; ", new[] { settings, sources }.Where(part => part.Length > 0)) + ")";
        }
    }

    public sealed class InputSelectorEffect(IDeviceContext deviceContext) : DeviceEffect(deviceContext)
    {
        public InputSelectorEffect Properties => this;
        public EffectValue<int> Index => Value<int>();
    }

    public sealed class SepiaEffect(IDeviceContext deviceContext) : DeviceEffect(deviceContext)
    {
        public SepiaEffect Properties => this;
    }

    public sealed class GrayscaleEffect(IDeviceContext deviceContext) : DeviceEffect(deviceContext)
    {
        public GrayscaleEffect Properties => this;
    }

    public sealed class InvertEffect(IDeviceContext deviceContext) : DeviceEffect(deviceContext)
    {
        public InvertEffect Properties => this;
    }

    public sealed class PdnBrightnessContrastEffect(IDeviceContext deviceContext) : DeviceEffect(deviceContext)
    {
        public PdnBrightnessContrastEffect Properties => this;
        public EffectValue<float> Brightness => Value<float>();
        public EffectValue<float> Contrast => Value<float>();
    }

    public sealed class PdnHueSaturationLightnessEffect(IDeviceContext deviceContext) : DeviceEffect(deviceContext)
    {
        public PdnHueSaturationLightnessEffect Properties => this;
        public EffectValue<float> HueAngleDelta => Value<float>();
        public EffectValue<float> SaturationFactor => Value<float>();
        public EffectValue<float> LightnessDelta => Value<float>();
    }

    public sealed class TemperatureAndTintEffect(IDeviceContext deviceContext) : DeviceEffect(deviceContext)
    {
        public TemperatureAndTintEffect Properties => this;
        public EffectValue<float> Temperature => Value<float>();
        public EffectValue<float> Tint => Value<float>();
    }
}
