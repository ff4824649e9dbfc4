namespace LivePenLib.Drawable
{
	/// <summary>
	/// A struct, so that each stroke and each undo item keeps a copy of the attributes as they were.
	/// </summary>
	public struct LPDrawAtt
	{
		public CLPType.EDRAW_TYPE m_nType;
		public int m_nSize;
		public System.Windows.Media.Color m_sColor;
		public string m_strText;
		public string m_strFont;
		public int m_nLaserTime;

		// Reads nColor as SetBGColor does: the alpha byte is dropped.
		public void SetColor(int nColor)
		{
			System.Drawing.Color DrawColor = System.Drawing.Color.FromArgb(nColor);
			m_sColor = System.Windows.Media.Color.FromRgb(DrawColor.R, DrawColor.G, DrawColor.B);
		}
	}
}
