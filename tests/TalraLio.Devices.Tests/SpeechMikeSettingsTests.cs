/*
 * Checks the driver's two-way mapping between layout values and control settings.
 * PopulateControlSettings turns the layout dictionary into control settings.
 * PopulateLayoutSettings reads them back into a dictionary whose keys were seeded with null. A
 * second test reads the driver's layout definition and looks for its resolved header and label
 * texts.
 */
using System.Collections.Generic;
using TalraLio.Devices.PhilipsSpeechMike;
using TalraLio.Devices.Shared;
using Xunit;

namespace TalraLio.Devices.Tests
{
    public class SpeechMikeSettingsTests
    {
        [Fact]
        public void LayoutValuesBecomeControlSettingsAndComeBackToTheLayout()
        {
            var driver = new BHPhilipsSpeechMike3();
            IDictionaryWrapper controlSettings = new DictionaryWrapper();
            var layoutValues = new DictionaryWrapper(new Dictionary<string, object>
            {
                { "eolSelection", "2" }, { "newDictSendToggle", true }, { "newDictDeviceToggle", false }
            });

            // The string "2" for eolSelection comes out as the integer 2 under SM_EOL, and the
            // true send toggle shows up as NewOnSend inside the ControlDeviceSpecificInfo string.
            driver.PopulateControlSettings(ref controlSettings, layoutValues);

            Assert.Equal(2, controlSettings.Get("SM_EOL"));
            Assert.Contains("NewOnSend", (string)controlSettings.Get("ControlDeviceSpecificInfo"));

            // The keys seeded with null name what PopulateLayoutSettings fills. eolSelection comes
            // back as the int 2, not the string it went in as, so the round trip converts the type
            // both ways.
            IDictionaryWrapper readBack = new DictionaryWrapper(new Dictionary<string, object>
            {
                { "eolSelection", null }, { "newDictSendToggle", null }, { "newDictDeviceToggle", null }
            });
            driver.PopulateLayoutSettings(ref readBack, controlSettings);

            Assert.Equal(2, readBack.Get("eolSelection"));
            Assert.Equal(true, readBack.Get("newDictSendToggle"));
            Assert.Equal(false, readBack.Get("newDictDeviceToggle"));
        }

        [Fact]
        public void TheLayoutLabelsAreResolvedFromTheDriversResources()
        {
            string layout = new BHPhilipsSpeechMike3().GetLayoutDefinition();

            Assert.Contains("header=\"Device Settings\"", layout);
            Assert.Contains("label=\"Click twice for EOL\"", layout);
        }
    }
}
