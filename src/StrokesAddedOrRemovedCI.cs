using System.Windows.Controls;
using System.Windows.Ink;
using LivePenLib.Drawable;

namespace LivePenLib
{
	/// <summary>
	/// One change of the canvas's strokes: the strokes it added and the strokes it removed.
	/// </summary>
	public class StrokesAddedOrRemovedCI : CommandItem
	{
		private InkCanvasEditingMode m_nEditingMode;
		private StrokeCollection m_cAdded;
		private StrokeCollection m_cRemoved;
		private int m_nEditingOperationCount;
		private LPDrawAtt m_sDrawAtt;

		public StrokesAddedOrRemovedCI(CommandStack cmdStack, InkCanvasEditingMode editingMode, StrokeCollection added, StrokeCollection removed, int editingOperationCount, LPDrawAtt drawAtt)
			: base(cmdStack)
		{
			m_nEditingMode = editingMode;
			m_cAdded = added;
			m_cRemoved = removed;
			m_nEditingOperationCount = editingOperationCount;
			m_sDrawAtt = drawAtt;
		}

		public InkCanvasEditingMode GetInkCanvasEditingMode
		{
			get { return m_nEditingMode; }
		}

		public LPDrawAtt GetDrawAtt
		{
			get { return m_sDrawAtt; }
		}

		public override void Undo()
		{
			Apply(m_cRemoved, m_cAdded);
		}

		public override void Redo()
		{
			Apply(m_cAdded, m_cRemoved);
		}

		/// <summary>
		/// The laser functions remove strokes themselves, so a stroke may already be gone, or back:
		/// only the strokes that can be added or removed at this time are.
		/// </summary>
		private void Apply(StrokeCollection cToAdd, StrokeCollection cToRemove)
		{
			StrokeCollection cStrokes = m_CmdStack.StrokeCollection;
			foreach (Stroke stroke in cToRemove)
			{
				if (cStrokes.Contains(stroke))
					cStrokes.Remove(stroke);
			}
			foreach (Stroke stroke in cToAdd)
			{
				if (cStrokes.Contains(stroke) == false)
					cStrokes.Add(stroke);
			}
		}
	}
}
