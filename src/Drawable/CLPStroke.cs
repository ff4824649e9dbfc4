using System;
using System.Globalization;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;

namespace LivePenLib.Drawable
{
	/// <summary>
	/// A shape, committed text or numbered marker, drawn from its points by the type in its own copy
	/// of the draw attributes.
	/// </summary>
	public class CLPStroke : Stroke
	{
		private LPDrawAtt m_sDrawAtt;

		public CLPStroke(StylusPointCollection stylusPoints, LPDrawAtt drawAtt)
			: base(stylusPoints)
		{
			m_sDrawAtt = drawAtt;
			DrawingAttributes.Color = m_sDrawAtt.m_sColor;
			DrawingAttributes.Width = m_sDrawAtt.m_nSize;
			DrawingAttributes.Height = m_sDrawAtt.m_nSize;
		}

		protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
		{
			Point[] aPoints = (Point[])StylusPoints;
			Rect rcBox = new Rect(aPoints[0], aPoints[0]);
			foreach (Point ptPoint in aPoints)
				rcBox.Union(ptPoint);
			Point ptCenter = new Point(rcBox.X + rcBox.Width / 2, rcBox.Y + rcBox.Height / 2);

			SolidColorBrush cBrush = new SolidColorBrush(m_sDrawAtt.m_sColor);
			Pen cPen = new Pen(cBrush, m_sDrawAtt.m_nSize);
			// The font size of the text box: 96/72 converts points to WPF units.
			double nFontSize = 1.3333334f * (m_sDrawAtt.m_nSize + 12);

			switch (m_sDrawAtt.m_nType)
			{
				case CLPType.EDRAW_TYPE.eDRAW_LINE:
					drawingContext.DrawLine(cPen, aPoints[0], aPoints[1]);
					break;

				case CLPType.EDRAW_TYPE.eDRAW_LINEARROW:
					// The head is a filled triangle whose tip is the second point. The line stops at
					// its base, so the pen's end never shows past the tip.
					Vector vDir = aPoints[1] - aPoints[0];
					double nHead = 3 * m_sDrawAtt.m_nSize + 8;
					if (vDir.Length > 0)
						vDir.Normalize();
					Point ptBase = aPoints[1] - vDir * nHead;
					Vector vSide = new Vector(-vDir.Y, vDir.X) * (nHead / 2);
					drawingContext.DrawLine(cPen, aPoints[0], ptBase);
					DrawFigure(drawingContext, cBrush, null, new Point[] { aPoints[1], ptBase + vSide, ptBase - vSide });
					break;

				case CLPType.EDRAW_TYPE.eDRAW_RECTANGE:
					DrawFigure(drawingContext, null, cPen, aPoints);
					break;

				case CLPType.EDRAW_TYPE.eDRAW_ELLIPSE:
					drawingContext.DrawEllipse(null, cPen, ptCenter, rcBox.Width / 2, rcBox.Height / 2);
					break;

				case CLPType.EDRAW_TYPE.eDRAW_TEXT:
					drawingContext.DrawText(GetText(nFontSize, cBrush), aPoints[0]);
					break;

				case CLPType.EDRAW_TYPE.eDRAW_NUMBER:
					FormattedText cText = GetText(nFontSize, cBrush);
					double nRadius = Math.Max(cText.Width, cText.Height) / 2 + m_sDrawAtt.m_nSize;
					drawingContext.DrawEllipse(null, cPen, ptCenter, nRadius, nRadius);
					drawingContext.DrawText(cText, new Point(ptCenter.X - cText.Width / 2, ptCenter.Y - cText.Height / 2));
					break;
			}
		}

		// A marker drawn before any font was set or text committed has no font name: it takes the
		// text box's default font.
		private FormattedText GetText(double nFontSize, Brush cBrush)
		{
			return new FormattedText(m_sDrawAtt.m_strText, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
				new Typeface(m_sDrawAtt.m_strFont ?? SystemFonts.MessageFontFamily.Source), nFontSize, cBrush, 1.0);
		}

		private static void DrawFigure(DrawingContext drawingContext, Brush cBrush, Pen cPen, Point[] aPoints)
		{
			StreamGeometry cGeometry = new StreamGeometry();
			using (StreamGeometryContext cContext = cGeometry.Open())
			{
				cContext.BeginFigure(aPoints[0], cBrush != null, true);
				for (int i = 1; i < aPoints.Length; ++i)
					cContext.LineTo(aPoints[i], true, true);
			}
			drawingContext.DrawGeometry(cBrush, cPen, cGeometry);
		}
	}
}
