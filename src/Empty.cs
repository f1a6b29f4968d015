/// <summary>
/// Declares a stateless class whose only member is an empty public constructor.
/// </summary>
public class Empty
{
    public Empty()
    {
    }
}
