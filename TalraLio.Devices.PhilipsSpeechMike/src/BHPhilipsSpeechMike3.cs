/*
 * Exposes a COM-visible driver that takes all its behaviour from BHPhilipsSpeechMikeDriverBase and
 * supplies only the default layout XML resource path.
 */
using System.Runtime.InteropServices;

namespace TalraLio.Devices.PhilipsSpeechMike
{
    [ComVisible(true)]
    [Guid("0474FF79-746E-4385-A07B-94FA7E7539FC")]
    public class BHPhilipsSpeechMike3 : BHPhilipsSpeechMikeDriverBase
    {
        protected override string XmlPath
        {
            get { return "TalraLio.Devices.PhilipsSpeechMike.Layout.DefaultPhilipsLayout.xml"; }
        }
    }
}
