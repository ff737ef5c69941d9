/*
 * A do-nothing command that reports completion as soon as Perform is called; its InteractionInfo
 * stays null.
 */
namespace Game
{
	public class NullCommand : IPuzzleCommand
	{
		public NullCommand()
		{
		}

		public InteractionInfo InteractionInfo { get; private set; }

		public bool Completed { get; private set; }

		public void Perform()
		{
			Completed = true;
		}
	}
}
