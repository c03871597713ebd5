// Stand-in for the GoogleAds namespace, named only by a `using` line in RALVENIXHelper: one small type so the
// namespace exists. Nothing in the game calls it.
namespace GoogleAds
{
    public sealed class AdRequest
    {
    }
}
