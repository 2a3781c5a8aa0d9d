/*
 * Declares LicenseLimit, whose two members implicitly get values 0 and 1 in declaration order.
 */
namespace Licensing
{
    enum LicenseLimit
    {
        Trial_Days,
        Runtime_Minutes
    }
}
