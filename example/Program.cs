// This example stands in for the native host program: it creates the overlay over the primary
// screen, registers the callback, sets the tool from its arguments and drives undo, redo and clear
// from the keyboard. It does the host's part and no more.
//
// LivePenExample [drawType [penSize [RRGGBB [laserTimeMs [stampBitmapFile]]]]]
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using LivePenLib;

namespace LivePenExample
{
	public static class Program
	{
		// Kept in a static field so that the delegate behind the native pointer is never collected.
		private static CLivePen.CallBackFunc m_pCallBackFunc = OnCallBack;
		private static CLivePen m_cLivePen;

		[STAThread]
		public static void Main(string[] args)
		{
			int nDrawType = (args.Length > 0) ? Convert.ToInt32(args[0]) : 1;
			int nPenSize = (args.Length > 1) ? Convert.ToInt32(args[1]) : 5;
			int nColor = Convert.ToInt32((args.Length > 2) ? args[2] : "FF0000", 16);
			int nLaserTime = (args.Length > 3) ? Convert.ToInt32(args[3]) : 0;
			IntPtr hStampBit = (args.Length > 4) ? new System.Drawing.Bitmap(args[4]).GetHbitmap() : IntPtr.Zero;

			Application cApp = new Application();
			m_cLivePen = new CLivePen(IntPtr.Zero, 0, 0, (int)SystemParameters.PrimaryScreenWidth, (int)SystemParameters.PrimaryScreenHeight, false);
			m_cLivePen.RegCallBackFunc(Marshal.GetFunctionPointerForDelegate(m_pCallBackFunc), IntPtr.Zero);

			if (nLaserTime != 0)
				m_cLivePen.SetLaserMode(true);
			m_cLivePen.SetDrawAtt(nDrawType, nPenSize, nColor, nLaserTime, hStampBit);

			m_cLivePen.KeyDown += OnKeyDown;
			m_cLivePen.DoShow(true);
			cApp.Run();
		}

		private static int OnCallBack(IntPtr pUserData, int nValue, int nType)
		{
			Console.WriteLine("callback type {0}: {1}", nType, nValue);
			if (nType == 1)
			{
				// The laser stroke expires at nValue ms since local midnight.
				TimeSpan sWait = TimeSpan.FromMilliseconds(nValue) - DateTime.Now.TimeOfDay;
				DispatcherTimer cTimer = new DispatcherTimer();
				cTimer.Interval = (sWait > TimeSpan.Zero) ? sWait : TimeSpan.Zero;
				cTimer.Tick += delegate
				{
					cTimer.Stop();
					m_cLivePen.DeleteLaserItem();
				};
				cTimer.Start();
			}
			return 0;
		}

		private static void OnKeyDown(object sender, KeyEventArgs e)
		{
			bool bCtrl = (Keyboard.Modifiers & ModifierKeys.Control) != 0;
			if (bCtrl && e.Key == Key.Z)
				m_cLivePen.Undo();
			else if (bCtrl && e.Key == Key.Y)
				m_cLivePen.Redo();
			else if (e.Key == Key.Delete)
				m_cLivePen.ClearAll();
			else if (e.Key == Key.Escape)
				Application.Current.Shutdown();
		}
	}
}
