/*
 * Exception type carrying a text description for ClipperLib errors.
 */
namespace ClipperLib
{
    internal class ClipperException : System.Exception
    {
        public ClipperException(string description) : base(description)
        {
        }
    }
}
