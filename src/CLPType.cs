using System;

namespace LivePenLib
{
	public class CLPType
	{
		// The host passes the draw type as an int, so these values are fixed.
		public enum EDRAW_TYPE
		{
			eDRAW_NONE = 0,
			eDRAW_NORMALPEN = 1,
			eDRAW_HIGHLIGHTPEN = 2,
			eDRAW_LINE = 3,
			eDRAW_LINEARROW = 4,
			eDRAW_RECTANGE = 5,
			eDRAW_ELLIPSE = 6,
			eDRAW_ERASER = 7,
			eDRAW_STAMP = 8,
			eDRAW_TEXT = 9,
			eDRAW_NUMBER = 10,
			eDRAW_IMAGE = 11
		}

		[Flags]
		public enum ELPEN_FLAG
		{
			eLPEN_FLAG_NONE = 0,
			eLPEN_FLAG_SHAPE_DRAW = 0x01,
			eLPEN_FLAG_TEXT_DRAW = 0x02,
			eLPEN_FLAG_ADD_CMDSTACK = 0x04,
			eLPEN_FLAG_REMOVE_CMDSTACK = 0x08,
			eLPEN_FLAG_HAS_MOUSE_MOVE = 0x10
		}
	}
}
