// Does the host's part for the effect, as Paint.NET does it: loads the effect, shows its dialog as text,
// runs it on the Name=Value arguments given, and with the argument "help" presses the dialog's help
// button. It is the effect's service provider too, with a shell that prints the address of a link.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PaintDotNet;
using PaintDotNet.AppModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Effects;
using PaintDotNet.Effects.Gpu;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;

namespace CombinedAdjustmentsExample
{
    public class Host : IServiceProvider, IShellService
    {
        public Host()
        {
            // Loads the effect assembly by name and keeps the one concrete subclass of
            // PropertyBasedGpuImageEffect in it; Single throws if there is none or more than one,
            // so the assembly must hold exactly one.
            Type effectType = Assembly.Load("CombinedAdjustmentsEffect").GetTypes()
                .Single(type => type.IsSubclassOf(typeof(PropertyBasedGpuImageEffect)) && !type.IsAbstract);
            Effect = (PropertyBasedGpuImageEffect)Activator.CreateInstance(effectType);
            // Services is set before any other call on the effect, so the effect can already ask
            // for the host's IShellService. GetService below answers with the host itself.
            Effect.Services = this;
            // The config UI is built from this same collection, so its controls hold the Property
            // objects that Set later changes. Rules bound in the collection already apply here.
            Properties = Effect.CreatePropertyCollection();
            ConfigUI = Effect.CreateConfigUI(Properties);
            WindowProperties = Effect.CreateWindowProperties();
        }

        public PropertyBasedGpuImageEffect Effect { get; }
        public PropertyCollection Properties { get; }
        public ControlInfo ConfigUI { get; }
        public PropertyCollection WindowProperties { get; }

        /// <summary>
        /// Requires the effect class to carry EffectCategoryAttribute; without it
        /// GetCustomAttribute gives null and reading Category throws.
        /// </summary>
        public EffectCategory Category => Effect.GetType().GetCustomAttribute<EffectCategoryAttribute>().Category;

        /// <summary>
        /// Creates a new provider instance on every read, from the type named in the effect's
        /// PluginSupportInfoAttribute, so that type needs a public parameterless constructor.
        /// </summary>
        public IPluginSupportInfo SupportInfo =>
            (IPluginSupportInfo)Activator.CreateInstance(Effect.GetType().GetCustomAttribute<PluginSupportInfoAttribute>().PluginSupportInfoProvider);

        /// <summary>
        /// Null parts are dropped. For example, an Adjustment effect with no submenu and the name
        /// "Combined Adjustments" gives "Adjustments &gt; Combined Adjustments".
        /// </summary>
        public string MenuEntry => string.Join(" > ", new[] { Category == EffectCategory.Adjustment ? "Adjustments" : "Effects", Effect.SubMenuName, Effect.Name }.Where(part => part != null));

        /// <summary>Sets a property as its control in the dialog would, from the text of its value.</summary>
        public void Set(string name, string text)
        {
            // The indexer throws if no property has this name; Main catches this and reports the
            // argument as not set.
            Property property = Properties[name];
            // A choice is matched by the ToString of each allowed value, such as an enum member
            // name. Any other text is converted to the runtime type of the current value with the
            // invariant culture, so "0.5" becomes a double and "true" a bool. The setter then
            // applies the range and read-only checks and raises ValueChanged, so bound rules
            // follow.
            property.Value = property is StaticListChoiceProperty choice
                ? choice.ValueChoices.Single(value => value.ToString() == text)
                : Convert.ChangeType(text, property.Value.GetType(), CultureInfo.InvariantCulture);
        }

        public IDeviceImage Render(IDeviceImage sourceImage)
        {
            // The token is the live property collection, so values given to Set before this call
            // are the ones rendered.
            Effect.Token = Properties;
            Effect.Environment = new EffectEnvironment { SourceImage = sourceImage };
            // Returns the effect's image graph for this source. It is built anew on each call from
            // the current token.
            return Effect.CreateOutput(new DeviceContext());
        }

        public void PressHelp()
        {
            // Only the callback kind of help leads to a call; with any other help content type,
            // pressing help does nothing.
            if ((WindowHelpContentType)WindowProperties[ControlInfoPropertyNames.WindowHelpContentType].Value == WindowHelpContentType.CustomViaCallback)
            {
                // Calls the effect's non-public OnWindowHelpButtonClicked by reflection, as a
                // button click would. It passes a null sender and the window's help content as the
                // arguments. The method must exist, or GetMethod gives null and Invoke throws.
                Effect.GetType().GetMethod("OnWindowHelpButtonClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(Effect, new object[] { null, WindowProperties[ControlInfoPropertyNames.WindowHelpContent].Value });
            }
        }

        public void PrintDialog()
        {
            Console.WriteLine($"Window: {WindowProperties[ControlInfoPropertyNames.WindowTitle].Value}");
            foreach (PropertyControlInfo control in ConfigUI.Controls)
            {
                Property property = control.Property;
                string label = (string)control.ControlValues[ControlInfoPropertyNames.DisplayName];
                // An empty display name falls back to the control's Description, if one is set.
                if (label.Length == 0 && control.ControlValues.TryGetValue(ControlInfoPropertyNames.Description, out object description))
                    label = (string)description;
                // The third column shows the allowed range for numbers and the display names of
                // the choices for a list. Every other property type, such as BooleanProperty, is
                // shown as "checkbox".
                string range = property switch
                {
                    Int32Property int32 => $"{int32.MinValue}..{int32.MaxValue}",
                    DoubleProperty number => string.Format(CultureInfo.InvariantCulture, "{0}..{1}", number.MinValue, number.MaxValue),
                    StaticListChoiceProperty choice => string.Join(" | ", choice.ValueChoices.Select(control.GetValueDisplayName)),
                    _ => "checkbox",
                };
                // Columns are padded left-aligned to 12, 30 and 50 characters. The value is
                // printed through the control's display name, so a choice shows its label and not
                // its enum name.
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0,-12} {1,-30} {2,-50} = {3}{4}",
                    property.Name, label, range, control.GetValueDisplayName(property.Value), property.ReadOnly ? " (read-only)" : ""));
            }
            Console.WriteLine($"Help: {WindowProperties[ControlInfoPropertyNames.WindowHelpContentType].Value}, {WindowProperties[ControlInfoPropertyNames.WindowHelpContent].Value}");
        }

        /// <summary>
        /// Returns the host for any type it implements, such as IShellService or IServiceProvider,
        /// and null for everything else.
        /// </summary>
        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;

        /// <summary>
        /// Prints the address in place of opening a browser; the help test reads this exact line
        /// from the console.
        /// </summary>
        public void LaunchUrl(IWin32Window owner, string url) => Console.WriteLine("Open in the browser: " + url);

        /// <summary>
        /// Windows Forms needs a single-threaded apartment for the help window that PressHelp can
        /// open.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Host host = new Host();
            Console.WriteLine($"Menu: {host.MenuEntry} (icon {host.Effect.Image.Width}x{host.Effect.Image.Height}, by {host.SupportInfo.Author}, version {host.SupportInfo.Version})");
            // Each argument is split on '='. An argument without '=' gives a one-element array, so
            // pair[1] throws and is reported as not set. With more than one '=', only the first
            // two parts are used.
            foreach (string[] pair in args.Where(arg => arg != "help").Select(arg => arg.Split('=')))
            {
                try
                {
                    host.Set(pair[0], pair[1]);
                }
                catch (Exception e)
                {
                    Console.WriteLine($"Not set: {string.Join("=", pair)}: {e.Message}");
                }
            }
            // The dialog is printed only for effects flagged as configurable.
            if (host.Effect.Flags.HasFlag(EffectFlags.Configurable))
                host.PrintDialog();
            // The output image is printed through ToString; with the renderer used here, that is
            // the effect graph as text.
            Console.WriteLine("Output: " + host.Render(new DeviceImage("Source")));
            // Help is pressed last, after the output has been printed, whatever position "help"
            // had among the arguments.
            if (args.Contains("help"))
                host.PressHelp();
        }
    }
}
