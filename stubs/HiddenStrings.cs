// Stand-in for the runtime behind the hidden string table (MelbeToCommandHandler.GetText and
// JXDBellBusinessManager.LoadString). It decodes nothing: every id gives a placeholder that
// names the id, never a text.
namespace BribeRo
{
    internal static class HiddenStringTable
    {
        internal static string GetString(int id)
        {
            return "{" + id + "}";
        }
    }
}
