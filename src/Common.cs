/// <summary>
/// An empty public class; it declares no fields or methods.
/// </summary>
public class Common
{
}
