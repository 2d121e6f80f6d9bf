/*
 * Shared static sizes for the record, proof and mini views. The fields are public and not
 * readonly, so any code can change them at run time.
 */
namespace TalraLio.Client.Module.Recorder.Helpers
{
    public static class RecorderDefaults
    {
        public static double MinHeightRecord = 325;
        public static double MinWidthRecord = double.NaN;
        public static double DefaultWidthRecord = 455;

        public static double MinHeightProof = 600;
        public static double MinWidthProof = 600;
        public static double MinWidthProofCreateEnabled = 700;

        public static double MinHeightMini = 130;
        public static double MinWidthMini = 290;
    }
}
