// Stand-in for the runtime behind the hidden string table (MelbeToCommandHandler.GetText and
// JXDBellBusinessManager.LoadString), kept under the name the code calls. It decodes nothing:
// every id gives a placeholder that names the id, never a text.
namespace V6Hcoo5x6NxELJFHKB
{
    internal static class DNw4bwZnRrjTqq7UVi
    {
        internal static object TODQASlUGo(int id)
        {
            return "{" + id + "}";
        }
    }
}
