/*
 * Drives the effect through Host and checks it from the outside: its menu entry, icon and support
 * info; the dialog text that PrintDialog writes; the Preview rule that locks the other properties;
 * the effect graph Render builds from the values set; and that preview returns the source image
 * itself. Each test builds its own Host. The dialog test redirects Console output to a
 * StringWriter and compares the lines it collects.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using CombinedAdjustmentsExample;
using PaintDotNet.Direct2D1;
using PaintDotNet.Effects;
using Xunit;

namespace CombinedAdjustmentsEffect.Tests
{
    public class EffectTests
    {
        [Fact]
        public void HostCreatesTheEffectWithItsMenuEntryIconAndSupportInfo()
        {
            Host host = new Host();
            Assert.Equal("Adjustments > Combined Adjustments", host.MenuEntry);
            Assert.Equal(EffectFlags.Configurable, host.Effect.Flags);
            Assert.Equal(new Size(16, 16), host.Effect.Image.Size);
            Assert.Equal(("Combined Adjustments", "ElvoZa", new Version(6, 0)), (host.SupportInfo.DisplayName, host.SupportInfo.Author, host.SupportInfo.Version));
        }

        [Fact]
        public void DialogShowsTheTenControlsAndPreviewLocksTheOthers()
        {
            Host host = new Host();
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            host.PrintDialog();
            // The output is normalised before comparing: runs of spaces become one space and the
            // ends are trimmed, so column padding does not matter. Each control row keeps one
            // leading space from its two-space indent.
            Assert.Equal(new[]
            {
                "Window: ElvoZa's Combined Adjustments v6.0",
                " Brightness Brightness / Contrast -100..100 = 0",
                " Contrast -100..100 = 0",
                " Hue Hue / Saturation / Lightness -180..180 = 0",
                " Saturation 0..200 = 100",
                " Lightness -100..100 = 0",
                " Temperature Temperature / Tint -1..1 = 0",
                " Tint -1..1 = 0",
                " Conversion Color (no conversion) | Sepia | Black and White = Color (no conversion)",
                " Invert Invert checkbox = False",
                " Preview Preview original image checkbox = False",
                "Help: CustomViaCallback, CombinedAdjustmentsEffect.CombinedAdjustments.rtz",
            }, Regex.Replace(output.ToString(), " +", " ").Trim().Split(new[] { System.Environment.NewLine }, StringSplitOptions.None));

            // Setting Preview to true must make every property read-only except Preview itself,
            // which stays writable so it can be turned off again.
            host.Set("Preview", "true");
            Assert.All(host.Properties, property => Assert.Equal(property.Name != "Preview", property.ReadOnly));
            host.Set("Preview", "false");
            // Turning Preview off must release all properties again.
            Assert.All(host.Properties, property => Assert.False(property.ReadOnly));
        }

        /// <summary>
        /// Each case sets the same values and changes only the conversion. The expected graph shows
        /// the scaling: Brightness 25 becomes 0.25 and Saturation 150 becomes a factor of 1.5,
        /// while Hue -30 and Temperature 0.5 pass through unchanged.
        /// </summary>
        [Theory]
        [InlineData("Option1None", "InputSelector(Index=0; Source, null)")]
        [InlineData("Option2Sepia", "InputSelector(Index=1; Source, Sepia(Source))")]
        [InlineData("Option3BW", "InputSelector(Index=1; Source, Grayscale(Source))")]
        public void ApplyScalesTheValuesAndSelectsTheConversion(string conversion, string selector)
        {
            Host host = new Host();
            host.Set("Brightness", "25");
            host.Set("Hue", "-30");
            host.Set("Saturation", "150");
            host.Set("Temperature", "0.5");
            host.Set("Conversion", conversion);
            host.Set("Invert", "true");
            // The expected nesting, from inside out, is the conversion selector, then
            // brightness/contrast, hue/saturation/lightness, temperature/tint and Invert. With no
            // conversion, the selector's second input stays null and its index is 0.
            Assert.Equal("Invert(TemperatureAndTint(Temperature=0.5, Tint=0; PdnHueSaturationLightness(HueAngleDelta=-30, SaturationFactor=1.5, LightnessDelta=0; "
                + "PdnBrightnessContrast(Brightness=0.25, Contrast=0; " + selector + "))))", host.Render(new DeviceImage("Source")).ToString());
        }

        [Fact]
        public void PreviewReturnsTheSourceImageItself()
        {
            Host host = new Host();
            host.Set("Brightness", "25");
            host.Set("Conversion", "Option3BW");
            host.Set("Preview", "true");
            DeviceImage source = new DeviceImage("Source");
            // Assert.Same checks reference identity: with Preview on, the source object itself
            // must come back, not a graph that only prints the same.
            Assert.Same(source, host.Render(source));
        }
    }
}
