// Stand-in for the MarkLight UI framework namespace, named only by a `using` line in RALVENIXPopup: one small
// type so the namespace exists. Nothing in the game calls it.
namespace MarkLight
{
    public class View
    {
    }
}
