// Stand-in for the CUDLR remote console's [Command] attribute.
namespace CUDLR
{
    public class CommandAttribute : System.Attribute
    {
    }
}
