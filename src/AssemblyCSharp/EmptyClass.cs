/*
 * Placeholder class in the AssemblyCSharp namespace with only an empty constructor.
 */
namespace AssemblyCSharp
{
	public class EmptyClass
	{
		public EmptyClass ()
		{
		}
	}
}
