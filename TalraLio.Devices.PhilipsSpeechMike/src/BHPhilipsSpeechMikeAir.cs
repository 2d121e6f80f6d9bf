/*
 * Exposes a second COM-visible driver, with its own GUID, that inherits everything from
 * BHPhilipsSpeechMikeDriverBase and returns the same default layout path as BHPhilipsSpeechMike3.
 */
using System.Runtime.InteropServices;

namespace TalraLio.Devices.PhilipsSpeechMike
{
    [ComVisible(true)]
    [Guid("C9D94A5D-7A9F-4f7b-9FA5-B4234ED57125")]
    public class BHPhilipsSpeechMikeAir: BHPhilipsSpeechMikeDriverBase
    {
        protected override string XmlPath
        {
            get { return "TalraLio.Devices.PhilipsSpeechMike.Layout.DefaultPhilipsLayout.xml"; }
        }
    }
}
