/// <summary>
/// Shared signature for parameterless callbacks that return nothing.
/// </summary>
public class DeleType
{
	public delegate void VoidDele();
}
