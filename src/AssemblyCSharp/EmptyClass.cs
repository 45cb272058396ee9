/*
 * Declares a class with no members in its own namespace.
 */
namespace AssemblyCSharp
{
    public class EmptyClass
    {
    }
}
