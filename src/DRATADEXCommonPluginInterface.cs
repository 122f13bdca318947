/// <summary>
/// Empty base type shared by plugin interfaces; it adds no members.
/// </summary>
public class DRATADEXCommonPluginInterface
{
}
