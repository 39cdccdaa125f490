/*
 * Builds a Paint.NET GPU adjustment that joins brightness/contrast, hue/saturation/lightness,
 * temperature/tint, an optional sepia or grayscale conversion and an optional inversion into one
 * Direct2D effect graph. OnCreatePropertyCollection defines the settings and their ranges, and
 * adds rules that lock every adjustment while Preview is checked. OnCreateConfigUI relabels and
 * colours those controls. OnCreateOutput reads the token values and chains the effects in a fixed
 * order, returning the untouched source when Preview is set. The custom help button opens a dialog
 * that shows an RTF resource stored as base64 of a length-prefixed gzip stream, with captions
 * taken from user32 string resources when available.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using PaintDotNet;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects;
using PaintDotNet.Effects.Gpu;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using IDeviceContext = PaintDotNet.Direct2D1.IDeviceContext;

namespace CombinedAdjustmentsEffect;

/// <summary>
/// Metadata the host reads through the PluginSupportInfo attribute; the display name reuses
/// StaticName so both places show the same text.
/// </summary>
public class PluginSupportInfo : IPluginSupportInfo
{
	public string DisplayName => CombinedAdjustmentsEffectPlugin.StaticName;
	public string Author => "ElvoZa";
	public Version Version => new Version(6, 0);
}

[PluginSupportInfo(typeof(PluginSupportInfo), DisplayName = "Combined Adjustments")]
[EffectCategory(EffectCategory.Adjustment)]
public class CombinedAdjustmentsEffectPlugin : PropertyBasedGpuImageEffect
{
	#region UICode
	/// <summary>
	/// Help-dialog controls, recreated on every call to OnWindowHelpButtonClicked; keeping the
	/// button in a field lets rtb_LinkClicked move focus back to it.
	/// </summary>
	private System.Windows.Forms.RichTextBox rtb_HelpBox;
	private System.Windows.Forms.Button btn_HelpBoxOKButton;

	/// <summary>
	/// Returns a handle only for a module already loaded in the process and does not load it, so
	/// LoadLocalizedString falls back when the module is absent.
	/// </summary>
	[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
	private static extern IntPtr GetModuleHandle(string lpModuleName);

	/// <summary>
	/// Copies up to nBufferMax characters of a string-table entry into the builder and returns the
	/// number copied, which is zero when the entry is not found.
	/// </summary>
	[DllImport("user32.dll", CharSet = CharSet.Unicode)]
	private static extern int LoadString(IntPtr hInstance, uint uID, StringBuilder lpBuffer, int nBufferMax);

	public static string StaticName => "Combined Adjustments";
	/// <summary>
	/// Every access builds a new Bitmap from the embedded resource, so each read of StaticIcon
	/// yields a separate object.
	/// </summary>
	public static System.Drawing.Image StaticIcon => new Bitmap(typeof(CombinedAdjustmentsEffectPlugin), "CombinedAdjustments.png");
	public static string SubmenuName => null;
	#endregion

	#region HelpCode
	/// <summary>
	/// Hands the URL detected by the RichTextBox (DetectUrls is on) to the host shell service, then
	/// returns focus to the OK button.
	/// </summary>
	private void rtb_LinkClicked(object sender, LinkClickedEventArgs e)
	{
		Services.GetService<PaintDotNet.AppModel.IShellService>().LaunchUrl(null, e.LinkText); btn_HelpBoxOKButton.Focus();
	}

	/// <summary>
	/// Reads a string resource from an already loaded module, using a buffer of at most 1024
	/// characters. A missing module or a zero-length result returns defaultText, so ("user32.dll",
	/// 808, "Help") gives "Help" whenever that entry can't be read.
	/// </summary>
	private static string LoadLocalizedString(string libraryName, uint ident, string defaultText)
	{
		IntPtr hInstance = GetModuleHandle(libraryName);
		if (hInstance != IntPtr.Zero)
		{
			StringBuilder sb = new StringBuilder(1024);
			if (LoadString(hInstance, ident, sb, 1024) > 0)
				return sb.ToString();
		}
		return defaultText;
	}

	/// <summary>
	/// Expects base64 text whose first 4 bytes hold the uncompressed byte count in BitConverter's
	/// byte order, followed by gzip data. If the prefix is 10, a 10-byte buffer is filled. If the
	/// stream ends early, the remaining bytes stay zero and decode as NUL characters.
	/// </summary>
	public static string DecompressString(string compressedText)
	{
		byte[] gzBuffer = Convert.FromBase64String(compressedText);
		using (MemoryStream ms = new MemoryStream())
		{
			int msgLength = BitConverter.ToInt32(gzBuffer, 0);
			// The gzip payload starts at offset 4, after the length prefix that was just read.
			ms.Write(gzBuffer, 4, gzBuffer.Length - 4);

			byte[] buffer = new byte[msgLength];
			var span = buffer.AsSpan();

			// Writing left the position at the end, so the stream must be rewound or GZipStream
			// would read nothing.
			ms.Position = 0;
			using (GZipStream zip = new GZipStream(ms, CompressionMode.Decompress))
			{
				var read = 0;
				// Read may return fewer bytes than requested, so the loop continues until the
				// buffer is full; a zero return means end of stream and breaks out to avoid
				// spinning forever.
				while (read < span.Length)
				{
					var blockLength = zip.Read(span.Slice(read));
					if (blockLength == 0)
					{
						break;
					}
					read += blockLength;
				}
			}
			return Encoding.UTF8.GetString(buffer);
		}
	}

	/// <summary>
	/// helpContent is used as a manifest resource name, such as the one set in
	/// OnCustomizeConfigUIWindowProperties; the resource text is decompressed into RTF and shown in
	/// a modal, resizable dialog.
	/// </summary>
	private void OnWindowHelpButtonClicked(IWin32Window owner, string helpContent)
	{
		Assembly assembly = Assembly.GetExecutingAssembly();
		string rtfString = "";
		// A name that matches no resource gives a null stream, and the StreamReader constructor
		// then throws ArgumentNullException.
		using (Stream stream = assembly.GetManifestResourceStream(helpContent))
			using (StreamReader reader = new StreamReader(stream))
			{
				rtfString = reader.ReadToEnd();
			}

		using (Form helpForm = new Form())
		{
			// Layout is suspended while controls are added and resumed just before the dialog is
			// shown.
			helpForm.SuspendLayout();
			helpForm.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			// With a 96 DPI base, the pixel sizes below are scaled up on higher-DPI displays.
			helpForm.AutoScaleMode = AutoScaleMode.Dpi;
			helpForm.Text = CombinedAdjustmentsEffectPlugin.StaticName + " - " + LoadLocalizedString("user32.dll", 808, "Help");
			helpForm.AutoSize = false;
			helpForm.ClientSize = new System.Drawing.Size(564, 392);
			helpForm.MinimumSize = new System.Drawing.Size(330, 282);
			helpForm.FormBorderStyle = FormBorderStyle.Sizable;
			helpForm.ShowInTaskbar = false;
			helpForm.MinimizeBox = false;
			helpForm.StartPosition = FormStartPosition.CenterParent;
			if (StaticIcon != null)
				helpForm.Icon = System.Drawing.Icon.FromHandle(((Bitmap)StaticIcon).GetHicon());
			else
				helpForm.ShowIcon = false;

			btn_HelpBoxOKButton = new Button();
			btn_HelpBoxOKButton.AutoSize = true;
			btn_HelpBoxOKButton.Text = LoadLocalizedString("user32.dll", 800, "OK");
			// Cancel, with the button as the form's CancelButton, lets both the button and the Escape
			// key close the dialog.
			btn_HelpBoxOKButton.DialogResult = DialogResult.Cancel;
			btn_HelpBoxOKButton.Size = new System.Drawing.Size(84, 24);
			// 564 - 92 = 472, and 472 + 84 leaves an 8 px right margin; 392 - 33 = 359, and 359 +
			// 24 leaves a 9 px bottom margin. The bottom-right anchor keeps these margins when the
			// form is resized.
			btn_HelpBoxOKButton.Location = new System.Drawing.Point(helpForm.ClientSize.Width - 92, helpForm.ClientSize.Height - 33);
			btn_HelpBoxOKButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			helpForm.Controls.Add(btn_HelpBoxOKButton);
			helpForm.CancelButton = btn_HelpBoxOKButton;

			rtb_HelpBox = new RichTextBox();
			// 392 - 42 = 350 px high, so the text ends above the button's top at 359; the four-way
			// anchor makes it grow with the form.
			rtb_HelpBox.Size = new System.Drawing.Size(564, helpForm.ClientSize.Height - 42);
			rtb_HelpBox.Location = new System.Drawing.Point(0, 0);
			rtb_HelpBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			rtb_HelpBox.DetectUrls = true;
			rtb_HelpBox.WordWrap = true;
			rtb_HelpBox.ScrollBars = RichTextBoxScrollBars.ForcedVertical;
			rtb_HelpBox.BorderStyle = BorderStyle.None;
			// Keeps the control's default font face but sets the size to 10 points.
			rtb_HelpBox.Font = new System.Drawing.Font(rtb_HelpBox.SelectionFont.Name, 10);
			rtb_HelpBox.LinkClicked += new LinkClickedEventHandler(rtb_LinkClicked);

			// Rtf is assigned between clearing and setting ReadOnly, so the user ends up with a
			// read-only box.
			rtb_HelpBox.ReadOnly = false;
			rtb_HelpBox.Rtf = DecompressString(rtfString);
			rtb_HelpBox.ReadOnly = true;
			helpForm.Controls.Add(rtb_HelpBox);

			helpForm.ResumeLayout();
			// Modal; the using block disposes the form and its controls after it closes.
			helpForm.ShowDialog();
		}
	}
	#endregion

	/// <summary>
	/// Configurable makes the host show the dialog built by OnCreateConfigUI.
	/// </summary>
	public CombinedAdjustmentsEffectPlugin()
		: base(StaticName, StaticIcon, SubmenuName, EffectFlags.Configurable)
	{
	}

	protected override void OnCustomizeConfigUIWindowProperties(PropertyCollection props)
	{
		// Change the effect's UI title
		props[ControlInfoPropertyNames.WindowTitle].Value = "ElvoZa's Combined Adjustments v6.0";
		// CustomViaCallback with a resource name sends the help button through the custom handler
		// instead of showing plain text.
		props[ControlInfoPropertyNames.WindowHelpContentType].Value = WindowHelpContentType.CustomViaCallback;
		props[ControlInfoPropertyNames.WindowHelpContent].Value = "CombinedAdjustmentsEffect.CombinedAdjustments.rtz";
		base.OnCustomizeConfigUIWindowProperties(props);
	}

	public enum PropertyNames { Brightness, Contrast, Hue, Saturation, Lightness, Temperature, Tint, Conversion, Invert, Preview }
	/// <summary>
	/// Member names are the stored choice values; OnCreateConfigUI replaces them with readable
	/// labels.
	/// </summary>
	public enum ConversionOptions { Option1None, Option2Sepia, Option3BW }

	/// <summary>
	/// Default values give an unchanged image: Saturation defaults to 100, which OnCreateOutput
	/// turns into a factor of 1.0. The integer ranges are later divided by 100, except Hue.
	/// </summary>
	protected override PropertyCollection OnCreatePropertyCollection()
	{
		List<Property> props = new List<Property>
			{
				new Int32Property(PropertyNames.Brightness, 0, -100, 100),
				new Int32Property(PropertyNames.Contrast, 0, -100, 100),
				new Int32Property(PropertyNames.Hue, 0, -180, 180),
				new Int32Property(PropertyNames.Saturation, 100, 0, 200),
				new Int32Property(PropertyNames.Lightness, 0, -100, 100),
				new DoubleProperty(PropertyNames.Temperature, 0, -1, 1),
				new DoubleProperty(PropertyNames.Tint, 0, -1, 1),

				StaticListChoiceProperty.CreateForEnum<ConversionOptions>(PropertyNames.Conversion, ConversionOptions.Option1None, false),
				new BooleanProperty(PropertyNames.Invert, false),

				new BooleanProperty(PropertyNames.Preview, false),
			};

		// Each rule makes its target read-only while Preview is true, because invert is set;
		// Preview itself has no rule, so it stays editable.
		List<PropertyCollectionRule> propRules = new List<PropertyCollectionRule>
			{
				new ReadOnlyBoundToBooleanRule(PropertyNames.Brightness, PropertyNames.Preview, invert: true),
				new ReadOnlyBoundToBooleanRule(PropertyNames.Contrast, PropertyNames.Preview, invert: true),
				new ReadOnlyBoundToBooleanRule(PropertyNames.Hue, PropertyNames.Preview, invert: true),
				new ReadOnlyBoundToBooleanRule(PropertyNames.Saturation, PropertyNames.Preview, invert: true),
				new ReadOnlyBoundToBooleanRule(PropertyNames.Lightness, PropertyNames.Preview, invert: true),
				new ReadOnlyBoundToBooleanRule(PropertyNames.Temperature, PropertyNames.Preview, invert: true),
				new ReadOnlyBoundToBooleanRule(PropertyNames.Tint, PropertyNames.Preview, invert: true),

				new ReadOnlyBoundToBooleanRule(PropertyNames.Conversion, PropertyNames.Preview, invert: true),
				new ReadOnlyBoundToBooleanRule(PropertyNames.Invert, PropertyNames.Preview, invert: true),
			};
		return new PropertyCollection(props, propRules);
	}

	protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
	{
		ControlInfo configUI = CreateDefaultConfigUI(props);
		// Brightness carries the group label and Contrast has an empty name, so the pair reads as
		// one titled group; the same pattern is used for Hue and Temperature below.
		configUI.SetPropertyControlValue(PropertyNames.Brightness, ControlInfoPropertyNames.DisplayName, "Brightness / Contrast");
		configUI.SetPropertyControlValue(PropertyNames.Brightness, ControlInfoPropertyNames.ShowResetButton, false);
		configUI.SetPropertyControlValue(PropertyNames.Brightness, ControlInfoPropertyNames.ControlColors, new ColorBgra[] { ColorBgra.Black, ColorBgra.White });
		configUI.SetPropertyControlValue(PropertyNames.Contrast, ControlInfoPropertyNames.DisplayName, "");
		configUI.SetPropertyControlValue(PropertyNames.Contrast, ControlInfoPropertyNames.ControlColors, new ColorBgra[]
		{
			ColorBgra.FromBgr(133, 133, 133), ColorBgra.FromBgr(121, 121, 121), ColorBgra.FromBgr(134, 134, 134), ColorBgra.FromBgr(117, 117, 117),
			ColorBgra.FromBgr(138, 138, 138), ColorBgra.FromBgr(113, 113, 113), ColorBgra.FromBgr(142, 142, 142), ColorBgra.FromBgr(109, 109, 109),
			ColorBgra.FromBgr(146, 146, 146), ColorBgra.FromBgr(105, 105, 105), ColorBgra.FromBgr(150, 150, 150), ColorBgra.FromBgr(101, 101, 101),
			ColorBgra.FromBgr(155, 155, 155), ColorBgra.FromBgr(97, 97, 97), ColorBgra.FromBgr(158, 158, 158), ColorBgra.FromBgr(92, 92, 92),
			ColorBgra.FromBgr(163, 163, 163), ColorBgra.FromBgr(88, 88, 88), ColorBgra.FromBgr(167, 167, 167), ColorBgra.FromBgr(84, 84, 84),
			ColorBgra.FromBgr(171, 171, 171), ColorBgra.FromBgr(80, 80, 80), ColorBgra.FromBgr(175, 175, 175), ColorBgra.FromBgr(76, 76, 76),
			ColorBgra.FromBgr(179, 179, 179), ColorBgra.FromBgr(72, 72, 72), ColorBgra.FromBgr(183, 183, 183), ColorBgra.FromBgr(68, 68, 68),
			ColorBgra.FromBgr(188, 188, 188), ColorBgra.FromBgr(64, 64, 64), ColorBgra.FromBgr(191, 191, 191), ColorBgra.FromBgr(60, 60, 60),
			ColorBgra.FromBgr(196, 196, 196), ColorBgra.FromBgr(55, 55, 55), ColorBgra.FromBgr(200, 200, 200), ColorBgra.FromBgr(52, 52, 52),
			ColorBgra.FromBgr(212, 212, 212), ColorBgra.FromBgr(39, 39, 39), ColorBgra.FromBgr(212, 212, 212), ColorBgra.FromBgr(20, 20, 20),
			ColorBgra.FromBgr(212, 212, 212), ColorBgra.FromBgr(10, 10, 10), ColorBgra.FromBgr(0, 0, 0)
		});

		configUI.SetPropertyControlValue(PropertyNames.Hue, ControlInfoPropertyNames.DisplayName, "Hue / Saturation / Lightness");
		configUI.SetPropertyControlValue(PropertyNames.Hue, ControlInfoPropertyNames.ShowResetButton, false);
		// The Hue slider uses a hue-spectrum style, and Saturation uses a saturation style.
		configUI.SetPropertyControlValue(PropertyNames.Hue, ControlInfoPropertyNames.ControlStyle, SliderControlStyle.Hue);
		configUI.SetPropertyControlValue(PropertyNames.Saturation, ControlInfoPropertyNames.DisplayName, "");
		configUI.SetPropertyControlValue(PropertyNames.Saturation, ControlInfoPropertyNames.ControlStyle, SliderControlStyle.SaturationHue);
		configUI.SetPropertyControlValue(PropertyNames.Lightness, ControlInfoPropertyNames.DisplayName, "");
		configUI.SetPropertyControlValue(PropertyNames.Lightness, ControlInfoPropertyNames.ControlColors, new ColorBgra[] { ColorBgra.Black, ColorBgra.White });
		configUI.SetPropertyControlValue(PropertyNames.Temperature, ControlInfoPropertyNames.DisplayName, "Temperature / Tint");
		configUI.SetPropertyControlValue(PropertyNames.Temperature, ControlInfoPropertyNames.ShowResetButton, false);
		configUI.SetPropertyControlValue(PropertyNames.Temperature, ControlInfoPropertyNames.ControlColors, new ColorBgra[] { ColorBgra.FromUInt32(0x98BAFFu), ColorBgra.White, ColorBgra.FromUInt32(0xFF890Eu) });

		configUI.SetPropertyControlValue(PropertyNames.Tint, ControlInfoPropertyNames.DisplayName, "");
		configUI.SetPropertyControlValue(PropertyNames.Tint, ControlInfoPropertyNames.ControlColors, new ColorBgra[] { ColorBgra.Magenta, ColorBgra.White, ColorBgra.Green });

		configUI.SetPropertyControlValue(PropertyNames.Conversion, ControlInfoPropertyNames.DisplayName, "");
		// The display names are set on the list control found for Conversion, not through
		// SetPropertyControlValue.
		var conversionProp = configUI.FindControlForPropertyName(PropertyNames.Conversion);
		conversionProp.SetValueDisplayName(ConversionOptions.Option1None, "Color (no conversion)");
		conversionProp.SetValueDisplayName(ConversionOptions.Option2Sepia, "Sepia");
		conversionProp.SetValueDisplayName(ConversionOptions.Option3BW, "Black and White");

		configUI.SetPropertyControlValue(PropertyNames.Invert, ControlInfoPropertyNames.DisplayName, "");
		configUI.SetPropertyControlValue(PropertyNames.Invert, ControlInfoPropertyNames.Description, "Invert");
		configUI.SetPropertyControlValue(PropertyNames.Invert, ControlInfoPropertyNames.ShowResetButton, false);
		configUI.SetPropertyControlValue(PropertyNames.Preview, ControlInfoPropertyNames.DisplayName, "");
		configUI.SetPropertyControlValue(PropertyNames.Preview, ControlInfoPropertyNames.Description, "Preview original image");
		configUI.SetPropertyControlValue(PropertyNames.Preview, ControlInfoPropertyNames.ShowResetButton, false);
		return configUI;
	}

	/// <summary>
	/// Effects run in this order: the selector (source or converted), then brightness/contrast,
	/// then hue/saturation/lightness, then temperature/tint, and finally the optional invert. Each
	/// effect takes the previous one as its input.
	/// </summary>
	protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
	{
		// Get effects properties as a numbers
		int brightness = Token.GetProperty<Int32Property>(PropertyNames.Brightness).Value;
		int contrast = Token.GetProperty<Int32Property>(PropertyNames.Contrast).Value;
		int hue = Token.GetProperty<Int32Property>(PropertyNames.Hue).Value;
		int saturation = Token.GetProperty<Int32Property>(PropertyNames.Saturation).Value;
		int lightness = Token.GetProperty<Int32Property>(PropertyNames.Lightness).Value;
		float temperature = (float)Token.GetProperty<DoubleProperty>(PropertyNames.Temperature).Value;
		float tint = (float)Token.GetProperty<DoubleProperty>(PropertyNames.Tint).Value;
		ConversionOptions conversion = (ConversionOptions)Token.GetProperty<StaticListChoiceProperty>(PropertyNames.Conversion).Value;
		bool invert = Token.GetProperty<BooleanProperty>(PropertyNames.Invert).Value;
		bool preview = Token.GetProperty<BooleanProperty>(PropertyNames.Preview).Value;

		// Preview skips every effect and shows the source image unchanged.
		if (preview)
			return Environment.SourceImage;

		// Input 0 is always the source; input 1 is filled only for Sepia or Black and White, and
		// Index selects which input goes on down the chain.
		var selector = new InputSelectorEffect(deviceContext) { InputCount = 2 };
		selector.SetInput(0, Environment.SourceImage, true);

		if (conversion == ConversionOptions.Option2Sepia)
		{
			var sepiaEffect = new SepiaEffect(deviceContext);
			sepiaEffect.Properties.Input.Set(Environment.SourceImage, true);
			selector.SetInput(1, sepiaEffect, true);
			selector.Properties.Index.SetValue(1);
		}
		else if (conversion == ConversionOptions.Option3BW)
		{
			var grayscaleEffect = new GrayscaleEffect(deviceContext);
			grayscaleEffect.Properties.Input.Set(Environment.SourceImage, true);
			selector.SetInput(1, grayscaleEffect, true);
			selector.Properties.Index.SetValue(1);
		}
		else
		{
			// With no conversion, only input 0 is set and selected.
			selector.Properties.Index.SetValue(0);
		}

		// Create Effects
		var brightnessContrastEffectOutput = new PdnBrightnessContrastEffect(deviceContext);
		brightnessContrastEffectOutput.Properties.Input.Set(selector, true);
		// Slider values are divided by 100 to get -1..1, so contrast -25 becomes -0.25.
		brightnessContrastEffectOutput.Properties.Brightness.SetValue(brightness / 100f);
		brightnessContrastEffectOutput.Properties.Contrast.SetValue(contrast / 100f);

		var hueSaturationLightnessEffectOutput = new PdnHueSaturationLightnessEffect(deviceContext);
		hueSaturationLightnessEffectOutput.Properties.Input.Set(brightnessContrastEffectOutput, true);
		// Hue is passed in degrees without scaling, from -180 to 180.
		hueSaturationLightnessEffectOutput.Properties.HueAngleDelta.SetValue(hue);
		// Saturation 0..200 becomes a factor from 0 to 2, so 100 gives 1.0; Lightness -100..100
		// becomes -1..1.
		hueSaturationLightnessEffectOutput.Properties.SaturationFactor.SetValue(saturation / 100f);
		hueSaturationLightnessEffectOutput.Properties.LightnessDelta.SetValue(lightness / 100f);

		var temperatureAndTintEffectOutput = new TemperatureAndTintEffect(deviceContext);
		temperatureAndTintEffectOutput.Properties.Input.Set(hueSaturationLightnessEffectOutput, true);
		// Temperature and Tint are already in the -1..1 range and pass through after the float
		// cast.
		temperatureAndTintEffectOutput.Properties.Temperature.SetValue(temperature);
		temperatureAndTintEffectOutput.Properties.Tint.SetValue(tint);

		// Invert comes last, so it reverses the colours after every other adjustment has been
		// applied.
		if (invert)
		{
			var invertEffectOutput = new InvertEffect(deviceContext);
			invertEffectOutput.Properties.Input.Set(temperatureAndTintEffectOutput, true);
			return invertEffectOutput;
		}
		return temperatureAndTintEffectOutput;
	}
}
