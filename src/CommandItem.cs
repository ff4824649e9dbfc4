namespace LivePenLib
{
	/// <summary>
	/// One change on the undo stack, applied back and forth by the CommandStack it belongs to.
	/// </summary>
	public abstract class CommandItem
	{
		protected CommandStack m_CmdStack;

		protected CommandItem(CommandStack cmdStack)
		{
			m_CmdStack = cmdStack;
		}

		public abstract void Undo();
		public abstract void Redo();
	}
}
