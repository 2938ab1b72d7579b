// Small working replacement for the helper library Toolbox, which cannot be had here: only the
// member that BellaVio calls.
namespace Toolbox
{
    public static class Commons1
    {
        public static void Activate(string key) { }
    }
}
