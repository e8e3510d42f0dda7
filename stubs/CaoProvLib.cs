// Stand-in for CAOPROVLib, the middleware's COM type library, which can't be had here: only the
// controller's events interface that the provider names, with no members.
namespace CAOPROVLib
{
    public interface _ICaoProvControllerEvents
    {
    }
}
