/*
 * Display resolutions image analysis code can distinguish: FullHd, Wqhd and Uwhd.
 */
namespace CrucibleTracker.ImageAnalysis
{
    public enum Resolution
    {
        FullHd,
        Wqhd,
        Uwhd
    }
}
