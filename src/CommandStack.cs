using System.Collections.Generic;
using System.Windows.Ink;

namespace LivePenLib
{
	/// <summary>
	/// The undo and redo stacks over the canvas's stroke collection.
	/// </summary>
	public class CommandStack
	{
		private StrokeCollection m_cStrokes;
		private Stack<CommandItem> m_cUndoStack = new Stack<CommandItem>();
		private Stack<CommandItem> m_cRedoStack = new Stack<CommandItem>();
		private bool m_bApplying = false;

		public CommandStack(StrokeCollection strokes)
		{
			m_cStrokes = strokes;
		}

		public StrokeCollection StrokeCollection
		{
			get { return m_cStrokes; }
		}

		public bool CanUndo
		{
			get { return m_cUndoStack.Count > 0; }
		}

		public bool CanRedo
		{
			get { return m_cRedoStack.Count > 0; }
		}

		/// <summary>
		/// Items that arrive while an item is being applied are the canvas echoing that item's own
		/// changes, so they are ignored. Returns whether the item was recorded.
		/// </summary>
		public bool Enqueue(CommandItem item)
		{
			if (m_bApplying == true)
				return false;
			m_cUndoStack.Push(item);
			m_cRedoStack.Clear();
			return true;
		}

		public CommandItem UndoItem()
		{
			return (m_cUndoStack.Count > 0) ? m_cUndoStack.Peek() : null;
		}

		public CommandItem RedoItem()
		{
			return (m_cRedoStack.Count > 0) ? m_cRedoStack.Peek() : null;
		}

		public void Undo(bool bUseRedo)
		{
			CommandItem item = m_cUndoStack.Pop();
			m_bApplying = true;
			item.Undo();
			m_bApplying = false;
			if (bUseRedo == true)
				m_cRedoStack.Push(item);
		}

		public void Redo()
		{
			CommandItem item = m_cRedoStack.Pop();
			m_bApplying = true;
			item.Redo();
			m_bApplying = false;
			m_cUndoStack.Push(item);
		}

		public void ClearAll()
		{
			m_cUndoStack.Clear();
			m_cRedoStack.Clear();
		}
	}
}
