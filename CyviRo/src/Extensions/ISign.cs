/*
 * A contract whose one method, Sign, takes no input and returns a string.
 */
namespace CyviRo.Extensions
{
    public interface ISign
    {
        string Sign();
    }
}
