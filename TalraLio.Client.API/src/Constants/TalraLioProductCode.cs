/*
 * Product codes: TotalSpeech is zero and TalraLio is one.
 */
namespace TalraLio.Client.API.Constants
{
    public enum TalraLioProductCode
    {
        TotalSpeech = 0,
        TalraLio = 1
    }
}
