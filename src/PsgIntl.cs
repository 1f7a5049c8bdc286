/*
 * Text keys; GetIntl turns a key into its name.
 */
namespace PsgIntl
{
    public enum Intl
    {
        Category,
        Description
    }
}
