/*
 * Declares an empty public class that has no members and no behavior.
 */
namespace AISearch
{
    public class AISearchBase
    {
    }
}
