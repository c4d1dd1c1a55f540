/*
 * UI element kinds; Button, the only member, is 0 and so also the default.
 */
namespace Otome
{
    public enum OtomeUIType
    {
        Button = 0,
    }
}
