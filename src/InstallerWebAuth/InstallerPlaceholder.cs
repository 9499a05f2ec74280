/*
 * Declares an empty public class with no members or behavior.
 */
namespace InstallerWebAuth
{
    public class InstallerPlaceholder
    {
    }
}
