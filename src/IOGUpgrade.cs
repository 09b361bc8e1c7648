/// <summary>
/// Contract with only one member, a readable and writable LogEnabled toggle.
/// </summary>
public interface IOGUpgrade
{
    bool LogEnabled { get; set; }
}
