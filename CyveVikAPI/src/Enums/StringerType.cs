/*
 * Three stringer states: active, inactive or compression-only.
 */
namespace CyveVikAPI.Enums
{
    public enum StringerType
    {
        Active,
        Inactive,
        CompressionOnly
    }
}
