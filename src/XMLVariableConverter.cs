/// <summary>
/// A class whose only member is an empty public constructor.
/// </summary>
public class XMLVariableConverter
{
	public XMLVariableConverter ()
	{
	}
}
