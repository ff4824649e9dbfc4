using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LivePenLib.Drawable
{
	/// <summary>
	/// A stamp or board image, drawn into the rectangle that its points span.
	/// </summary>
	public class CLPBitmapStroke : Stroke
	{
		private BitmapSource m_cBitmap;

		public CLPBitmapStroke(StylusPointCollection stylusPoints, BitmapSource bitmap)
			: base(stylusPoints)
		{
			m_cBitmap = bitmap;
		}

		protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
		{
			Point[] aPoints = (Point[])StylusPoints;
			Rect rcBox = new Rect(aPoints[0], aPoints[0]);
			foreach (Point ptPoint in aPoints)
				rcBox.Union(ptPoint);
			drawingContext.DrawImage(m_cBitmap, rcBox);
		}
	}
}
