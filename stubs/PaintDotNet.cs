// Stand-in for Paint.NET's plugin API: the plugin's support information, colours, services and shell.
using System;
using System.Windows.Forms;

namespace PaintDotNet
{
    public interface IPluginSupportInfo
    {
        string DisplayName { get; }
        string Author { get; }
        Version Version { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginSupportInfoAttribute(Type pluginSupportInfoProvider) : Attribute
    {
        public Type PluginSupportInfoProvider => pluginSupportInfoProvider;
        public string DisplayName { get; set; }
    }

    public struct ColorBgra
    {
        public uint Bgra;

        public static ColorBgra Black => FromBgr(0, 0, 0);
        public static ColorBgra White => FromBgr(255, 255, 255);
        public static ColorBgra Magenta => FromBgr(255, 0, 255);
        public static ColorBgra Green => FromBgr(0, 128, 0);

        public static ColorBgra FromUInt32(uint bgra) => new ColorBgra { Bgra = bgra };
        public static ColorBgra FromBgr(byte b, byte g, byte r) => FromUInt32(0xFF000000u | (uint)(r << 16 | g << 8 | b));
    }

    public static class ServiceProviderExtensions
    {
        public static T GetService<T>(this IServiceProvider services) => (T)services.GetService(typeof(T));
    }
}

namespace PaintDotNet.AppModel
{
    public interface IShellService
    {
        void LaunchUrl(IWin32Window owner, string url);
    }
}
