/*
 * Draws ink, shapes, stamps, numbers, text and images on an InkCanvas in a WPF window over a host
 * window; the host drives it through public methods and hears back through a registered callback.
 * Each change to the canvas strokes reaches Strokes_StrokesChanged, which puts it on a
 * CommandStack for Undo and Redo unless m_nFlag says to skip it. Shapes and text show as unflagged
 * CLPStroke previews, committed under the ADD flag on mouse up or when the text box closes. Laser
 * mode reports an expiry per recorded change and removes its strokes when turned off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Drawing;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Ink;
using System.ComponentModel;
using System.Windows.Threading;
using LivePenLib.Drawable;
using System.Threading;

namespace LivePenLib
{
	public partial class CLivePen : Window, INotifyPropertyChanged
	{
		/// <summary>
		/// Used only by UpdateLPWndRect, to move and resize the window through the handle saved in
		/// OnLoad.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		static internal extern bool MoveWindow(IntPtr hwnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);

		/// <summary>
		/// Win32 extended window style that lets mouse input fall through to the windows below;
		/// GWL_EXSTYLE is the GetWindowLong index of the extended style.
		/// </summary>
		public const int WS_EX_TRANSPARENT = 0x00000020;
		public const int GWL_EXSTYLE = (-20);

		/// <summary>
		/// GetWindowLong and SetWindowLong serve 32-bit processes; the Ptr pair is called instead
		/// when bIs64Bit is set.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int GetWindowLong(IntPtr hwnd, int index);

		[DllImport("user32.dll")]
		public static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

		[DllImport("user32.dll")]
		public static extern int GetWindowLongPtr(IntPtr hwnd, int index);

		[DllImport("user32.dll")]
		public static extern int SetWindowLongPtr(IntPtr hwnd, int index, int newStyle);
		
		/// <summary>
		/// Handle of this window, taken in OnSourceInitialized; the ClickThrough setter writes its
		/// style.
		/// </summary>
		IntPtr hwnd;
		IntPtr WinParent;
		/// <summary>
		/// Extended style read once in OnSourceInitialized. ClickThrough never reads the style
		/// again: it writes this value with or without WS_EX_TRANSPARENT.
		/// </summary>
		int extendedStyle;

		private bool bIs64Bit = false;
		private bool bClickThrough = false;
		/// <summary>
		/// Set by the constructor; when true, writes to ClickThrough are ignored, so the window
		/// keeps whatever style and background it had.
		/// </summary>
		private bool m_bOpacity = false;

		/// <summary>
		/// Last color set while the tool was not the highlighter; text committed with the
		/// highlighter selected takes this color.
		/// </summary>
		private System.Windows.Media.Color m_sPrevColor;
		private Rect m_rcWin;
		/// <summary>
		/// Position and size of the open text box on the canvas. Committed text strokes use its
		/// Width and Height; Clear sets it back to zero.
		/// </summary>
		private Rect m_rcMaxTextBox;
		private LPDrawAtt m_sDrawAtt;
		/// <summary>
		/// Preview stroke of a shape or text being placed; OnMouseUp replaces it with a recorded
		/// clone and sets it back to null.
		/// </summary>
		private Stroke m_cCurStroke;
		/// <summary>
		/// Press point of the current shape, text, stamp or number gesture; shapes are drawn from
		/// here.
		/// </summary>
		private System.Windows.Point m_sDownPos;
		/// <summary>
		/// Last drag point, kept so a Shift press or release can redraw the preview without a mouse
		/// move.
		/// </summary>
		private System.Windows.Point m_sMovePos;
		/// <summary>
		/// Where inside the text box it was grabbed; a drag keeps this offset under the pointer.
		/// </summary>
		private System.Windows.Point m_sObjDownPos;
		/// <summary>
		/// Top-left of the text box on the canvas; committed text strokes start here.
		/// </summary>
		private System.Windows.Point m_sObjPos;
		private BitmapSource m_curStamp;
		/// <summary>
		/// Bit set of ELPEN_FLAG values, read by Strokes_StrokesChanged and the mouse handlers.
		/// </summary>
		private CLPType.ELPEN_FLAG m_nFlag;
		private int m_nBGColor;
		private bool m_bLock;
		private CommandStack m_CmdStack;
		/// <summary>
		/// Raised on each unlocked mouse up and stored in each command item.
		/// </summary>
		private int m_nEditingOperationCount;
		private IntPtr m_hWnd;
		/// <summary>
		/// Last number placed by the number tool; the next one reads this plus one.
		/// </summary>
		private int m_nNumbering;
		/// <summary>
		/// Stroke count when laser mode was turned on; laser strokes are those from this index on.
		/// </summary>
		private int m_nLaserCount;
		/// <summary>
		/// Laser-mode items recorded on the undo stack and not undone; DeleteAllLaserItem undoes
		/// this many.
		/// </summary>
		private int m_nLaserUsed;
		private bool bLaserMode;

		protected override void OnSourceInitialized(EventArgs e)
		{
			// Pointer size is 8 only in a 64-bit process, which picks the Ptr variants of the
			// style calls.
			bIs64Bit = Marshal.SizeOf(typeof(IntPtr)) == 8;

			base.OnSourceInitialized(e);
			System.Windows.Interop.WindowInteropHelper wndHelper = new System.Windows.Interop.WindowInteropHelper(this);
			// Making the host window the owner keeps this window above the host.
			wndHelper.Owner = this.WinParent;
			hwnd = wndHelper.Handle;
			if(bIs64Bit)
				extendedStyle = GetWindowLongPtr(hwnd, GWL_EXSTYLE);
			else 
				extendedStyle = GetWindowLong(hwnd, GWL_EXSTYLE);
		}

		/// <summary>
		/// True adds WS_EX_TRANSPARENT and sets a null background, which WPF does not hit-test, so
		/// input falls to the windows below. False restores the saved style and sets a black brush
		/// with alpha 1 of 255, which is hit-tested while staying nearly invisible.
		/// </summary>
		public bool ClickThrough
		{
			get { return bClickThrough; }
			set
			{
				// With m_bOpacity set, writes change nothing, not even the value the getter
				// returns.
				if(m_bOpacity == false)
				{	
					bClickThrough = value;
					if (bClickThrough)
					{
						if(bIs64Bit)
							SetWindowLongPtr(hwnd, GWL_EXSTYLE, extendedStyle | WS_EX_TRANSPARENT); 
						else
							SetWindowLong(hwnd, GWL_EXSTYLE, extendedStyle | WS_EX_TRANSPARENT);
						Background = null;
					}
					else
					{
						if(bIs64Bit)
							SetWindowLongPtr(hwnd, GWL_EXSTYLE, extendedStyle);
						else
							SetWindowLong(hwnd, GWL_EXSTYLE, extendedStyle);
						Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(1, 0, 0, 0));
						
					}
				}
			}
		}

		/// <summary>
		/// Set while Shift is down; OnShapeDrawing then snaps lines to eight directions and forces
		/// rectangles and ellipses into squares.
		/// </summary>
		private bool IsShiftKey { get; set; }

		#region PropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		private bool bIsVisibleBoolean;
		/// <summary>
		/// Visibility state of the text box. Each set, even to the same value, reports 0 or 1 to
		/// the host as type 2 and raises PropertyChanged for bindings on this window's DataContext.
		/// </summary>
		public bool IsVisibleBoolean
		{
			get { return bIsVisibleBoolean; }
			set
			{
				bIsVisibleBoolean = value;
				SendCallBackFunc(Convert.ToInt32(bIsVisibleBoolean), 2);
				OnPropertyChanged("IsVisibleBoolean");
			}
		}

		public bool GetTextBoxVisible()
		{
			return IsVisibleBoolean;
		}

		protected void OnPropertyChanged(String name)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}

		#endregion
		
		#region Initialize & Draw flag

		/// <summary>
		/// The command stack is given the canvas's stroke collection, which the laser and undo code
		/// later index as m_CmdStack.StrokeCollection; DataContext set to this lets the window's
		/// bindings see IsVisibleBoolean.
		/// </summary>
		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
			m_CmdStack = new CommandStack(m_cInkCanvas.Strokes);
			this.DataContext = this;
		}

		/// <summary>
		/// The rect is only stored here and applied in OnLoad. The StrokesChanged handler, which
		/// feeds the undo stack, is attached only after the initial SetDrawAtt.
		/// </summary>
		public CLivePen(IntPtr pParent, int x, int y, int nWidth, int nHeight, bool bOpacity)
		{
			m_bOpacity = bOpacity;
			WinParent = pParent;
			m_nFlag = CLPType.ELPEN_FLAG.eLPEN_FLAG_NONE;
			SetSize(x, y, nWidth, nHeight);
			InitializeComponent();
			m_cInkCanvas.UseCustomCursor = true;
			SetDrawAtt(1, 2, 0, 0, IntPtr.Zero);

			//Register_ApplyingStrokeAttributesEvent
			this.m_cInkCanvas.Strokes.StrokesChanged += new System.Windows.Ink.StrokeCollectionChangedEventHandler(Strokes_StrokesChanged);
			this.m_cTextBox.Cursor = System.Windows.Input.Cursors.SizeAll;
			// The counter starts at 0, so the first number placed reads 1; set directly, so no
			// callback is sent.
			m_nNumbering = 0;
		}
		/// <summary>
		/// Open text is committed first and then wiped with the rest. The ADD flag makes the
		/// removal a recorded undo item even in shape or text mode.
		/// </summary>
		public void Clear()
		{
			OnTextBoxLostKeyboardFocus();
			SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_ADD_CMDSTACK, true);
			m_cInkCanvas.Strokes.Clear();
			SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_ADD_CMDSTACK, false);
			// Resets the number counter, notifying the host only if it was not already 0.
			SetStampNum(0);

			//Reset TextBox Max rect
			m_rcMaxTextBox.X = 0;
			m_rcMaxTextBox.Y = 0;
			m_rcMaxTextBox.Width = 0;
			m_rcMaxTextBox.Height = 0;

			m_cInkCanvas.UpdateLayout();
			// Invoking an empty delegate at ApplicationIdle blocks until the dispatcher has run
			// all queued work of higher priority, rendering included, so the cleared canvas is
			// drawn before Clear returns.
			this.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new ThreadStart(delegate { }));
		}

		#endregion
		#region Callback Function
		/// <summary>
		/// Host callback: nType 0 carries a new number counter, 1 a laser expiry time, 2 the text
		/// box visibility; pUserData is the value given at registration.
		/// </summary>
		public delegate int CallBackFunc(IntPtr pUserData, int nValue, int nType);
		CallBackFunc m_pCallBackFunc = null;
		IntPtr m_pCBUserData = IntPtr.Zero;
		/// <summary>
		/// Turns the native function pointer into a delegate; a zero pointer unregisters instead.
		/// </summary>
		public void RegCallBackFunc(IntPtr pCBFunc, IntPtr pUserData)
		{
			if (pCBFunc == IntPtr.Zero)
			{
				m_pCallBackFunc = null;
				m_pCBUserData = IntPtr.Zero;
				return;
			}
			m_pCallBackFunc = (CallBackFunc)Marshal.GetDelegateForFunctionPointer(pCBFunc, typeof(CallBackFunc));
			m_pCBUserData = pUserData;
		}
		public void UnRegCallBackFunc()
		{
			m_pCallBackFunc = null;
			m_pCBUserData = IntPtr.Zero;
		}

		/// <summary>
		/// Does nothing while no callback is registered.
		/// </summary>
		private void SendCallBackFunc(int nValue, int nType)
		{
			if (m_pCallBackFunc != null)
				m_pCallBackFunc(m_pCBUserData, nValue, nType);
		}
		#endregion
		#region Menu

		/// <summary>
		/// Size and color are stored before SetDrawType, which copies them into the canvas
		/// attributes. The laser time is kept only if laser mode is already on. As in SetDrawColor,
		/// a color set for any tool but the highlighter is remembered for committed text.
		/// </summary>
		public void SetDrawAtt(int nDrawType, int nPenSize, int nColor, int nLaserTime, IntPtr hStampBit)
		{
			//Set pen size -> Highlighter, Font size
			m_sDrawAtt.m_nSize = nPenSize;

			//Set pen color -> Pen, Highlighter, Shape, Number, TextBox
			m_sDrawAtt.SetColor(nColor);

			//Set Type
			SetDrawType(nDrawType, hStampBit, IntPtr.Zero);
			if(m_sDrawAtt.m_nType != CLPType.EDRAW_TYPE.eDRAW_HIGHLIGHTPEN)
				m_sPrevColor = m_sDrawAtt.m_sColor;

			//Set LaserTime
			SetLaserTime(nLaserTime);
		}

		/// <summary>
		/// Each call first makes the window take input, drops the stamp bitmap and clears the shape
		/// and text flags; then the case for the type sets cursor, editing mode and tip. Every case
		/// but text commits an open text box, so choosing text keeps it open. An unknown value
		/// falls to default, which stores NONE and makes the window click-through.
		/// </summary>
		public void SetDrawType(int nDrawType, IntPtr hStampBit, IntPtr hStampCursor)
		{
			ClickThrough = false;

			CLPType.EDRAW_TYPE nType = (CLPType.EDRAW_TYPE)nDrawType;

			ClearStampBitmap();

			m_cInkCanvas.UseCustomCursor = true;
			SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_SHAPE_DRAW, false);
			SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_TEXT_DRAW, false);

			switch (nType)
			{
				case CLPType.EDRAW_TYPE.eDRAW_NORMALPEN:

					m_cInkCanvas.Cursor = Cursors.Pen;
					m_cInkCanvas.EditingMode = InkCanvasEditingMode.Ink;
					m_cInkCanvas.DefaultDrawingAttributes.StylusTip = StylusTip.Ellipse;
					m_cInkCanvas.DefaultDrawingAttributes.IsHighlighter = false;
					m_cInkCanvas.DefaultDrawingAttributes.Color = m_sDrawAtt.m_sColor;
					m_cInkCanvas.DefaultDrawingAttributes.Width = m_sDrawAtt.m_nSize;
					m_cInkCanvas.DefaultDrawingAttributes.Height = m_sDrawAtt.m_nSize;
					m_sDrawAtt.m_nType = nType;
					OnTextBoxLostKeyboardFocus();
				
					break;

				case CLPType.EDRAW_TYPE.eDRAW_HIGHLIGHTPEN:

					m_cInkCanvas.Cursor = Cursors.Pen;
					m_cInkCanvas.EditingMode = InkCanvasEditingMode.Ink;
					m_cInkCanvas.DefaultDrawingAttributes.StylusTip = StylusTip.Rectangle;
					m_cInkCanvas.DefaultDrawingAttributes.IsHighlighter = true;
					m_cInkCanvas.DefaultDrawingAttributes.Color = m_sDrawAtt.m_sColor;
					// The type is stored before SetHightLightSize, which sizes the tip from
					// m_nSize.
					m_sDrawAtt.m_nType = nType;
					SetHightLightSize();
					OnTextBoxLostKeyboardFocus();
					break;

				case CLPType.EDRAW_TYPE.eDRAW_LINE:
				case CLPType.EDRAW_TYPE.eDRAW_LINEARROW:
				case CLPType.EDRAW_TYPE.eDRAW_RECTANGE:
				case CLPType.EDRAW_TYPE.eDRAW_ELLIPSE:

					m_cInkCanvas.Cursor = Cursors.Cross;
					m_cInkCanvas.EditingMode = InkCanvasEditingMode.Ink;
					m_cInkCanvas.DefaultDrawingAttributes.IsHighlighter = false;
					// Shape tools stay in Ink mode with transparent ink, so the stroke the canvas
					// collects while dragging is not seen; the visible shape is the CLPStroke that
					// OnShapeDrawing builds.
					m_cInkCanvas.DefaultDrawingAttributes.Color = Colors.Transparent;
					m_sDrawAtt.m_nType = nType;
					SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_SHAPE_DRAW, true);
					OnTextBoxLostKeyboardFocus();
					break;

				case CLPType.EDRAW_TYPE.eDRAW_ERASER:

					m_cInkCanvas.Cursor = Cursors.Cross;
					m_cInkCanvas.EditingMode = InkCanvasEditingMode.EraseByStroke;
					// EraseByStroke removes each stroke it touches whole; with the shape and text
					// flags cleared, those removals are recorded.
					m_cInkCanvas.DefaultDrawingAttributes.Width = m_sDrawAtt.m_nSize;
					m_cInkCanvas.DefaultDrawingAttributes.Height = m_sDrawAtt.m_nSize;
					m_sDrawAtt.m_nType = nType;
					OnTextBoxLostKeyboardFocus();
					break;

				case CLPType.EDRAW_TYPE.eDRAW_STAMP:

					m_cInkCanvas.Cursor = Cursors.Cross;
					m_cInkCanvas.EditingMode = InkCanvasEditingMode.None;
					// The type must be STAMP before these two calls, since both do nothing for any
					// other type.
					m_sDrawAtt.m_nType = nType;
					SetStampBitmap(hStampBit);
					SetStampCursor(hStampCursor);
					OnTextBoxLostKeyboardFocus();
					break;

				case CLPType.EDRAW_TYPE.eDRAW_TEXT:
					
					m_cInkCanvas.Cursor = Cursors.Arrow;
					m_cInkCanvas.EditingMode = InkCanvasEditingMode.None;
					m_sDrawAtt.m_nType = nType;
					SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_TEXT_DRAW, true);
					break;

				case CLPType.EDRAW_TYPE.eDRAW_NUMBER:

					m_cInkCanvas.Cursor = Cursors.Cross;
					m_cInkCanvas.EditingMode = InkCanvasEditingMode.None;
					m_sDrawAtt.m_nType = nType;
					OnTextBoxLostKeyboardFocus();
					break;

				case CLPType.EDRAW_TYPE.eDRAW_IMAGE:

					m_cInkCanvas.Cursor = Cursors.Arrow;
					m_cInkCanvas.EditingMode = InkCanvasEditingMode.None;
					m_sDrawAtt.m_nType = nType;
					OnTextBoxLostKeyboardFocus();
					break;

				default:

					m_cInkCanvas.Cursor = Cursors.Arrow;
					m_cInkCanvas.EditingMode = InkCanvasEditingMode.None;
					m_sDrawAtt.m_nType = CLPType.EDRAW_TYPE.eDRAW_NONE;
					ClickThrough = true;
					OnTextBoxLostKeyboardFocus();
					break;
			}
		}

		/// <summary>
		/// Locking is skipped while the type is the enum's zero value. It commits open text and
		/// stops input; unlocking restores only cursor and editing mode per type, since the drawing
		/// attributes were left untouched. Stamp, text, number and image keep the EditingMode None
		/// that locking set.
		/// </summary>
		public void Lock(Boolean bLock)
		{
			if (bLock == true)
			{		
				if (m_sDrawAtt.m_nType != 0)
				{
					ClickThrough = true;
					m_cInkCanvas.Cursor = Cursors.Arrow;
					m_cInkCanvas.EditingMode = InkCanvasEditingMode.None;
					OnTextBoxLostKeyboardFocus();
					m_bLock = true;
				}
			}
			else
			{
				if (m_bLock == true)
				{
					switch (m_sDrawAtt.m_nType)
					{
						case CLPType.EDRAW_TYPE.eDRAW_NORMALPEN:

							m_cInkCanvas.Cursor = Cursors.Pen;
							m_cInkCanvas.EditingMode = InkCanvasEditingMode.Ink;
							break;
						case CLPType.EDRAW_TYPE.eDRAW_HIGHLIGHTPEN:

							m_cInkCanvas.Cursor = Cursors.Pen;
							m_cInkCanvas.EditingMode = InkCanvasEditingMode.Ink;
							break;
						case CLPType.EDRAW_TYPE.eDRAW_LINE:
						case CLPType.EDRAW_TYPE.eDRAW_LINEARROW:
						case CLPType.EDRAW_TYPE.eDRAW_RECTANGE:
						case CLPType.EDRAW_TYPE.eDRAW_ELLIPSE:

							m_cInkCanvas.Cursor = Cursors.Cross;
							m_cInkCanvas.EditingMode = InkCanvasEditingMode.Ink;
							break;
						case CLPType.EDRAW_TYPE.eDRAW_ERASER:

							m_cInkCanvas.Cursor = Cursors.Cross;
							m_cInkCanvas.EditingMode = InkCanvasEditingMode.EraseByStroke;
							break;
						case CLPType.EDRAW_TYPE.eDRAW_STAMP:
							m_cInkCanvas.Cursor = Cursors.Cross;
							break;
						case CLPType.EDRAW_TYPE.eDRAW_TEXT:

							m_cInkCanvas.Cursor = Cursors.Arrow;
							break;
						case CLPType.EDRAW_TYPE.eDRAW_NUMBER:

							m_cInkCanvas.Cursor = Cursors.Cross;
							break;
						case CLPType.EDRAW_TYPE.eDRAW_IMAGE:

							m_cInkCanvas.Cursor = Cursors.Arrow;
							break;
					}
					m_bLock = false;
					ClickThrough = false;
				}
			}

		}

		public void SetPenSize(int nPenSize)
		{
			m_sDrawAtt.m_nSize = nPenSize;
			if (m_sDrawAtt.m_nType == CLPType.EDRAW_TYPE.eDRAW_HIGHLIGHTPEN)
				SetHightLightSize();
			else
			{
				m_cInkCanvas.DefaultDrawingAttributes.Width = m_sDrawAtt.m_nSize;
				m_cInkCanvas.DefaultDrawingAttributes.Height = m_sDrawAtt.m_nSize;		
			}

			// 1.3333334 is 96/72, the points-to-WPF-unit ratio, so size 2 gives 14 pt, about 18.67
			// units. UpdateTextBox then refits the open box to the new font.
			m_cTextBox.FontSize = 1.3333334f * (m_sDrawAtt.m_nSize + 12);
			UpdateTextBox();
		}

		/// <summary>
		/// Alpha in the packed value is dropped, as FromRgb makes an opaque color; the value is
		/// kept for SetCanvasBGImage.
		/// </summary>
		private void SetBGColor(int nColor)
		{
			System.Drawing.Color DrawColor = System.Drawing.Color.FromArgb(nColor);
			this.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(DrawColor.R, DrawColor.G, DrawColor.B));
			m_nBGColor = nColor;
		}
		//Set Color and internal Variable
		public void SetCanvasBGColor(int nColor)
		{
			//Set FrameWindow Color
			SetBGColor(nColor);
			m_cInkCanvas.Background = new SolidColorBrush(Colors.Transparent);
		}

		public void SetCanvasBGTrasparent()
		{
			this.Background = new SolidColorBrush(Colors.Transparent);
			m_cInkCanvas.Background = new SolidColorBrush(Colors.Transparent);
		}

		//Set BackGround Image
		public void SetCanvasBGImage(IntPtr hBitmap, Boolean bFixRatio)
		{
			ImageBrush image = new ImageBrush();			
			image.ImageSource = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty,
									BitmapSizeOptions.FromEmptyOptions());
			// With bFixRatio the image keeps its aspect ratio on the canvas and the window shows
			// the stored color around it; otherwise the image becomes the window background,
			// stretched by ImageBrush's default Fill, and the canvas is transparent.
			if (bFixRatio)
			{
				image.Stretch = System.Windows.Media.Stretch.Uniform;
				m_cInkCanvas.Background = image;
				// m_nBGColor Color setting
				SetBGColor(m_nBGColor);
			}
			else
			{
				m_cInkCanvas.Background = new SolidColorBrush(Colors.Transparent);
				this.Background = image;
			}
			image.Freeze();
		}

		public void SetDrawColor(int nColor)
		{
			m_sDrawAtt.SetColor(nColor);
			if (IsSetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_SHAPE_DRAW))
			{
				m_cInkCanvas.DefaultDrawingAttributes.Color = Colors.Transparent;
			}
			else
			{
				m_cInkCanvas.DefaultDrawingAttributes.Color = m_sDrawAtt.m_sColor;
			}

			// The open text box takes the new color at once; shapes get it through m_sDrawAtt,
			// from which each new CLPStroke is built.
			m_cTextBox.Foreground = new SolidColorBrush(m_sDrawAtt.m_sColor);

			if(m_sDrawAtt.m_nType != CLPType.EDRAW_TYPE.eDRAW_HIGHLIGHTPEN)
				m_sPrevColor = m_sDrawAtt.m_sColor;
		}

		/// <summary>
		/// Returns true only when the tool is the stamp and the handle yields a bitmap; otherwise
		/// m_curStamp stays null and a release places nothing.
		/// </summary>
		public bool SetStampBitmap(IntPtr hBitmap)
		{
			ClearStampBitmap();

			if (m_sDrawAtt.m_nType == CLPType.EDRAW_TYPE.eDRAW_STAMP)
			{
				// Bitmap loading.
				if (hBitmap != IntPtr.Zero)
				{
					m_curStamp = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty,
															BitmapSizeOptions.FromEmptyOptions());
					if (m_curStamp != null)
					{
						return true;
					}
				}
			}
			return false;
		}

		public void SetStampCursor(IntPtr hCursor)
		{
			if (m_sDrawAtt.m_nType == CLPType.EDRAW_TYPE.eDRAW_STAMP)
			{
				if (hCursor != IntPtr.Zero)
				{
					System.Windows.Forms.Cursor mouseCursor = new System.Windows.Forms.Cursor(hCursor);
					if (mouseCursor != null)
					{
						// The SafeFileHandle is built with ownsHandle false, so releasing it does
						// not destroy the cursor handle.
						Microsoft.Win32.SafeHandles.SafeFileHandle curHandle = new Microsoft.Win32.SafeHandles.SafeFileHandle(
							mouseCursor.Handle, false);
						m_cInkCanvas.Cursor = System.Windows.Interop.CursorInteropHelper.Create(curHandle);
					}
				}
			}
		}

		/// <summary>
		/// Places the bitmap with its top-left at the given point, the four points spanning its
		/// Width and Height in WPF units. The add is recorded as one undo item in any mode; a zero
		/// handle does nothing.
		/// </summary>
		public void SetBoardImage(IntPtr hBitmap, int nPosX, int nPosY)
		{
			if (hBitmap != IntPtr.Zero)
			{
				//Make Bitmap
				BitmapSource bitmapdata = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty,
									BitmapSizeOptions.FromEmptyOptions());
				if (bitmapdata != null)
				{
					//Make Stamp Item
					StylusPointCollection sStrokePointCollection = new StylusPointCollection();
					sStrokePointCollection.Add(new StylusPoint(nPosX, nPosY));
					sStrokePointCollection.Add(new StylusPoint(nPosX, nPosY + bitmapdata.Height));
					sStrokePointCollection.Add(new StylusPoint(nPosX + bitmapdata.Width, nPosY + bitmapdata.Height));
					sStrokePointCollection.Add(new StylusPoint(nPosX + bitmapdata.Width, nPosY));

					Stroke stroke = new CLPBitmapStroke(sStrokePointCollection, bitmapdata);

					SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_ADD_CMDSTACK, true);
					m_cInkCanvas.Strokes.Add(stroke);
					SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_ADD_CMDSTACK, false);
				}
			}
		}
		//------------------------------------Font Name Setting-----------------------------------------
		public void SetFontName(IntPtr strFontName)
		{
			// PtrToStringAuto reads the host string as Unicode on Windows.
			m_sDrawAtt.m_strFont = Marshal.PtrToStringAuto(strFontName);
			this.m_cTextBox.FontFamily = new System.Windows.Media.FontFamily(m_sDrawAtt.m_strFont);
		}

		/// <summary>
		/// Reports to the host as type 0 only when the value changes; the value is stored either
		/// way.
		/// </summary>
		public void SetStampNum(int nNum)
		{
			if(m_nNumbering != nNum)
				SendCallBackFunc(nNum, 0);
			m_nNumbering = nNum;
		}
		#endregion
		#region LaserMode Control Function

		public Boolean IsLaserMode
		{
			get { return bLaserMode; }
			set
			{
				bLaserMode = value;
			}
		}
		/// <summary>
		/// Turning laser mode on marks the current stroke count as the start of the laser range.
		/// Turning it off deletes everything from that index on, while laser mode still keeps
		/// those removals off the undo stack. Turning it off when it is already off changes nothing.
		/// </summary>
		public void SetLaserMode(Boolean bMode)
		{
			if (bMode == true)
			{
				IsLaserMode = bMode;
				m_nLaserCount = m_CmdStack.StrokeCollection.Count;
				m_nLaserUsed = 0;
			}
			else if (IsLaserMode == true)
			{
				DeleteAllLaserItem();
				IsLaserMode = bMode;
				m_nLaserCount = 0;
			}
		}

		/// <summary>
		/// A time set while laser mode is off is stored as 0, and SetLaserMode does not restore it,
		/// so the time must be set after turning the mode on.
		/// </summary>
		public void SetLaserTime(int nTime)
		{
			if (IsLaserMode == true && nTime != 0)
				m_sDrawAtt.m_nLaserTime = nTime;
			else
				m_sDrawAtt.m_nLaserTime = 0;
		}

		public void DeleteAllLaserItem()
		{
			int nIndex = m_CmdStack.StrokeCollection.Count;
			int nCount = nIndex - m_nLaserCount;
			if (nCount > 0)
			{
				// Each laser stroke reaches index m_nLaserCount in turn, since every RemoveAt
				// shifts the rest down: with 5 strokes and m_nLaserCount 3, index 3 is removed
				// twice.
				for (int i = m_nLaserCount; i < nIndex; ++i)
				{
					SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_REMOVE_CMDSTACK, true);
					m_CmdStack.StrokeCollection.RemoveAt(m_nLaserCount);
					SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_REMOVE_CMDSTACK, false);
				}
			}
			// Undo(false) leaves m_nLaserUsed as it is, so the loop runs the count it started
			// with.
			for (int j = 0; j < m_nLaserUsed; ++j)
				Undo(false);
		}

		/// <summary>
		/// Removes the oldest laser stroke, at index m_nLaserCount. When the top undo item is a
		/// line, arrow, rectangle or ellipse, a second stroke is removed from the same index. A
		/// shape drawn in Ink mode leaves both the collected transparent ink stroke and the
		/// committed shape. When no stroke is left at that index, as after an Undo or an erase of the
		/// last laser stroke, nothing is removed.
		/// </summary>
		public void DeleteLaserItem()
		{	
		
			// The top undo item is only read here, not undone; its type decides whether one or two
			// strokes go.
			StrokesAddedOrRemovedCI change = m_CmdStack.UndoItem() as StrokesAddedOrRemovedCI;
			if (change != null)
			{
				LPDrawAtt sDrawAtt = change.GetDrawAtt;
				Stroke stroke = null;
				int nIndex = m_nLaserCount;
				if (sDrawAtt.m_nType == CLPType.EDRAW_TYPE.eDRAW_LINE || sDrawAtt.m_nType == CLPType.EDRAW_TYPE.eDRAW_LINEARROW
						|| sDrawAtt.m_nType == CLPType.EDRAW_TYPE.eDRAW_RECTANGE || sDrawAtt.m_nType == CLPType.EDRAW_TYPE.eDRAW_ELLIPSE)
				{
					if (nIndex < 0)
						nIndex = 0;
					if (nIndex < m_CmdStack.StrokeCollection.Count)
						stroke = m_CmdStack.StrokeCollection[nIndex];
					if (stroke != null)
					{
						SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_REMOVE_CMDSTACK, true);
						m_cInkCanvas.Strokes.Remove(stroke);
						SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_REMOVE_CMDSTACK, false);
						stroke = null;
					}

				}

				if (nIndex < 0)
					nIndex = 0;
				if (nIndex < m_CmdStack.StrokeCollection.Count)
					stroke = m_CmdStack.StrokeCollection[nIndex];
				
				if (stroke != null)
				{
					SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_REMOVE_CMDSTACK, true);
					m_cInkCanvas.Strokes.Remove(stroke);
					SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_REMOVE_CMDSTACK, false);
					stroke = null;
				}
			}
			
		}

		#endregion
		#region Edit Function	
		/// <summary>
		/// The open text box is committed first, so it is undone as its own item rather than lost.
		/// In laser mode Undo and Redo keep m_nLaserUsed equal to the laser items left on the undo
		/// stack, so turning laser mode off undoes no item from before it.
		/// </summary>
		public void Undo(Boolean bUseRedo = true)
		{
			OnTextBoxLostKeyboardFocus();
			if (m_CmdStack.CanUndo)
			{
				// Reads the item about to be undone, so it must run before the stack moves it.
				SetUndoRedoStampNum(true);
				m_CmdStack.Undo(bUseRedo);
				if (IsLaserMode == true && bUseRedo == true)
					--m_nLaserUsed;
			}
		}

		public void Redo()
		{
			OnTextBoxLostKeyboardFocus();
			if (m_CmdStack.CanRedo)
			{
				SetUndoRedoStampNum(false);
				m_CmdStack.Redo();
				if (IsLaserMode == true)
					++m_nLaserUsed;
			}
		}

		/// <summary>
		/// Only number stamps recorded with EditingMode None move the counter. Undoing stamp "3"
		/// sets it to 2, so the next stamp reads 3 again; redoing it sets 3. Results below 0 become
		/// 0, and nothing changes while the canvas holds no strokes.
		/// </summary>
		private void SetUndoRedoStampNum(Boolean bUndo)
		{
			StrokesAddedOrRemovedCI change = null;
			if (bUndo == true)
			{
				change = m_CmdStack.UndoItem() as StrokesAddedOrRemovedCI;
			}
			else
			{
				change = m_CmdStack.RedoItem() as StrokesAddedOrRemovedCI;
			}
			
			if (change != null)
			{
				if (change.GetInkCanvasEditingMode == InkCanvasEditingMode.None)
				{
					LPDrawAtt sDrawAtt = change.GetDrawAtt;
					if (sDrawAtt.m_nType == CLPType.EDRAW_TYPE.eDRAW_NUMBER)
					{
						int nIndex = m_CmdStack.StrokeCollection.Count - 1;
						Stroke stroke = null;
						if (nIndex >= 0)
							stroke = m_CmdStack.StrokeCollection[nIndex];

						if (stroke != null)
						{
							int nValue = 0;
							
							if (bUndo == true)
								nValue = Convert.ToInt32(sDrawAtt.m_strText) - 1;
							else
								nValue = Convert.ToInt32(sDrawAtt.m_strText);
							
							if (nValue < 0)
								nValue = 0;
							SetStampNum(nValue);
						}
					}
				}
			}
		}

		public void ClearAll()
		{
			OnTextBoxLostKeyboardFocus();
			Clear();
			//CommandStack reset
			m_CmdStack.ClearAll();
		}

		#endregion
		#region Draw support

		/// <summary>
		/// Sets or clears only the given bits.
		/// </summary>
		private void SetFlag(CLPType.ELPEN_FLAG nFlag, Boolean bSet)
		{
			if (bSet == true)
				m_nFlag |= nFlag;
			else
				m_nFlag &= ~nFlag;
		}

		/// <summary>
		/// True only when every bit of nFlag is set, so a mask of several flags needs all of them.
		/// </summary>
		private Boolean IsSetFlag(CLPType.ELPEN_FLAG nFlag)
		{
			return (m_nFlag & nFlag) == nFlag;
		}

		private void SetSize(int x, int y, int nWidth, int nHeight)
		{
			m_rcWin.X = x;
			m_rcWin.Y = y;
			m_rcWin.Width = nWidth;
			m_rcWin.Height = nHeight;
		}

		public Rect GetSize()
		{
			return m_rcWin;
		}

		/// <summary>
		/// Leaves m_curStamp null, which OnMouseUp takes as no stamp to place.
		/// </summary>
		private void ClearStampBitmap()
		{
			if (m_curStamp != null)
			{
				m_curStamp.Freeze();
				m_curStamp = null;
			}
		}

		/// <summary>
		/// Applies the rect stored by the constructor and saves the handle that UpdateLPWndRect and
		/// GetHwndInkcanvas use; both see zero before the window has loaded.
		/// </summary>
		private void OnLoad(object sender, RoutedEventArgs e)
		{
			this.Left = m_rcWin.X;
			this.Top = m_rcWin.Y;
			this.Width = m_rcWin.Width;
			this.Height = m_rcWin.Height;
			Window window = Window.GetWindow(this);
			System.Windows.Interop.WindowInteropHelper windowInterop = new System.Windows.Interop.WindowInteropHelper(window);
			m_hWnd = windowInterop.Handle;
		}

		/// <summary>
		/// Commits the open text as one text stroke, recorded at once as one undo item.
		/// </summary>
		public void ClearTextBox()
		{
			if (m_bLock == false)
			{
				if (IsSetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_SHAPE_DRAW) || IsSetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_TEXT_DRAW))
				{
					// Unlike OnTextBoxLostKeyboardFocus, an empty box is committed too, and the
					// type and color are not swapped.
					if (IsSetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_TEXT_DRAW) && IsVisibleBoolean == true)
					{
						StylusPointCollection sStrokePointCollection = new StylusPointCollection();
						sStrokePointCollection.Add(new StylusPoint(m_sObjPos.X, m_sObjPos.Y));
						sStrokePointCollection.Add(new StylusPoint(m_sObjPos.X, m_sObjPos.Y + m_rcMaxTextBox.Height));
						sStrokePointCollection.Add(new StylusPoint(m_sObjPos.X + m_rcMaxTextBox.Width, m_sObjPos.Y + m_rcMaxTextBox.Height));
						sStrokePointCollection.Add(new StylusPoint(m_sObjPos.X + m_rcMaxTextBox.Width, m_sObjPos.Y));
						sStrokePointCollection.Add(new StylusPoint(m_sObjPos.X, m_sObjPos.Y));

						m_sDrawAtt.m_strText = this.m_cTextBox.Text;
						if (String.IsNullOrEmpty(m_sDrawAtt.m_strFont))
						{
							m_sDrawAtt.m_strFont = this.m_cTextBox.FontFamily.Source;
						}

						SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_ADD_CMDSTACK, true);
						m_cInkCanvas.Strokes.Add(new CLPStroke(sStrokePointCollection, m_sDrawAtt));
						SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_ADD_CMDSTACK, false);
						IsVisibleBoolean = false;
						this.m_cTextBox.Text = String.Empty;

					}
				}
			}
		}



		/// <summary>
		/// Rebuilds the preview from m_sDownPos to sPoint on each call. Lines take two points;
		/// rectangles and ellipses take the same closed five-point corner path, with the type in
		/// m_sDrawAtt carried by the stroke. Neither the removal of the old preview nor the add of
		/// the new one is recorded, since SHAPE_DRAW is set and ADD is not.
		/// </summary>
		private void OnShapeDrawing(System.Windows.Point sPoint)
		{
			StylusPointCollection sStrokePointCollection = new StylusPointCollection();
			if (m_sDrawAtt.m_nType == CLPType.EDRAW_TYPE.eDRAW_LINE || m_sDrawAtt.m_nType == CLPType.EDRAW_TYPE.eDRAW_LINEARROW)
			{				
				// Shift snaps the line to the nearest of eight directions and keeps its length.
				if (IsShiftKey == true)
				{
					double nCalcAngle = GetCalcAngle(m_sDownPos, sPoint);
					System.Windows.Point ptRotatePoint = GetRotatePoint(nCalcAngle, m_sDownPos, sPoint);
					sStrokePointCollection.Add(new StylusPoint(m_sDownPos.X, m_sDownPos.Y));
					sStrokePointCollection.Add(new StylusPoint(ptRotatePoint.X, ptRotatePoint.Y));
				}
				else
				{
					sStrokePointCollection.Add(new StylusPoint(m_sDownPos.X, m_sDownPos.Y));
					sStrokePointCollection.Add(new StylusPoint(sPoint.X, sPoint.Y));
				}
			}
			else
			{
				if (IsShiftKey == true)
				{
					// Shift makes a square in the quadrant of the drag, its side the larger
					// extent. From (100,100) to (160,130), GetAngle gives about 63.4, which maps
					// to 45; the extents are 60 and 30, so the square runs to (160,160).
					double nShapeAngle = GetShapeCalcAngle(m_sDownPos, sPoint);
					double nSize = 0.0f;
					double nSizeX = 0.0f;
					double nSizeY = 0.0f;

					if (nShapeAngle == 45.0f)
					{
						nSizeX = sPoint.X - m_sDownPos.X;
						nSizeY = sPoint.Y - m_sDownPos.Y;

						if (nSizeX > nSizeY)
							nSize = nSizeX;
						else nSize = nSizeY;
						
						sStrokePointCollection.Add(new StylusPoint(m_sDownPos.X, m_sDownPos.Y));
						sStrokePointCollection.Add(new StylusPoint(m_sDownPos.X, m_sDownPos.Y + nSize));
						sStrokePointCollection.Add(new StylusPoint(m_sDownPos.X + nSize, m_sDownPos.Y + nSize));
						sStrokePointCollection.Add(new StylusPoint(m_sDownPos.X + nSize, m_sDownPos.Y));
						sStrokePointCollection.Add(new StylusPoint(m_sDownPos.X, m_sDownPos.Y));
					}
					else if (nShapeAngle == 135.0f)
					{
						nSizeX = m_sDownPos.X - sPoint.X;
						nSizeY = sPoint.Y - m_sDownPos.Y;

						if (nSizeX > nSizeY)
							nSize = nSizeX;
						else nSize = nSizeY;

						sStrokePointCollection.Add(new StylusPoint(m_sDownPos.X, m_sDownPos.Y));
						sStrokePointCollection.Add(new StylusPoint(m_sDownPos.X, m_sDownPos.Y + nSize));
						sStrokePointCollection.Add(new StylusPoint(m_sDownPos.X - nSize, m_sDownPos.Y + nSize));
						sStrokePointCollection.Add(new StylusPoint(m_sDownPos.X - nSize, m_sDownPos.Y));
						sStrokePointCollection.Add(new StylusPoint(m_sDownPos.X, m_sDownPos.Y));
					}
					else if (nShapeAngle == 225.0f)
					{
						nSizeX = m_sDownPos.X - sPoint.X;
						nSizeY = m_sDownPos.Y - sPoint.Y;

						if (nSizeX > nSizeY)
							nSize = nSizeX;
						else nSize = nSizeY;

						sStrokePointCollection.Add(new StylusPoint(m_sDownPos.X, m_sDownPos.Y));
						sStrokePointCollection.Add(new StylusPoint(m_sDownPos.X, m_sDownPos.Y - nSize));
						sStrokePointCollection.Add(new StylusPoint(m_sDownPos.X - nSize, m_sDownPos.Y - nSize));
						sStrokePointCollection.Add(new StylusPoint(m_sDownPos.X - nSize, m_sDownPos.Y));
						sStrokePointCollection.Add(new StylusPoint(m_sDownPos.X, m_sDownPos.Y));
					}
					else
					{
						nSizeX = sPoint.X - m_sDownPos.X;
						nSizeY = m_sDownPos.Y - sPoint.Y;

						if (nSizeX > nSizeY)
							nSize = nSizeX;
						else nSize = nSizeY;

						sStrokePointCollection.Add(new StylusPoint(m_sDownPos.X, m_sDownPos.Y));
						sStrokePointCollection.Add(new StylusPoint(m_sDownPos.X, m_sDownPos.Y - nSize));
						sStrokePointCollection.Add(new StylusPoint(m_sDownPos.X + nSize, m_sDownPos.Y - nSize));
						sStrokePointCollection.Add(new StylusPoint(m_sDownPos.X + nSize, m_sDownPos.Y));
						sStrokePointCollection.Add(new StylusPoint(m_sDownPos.X, m_sDownPos.Y));
					}
				}
				else
				{
					// Without Shift the press and current points are opposite corners.
					sStrokePointCollection.Add(new StylusPoint(m_sDownPos.X, m_sDownPos.Y));
					sStrokePointCollection.Add(new StylusPoint(m_sDownPos.X, sPoint.Y));
					sStrokePointCollection.Add(new StylusPoint(sPoint.X, sPoint.Y));
					sStrokePointCollection.Add(new StylusPoint(sPoint.X, m_sDownPos.Y));
					sStrokePointCollection.Add(new StylusPoint(m_sDownPos.X, m_sDownPos.Y));
				}
			}
			
			if (m_cCurStroke != null)
				m_cInkCanvas.Strokes.Remove(m_cCurStroke);

			m_cCurStroke = new CLPStroke(sStrokePointCollection, m_sDrawAtt);
			m_cInkCanvas.Strokes.Add(m_cCurStroke);
		}
		
		private void OnMouseDown(object sender, MouseButtonEventArgs e)
		{
			// A press on the open text box is left to the box: it grabs, places the caret or selects.
			if (m_bLock == false && e.Source != m_cTextBox)
			{
				if (IsSetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_SHAPE_DRAW) || IsSetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_TEXT_DRAW))
				{
					// Taken relative to the handler's sender, the same frame OnMouseMove and
					// OnMouseUp use.
					m_sDownPos = e.GetPosition((IInputElement)sender);
					if (IsSetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_TEXT_DRAW))
					{
						// A click away from an open box commits its text as an unrecorded preview,
						// which OnMouseUp then records as a clone. This click opens no new box;
						// the next one does.
						if (IsVisibleBoolean == true)
						{
							//EditingMode text is running 
							StylusPointCollection sStrokePointCollection = new StylusPointCollection();
							sStrokePointCollection.Add(new StylusPoint(m_sObjPos.X, m_sObjPos.Y));
							sStrokePointCollection.Add(new StylusPoint(m_sObjPos.X, m_sObjPos.Y + m_rcMaxTextBox.Height));
							sStrokePointCollection.Add(new StylusPoint(m_sObjPos.X + m_rcMaxTextBox.Width, m_sObjPos.Y + m_rcMaxTextBox.Height));
							sStrokePointCollection.Add(new StylusPoint(m_sObjPos.X + m_rcMaxTextBox.Width, m_sObjPos.Y));
							sStrokePointCollection.Add(new StylusPoint(m_sObjPos.X, m_sObjPos.Y));


							m_sDrawAtt.m_strText = this.m_cTextBox.Text;
							if (String.IsNullOrEmpty(m_sDrawAtt.m_strFont))
							{
								m_sDrawAtt.m_strFont = this.m_cTextBox.FontFamily.Source;
							}

							if (m_cCurStroke != null)
								m_cInkCanvas.Strokes.Remove(m_cCurStroke);
							m_cCurStroke = new CLPStroke(sStrokePointCollection, m_sDrawAtt);
							m_cInkCanvas.Strokes.Add(m_cCurStroke);
							IsVisibleBoolean = false;
							this.m_cTextBox.Text = String.Empty;
						}
						else
						{
							// Temp TextBox Create 
							//EditingMode text is starting 
							this.m_cTextBox.FontSize = 1.3333334f * (m_sDrawAtt.m_nSize + 12);
							this.m_cTextBox.Foreground = new SolidColorBrush(m_sDrawAtt.m_sColor);
							this.m_cTextBox.SetValue(InkCanvas.LeftProperty, m_sDownPos.X);
							this.m_cTextBox.SetValue(InkCanvas.TopProperty, m_sDownPos.Y);
							// A new box starts at its minimum size at the press point, and
							// m_rcMaxTextBox and m_sObjPos start there too.
							this.m_cTextBox.Width = this.m_cTextBox.MinWidth;
							this.m_cTextBox.Height = this.m_cTextBox.MinHeight;
							m_rcMaxTextBox.X = m_sDownPos.X;
							m_rcMaxTextBox.Y = m_sDownPos.Y;
							m_rcMaxTextBox.Width = this.m_cTextBox.MinWidth;
							m_rcMaxTextBox.Height = this.m_cTextBox.MinHeight;
							m_sObjPos = m_sDownPos;

							IsVisibleBoolean = true;
						}
					}
				}
				else if (m_sDrawAtt.m_nType == CLPType.EDRAW_TYPE.eDRAW_STAMP || m_sDrawAtt.m_nType == CLPType.EDRAW_TYPE.eDRAW_NUMBER)
					m_sDownPos = e.GetPosition((IInputElement)sender);
			}
		}

		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (m_bLock == false)
			{
				if (e.LeftButton == MouseButtonState.Pressed)
				{
					if (IsSetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_SHAPE_DRAW))
					{
						m_sMovePos = e.GetPosition((IInputElement)sender);
						OnShapeDrawing(m_sMovePos);
					}
					else if (m_sDrawAtt.m_nType == CLPType.EDRAW_TYPE.eDRAW_STAMP || m_sDrawAtt.m_nType == CLPType.EDRAW_TYPE.eDRAW_NUMBER)
					{
						System.Windows.Point sPointTemp = e.GetPosition((IInputElement)sender);
						// Any movement away from the press point marks a drag, and OnMouseUp then
						// places no stamp or number; the flag is cleared on every unlocked mouse
						// up.
						if (IsSetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_HAS_MOUSE_MOVE) == false && m_sDownPos.Equals(sPointTemp) == false)
						{
							SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_HAS_MOUSE_MOVE, true);
						}
					}
				}
			}
		}

		private void OnMouseUp(object sender, MouseButtonEventArgs e)
		{
			if (m_bLock == false)
			{
				// Raised before this release adds its strokes, so their command items carry the
				// new value.
				++m_nEditingOperationCount;
				if (m_sDrawAtt.m_nType == CLPType.EDRAW_TYPE.eDRAW_STAMP || m_sDrawAtt.m_nType == CLPType.EDRAW_TYPE.eDRAW_NUMBER)
				{

					System.Windows.Point sPointTemp = e.GetPosition((IInputElement)sender);
					StylusPointCollection sStrokePointCollection = new StylusPointCollection();
					if (IsSetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_HAS_MOUSE_MOVE) == false)
					{
						if (m_sDrawAtt.m_nType == CLPType.EDRAW_TYPE.eDRAW_STAMP && m_curStamp != null)
						{
							//Transparent stamp add for Image path
							sPointTemp.X = sPointTemp.X + 8;
							sPointTemp.Y = sPointTemp.Y + 8;

							// The center is 8 units right of and below the release point, and the
							// corners lie half the bitmap's Width and Height from it.
							sStrokePointCollection.Add(new StylusPoint(sPointTemp.X - (m_curStamp.Width / 2), sPointTemp.Y - (m_curStamp.Height / 2)));
							sStrokePointCollection.Add(new StylusPoint(sPointTemp.X - (m_curStamp.Width / 2), sPointTemp.Y + (m_curStamp.Height / 2)));
							sStrokePointCollection.Add(new StylusPoint(sPointTemp.X + (m_curStamp.Width / 2), sPointTemp.Y + (m_curStamp.Height / 2)));
							sStrokePointCollection.Add(new StylusPoint(sPointTemp.X + (m_curStamp.Width / 2), sPointTemp.Y - (m_curStamp.Height / 2)));
							sStrokePointCollection.Add(new StylusPoint(sPointTemp.X - (m_curStamp.Width / 2), sPointTemp.Y - (m_curStamp.Height / 2)));

							Stroke stroke = new CLPBitmapStroke(sStrokePointCollection, m_curStamp);
							SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_ADD_CMDSTACK, true);
							m_cInkCanvas.Strokes.Add(stroke);
							SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_ADD_CMDSTACK, false);
						}
						else if (m_sDrawAtt.m_nType == CLPType.EDRAW_TYPE.eDRAW_NUMBER)
						{
							// From counter 4 the stamp reads "5" and the counter becomes 5.
							// Placing 999 resets the counter to 0, so the next stamp reads 1.
							int nNumber = m_nNumbering + 1;

							m_sDrawAtt.m_strText = nNumber.ToString("D");
							if (nNumber == 999)
								nNumber = 0;
							SetStampNum(nNumber);

							// m_nSize / 2 is integer division: size 5 gives a half-side of 2, a
							// square 4 units across.
							sStrokePointCollection.Add(new StylusPoint(sPointTemp.X - (m_sDrawAtt.m_nSize / 2), sPointTemp.Y - (m_sDrawAtt.m_nSize / 2)));
							sStrokePointCollection.Add(new StylusPoint(sPointTemp.X - (m_sDrawAtt.m_nSize / 2), sPointTemp.Y + (m_sDrawAtt.m_nSize / 2)));
							sStrokePointCollection.Add(new StylusPoint(sPointTemp.X + (m_sDrawAtt.m_nSize / 2), sPointTemp.Y + (m_sDrawAtt.m_nSize / 2)));
							sStrokePointCollection.Add(new StylusPoint(sPointTemp.X + (m_sDrawAtt.m_nSize / 2), sPointTemp.Y - (m_sDrawAtt.m_nSize / 2)));
							sStrokePointCollection.Add(new StylusPoint(sPointTemp.X - (m_sDrawAtt.m_nSize / 2), sPointTemp.Y - (m_sDrawAtt.m_nSize / 2)));

							Stroke stroke = new CLPStroke(sStrokePointCollection, m_sDrawAtt);
							SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_ADD_CMDSTACK, true);
							m_cInkCanvas.Strokes.Add(stroke);
							SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_ADD_CMDSTACK, false);
						}
					}
					
				}
				else
				{
					// Commits a shape or text preview: the unrecorded preview is removed and a
					// clone is added under the ADD flag, which is what the undo stack records.
					// With no preview, nothing happens.
					if (m_cCurStroke != null)
					{
							m_cInkCanvas.Strokes.Remove(m_cCurStroke);

							SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_ADD_CMDSTACK, true);
							m_cInkCanvas.Strokes.Add(m_cCurStroke.Clone());
							SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_ADD_CMDSTACK, false);

						//Add CommandStack
						m_cCurStroke = null;
					}
				}

				
				SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_HAS_MOUSE_MOVE, false);
			}
		}
        
        // Apply Attribute
        private void Strokes_StrokesChanged(object sender, StrokeCollectionChangedEventArgs e)
        {
            Boolean bApply = true;
            
            // In shape or text mode only flagged changes are recorded, which drops the transparent
            // ink the canvas collects and each preview swap.
            if (IsSetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_SHAPE_DRAW) || IsSetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_TEXT_DRAW))
            {
				if (IsSetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_ADD_CMDSTACK) == false)
				{
					  bApply = false;
				}
            }

			// In laser mode, removals made under the REMOVE flag are not recorded either.
			if (IsLaserMode == true)
			{
				if (IsSetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_REMOVE_CMDSTACK) == true)
				{
					bApply = false;
				}
			}
            
            if (bApply == true)
            {
                // The command item gets copies of both lists with the editing mode, operation
                // count and current attributes, which SetUndoRedoStampNum and DeleteLaserItem read
                // back.
                StrokeCollection sAddedStrokes = new StrokeCollection(e.Added);
                StrokeCollection sRemovedStrokes = new StrokeCollection(e.Removed);

                CommandItem change = new StrokesAddedOrRemovedCI(m_CmdStack, m_cInkCanvas.EditingMode, sAddedStrokes, sRemovedStrokes, this.m_nEditingOperationCount, this.m_sDrawAtt);
                // A change that the stack itself makes while it applies an item is not recorded,
                // so it gets no expiry and is not counted.
				if (this.m_CmdStack.Enqueue(change) == true && IsLaserMode == true)
				{
					// The expiry is milliseconds since local midnight plus the laser time: at
					// 10:00:00 with a time of 3000 it is 36,003,000, sent to the host as type 1.
					int nTime = (int)DateTime.Now.TimeOfDay.TotalMilliseconds + m_sDrawAtt.m_nLaserTime;
					SendCallBackFunc(nTime, 1);
					++m_nLaserUsed;
				}
			}
        }
        #endregion Draw support
        #region Layout Process

        /// <summary>
        /// Only sizes 2, 5, 10 and 20 set a tip; any other size leaves the last width and height.
        /// Size 10 gives a tip 12 wide and 40 tall.
        /// </summary>
        private void SetHightLightSize()
		{
			switch (m_sDrawAtt.m_nSize)
				{
					case 2:
						m_cInkCanvas.DefaultDrawingAttributes.Width = 4;
						m_cInkCanvas.DefaultDrawingAttributes.Height = 15;
						break;
					case 5:
						m_cInkCanvas.DefaultDrawingAttributes.Width = 7;
						m_cInkCanvas.DefaultDrawingAttributes.Height = 25;
						break;
					case 10:
						m_cInkCanvas.DefaultDrawingAttributes.Width = 12;
						m_cInkCanvas.DefaultDrawingAttributes.Height = 40;
						break;
					case 20:
						m_cInkCanvas.DefaultDrawingAttributes.Width = 15;
						m_cInkCanvas.DefaultDrawingAttributes.Height = 50;
						break;
				}
		}

		/// <summary>
		/// Updates the stored rect, which bounds the text box, then moves the window through
		/// m_hWnd, which is zero before OnLoad.
		/// </summary>
		public void UpdateLPWndRect(int x, int y, int nWidth, int nHeight)
		{
			SetSize(x, y, nWidth, nHeight);
			MoveWindow(m_hWnd, x, y, nWidth, nHeight, true); 
		}

		public IntPtr GetHwndInkcanvas()
		{
			return m_hWnd;
		}

		public void DoShow(Boolean bShow)
		{
			if (bShow == true)
				Show();
			else
				Hide();
		}

		/// <summary>
		/// The inverse of DoShow: true hides, false shows.
		/// </summary>
		public void DoMinimize(Boolean bMinimize)
		{
			if (bMinimize == true)
				Hide();
			else
				Show();
		}
		#endregion
		#region TextBox
		/// <summary>
		/// Records where in the box the press fell, for OnTextBoxMouseMove to keep under the
		/// pointer.
		/// </summary>
		private void OnTextBoxMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			m_sObjDownPos = e.GetPosition((IInputElement)sender);
		}

		private void OnTextBoxMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			m_sObjDownPos.X = 0;
			m_sObjDownPos.Y = 0;
		}
		private void OnTextBoxMouseMove(object sender, MouseEventArgs e)
		{
			// While a box is open in text mode, any move over it takes keyboard focus and stops
			// the event from routing further.
			if (IsSetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_TEXT_DRAW) && IsVisibleBoolean == true)
			{
				m_cTextBox.Focus();
				e.Handled = true;
			}

			if (e.LeftButton == MouseButtonState.Pressed)
			{
				// InkCanvas로 부터의 상대위치임
				m_sObjPos.X = e.GetPosition(this.m_cTextBox.Parent as FrameworkElement).X - m_sObjDownPos.X;
				m_sObjPos.Y = e.GetPosition(this.m_cTextBox.Parent as FrameworkElement).Y - m_sObjDownPos.Y;

				// The box is clamped inside the window using its saved size. In a 1920-wide window
				// a 200-wide box pushed to 1890 is held at 1720.
				if (m_sObjPos.X < 0)
					m_sObjPos.X = 0;
				if (m_sObjPos.Y < 0)
					m_sObjPos.Y = 0;

				if (m_sObjPos.X + m_rcMaxTextBox.Width > m_rcWin.Width)
					m_sObjPos.X = m_rcWin.Width - m_rcMaxTextBox.Width;
				if (m_sObjPos.Y + m_rcMaxTextBox.Height > m_rcWin.Height)
					m_sObjPos.Y = m_rcWin.Height - m_rcMaxTextBox.Height;
				

				this.m_cTextBox.SetValue(InkCanvas.LeftProperty, m_sObjPos.X);
				this.m_cTextBox.SetValue(InkCanvas.TopProperty, m_sObjPos.Y);
				// The saved rect follows the box, so UpdateTextBox measures the room from the new
				// position.
				m_rcMaxTextBox.X = m_sObjPos.X;
				m_rcMaxTextBox.Y = m_sObjPos.Y;
			}
		}

		private void AutoFitTextBox(object sender, TextChangedEventArgs e)
		{
			UpdateTextBox();
		}

		private void UpdateTextBox()
		{
			int nWidthPad = 10;
			int nHeightPad = 10;

			// GetRectFromCharacterIndex at Text.Length gives the caret rect after the last
			// character; its right and bottom plus 10 are the size needed. An empty box uses its
			// minimum size plus 10.
			if (this.m_cTextBox.Text.Length != 0)
			{
				Rect size = this.m_cTextBox.GetRectFromCharacterIndex(this.m_cTextBox.Text.Length);
				nWidthPad += (int)size.Right;
				nHeightPad += (int)size.Bottom;
			}
			else
			{
				nWidthPad += (int)this.m_cTextBox.MinWidth;
				nHeightPad += (int)this.m_cTextBox.MinHeight;
			}
		
			// Near the right edge, the width is clamped to the space left. Overflowing text gets a
			// line break before its last character, and the height gains one line (FontSize ×
			// LineSpacing). Setting Text raises TextChanged, which runs this method again on the
			// wrapped text. A last line of one character is not broken again. For example, a box
			// at X=1800 in a 1920-wide window with the caret at 130 needs 140 but gets 120, so it
			// wraps.
			if (m_rcMaxTextBox.X + nWidthPad > m_rcWin.Width)
			{
				m_rcMaxTextBox.Width = m_rcWin.Width - m_rcMaxTextBox.X;
				if (nWidthPad > m_rcMaxTextBox.Width)
				{
					nHeightPad += (int)(m_cTextBox.FontSize * m_cTextBox.FontFamily.LineSpacing);
					if (m_cTextBox.Text.Length - m_cTextBox.Text.LastIndexOf('\n') > 2)
					{
						m_cTextBox.Text = m_cTextBox.Text.Insert(m_cTextBox.Text.Length - 1, Environment.NewLine);
						m_cTextBox.Select(m_cTextBox.Text.Length, 0);
						m_rcMaxTextBox.Height = nHeightPad;
					}
				}
			}
			else
			{
				// Width only grows while it fits, so deleting text keeps the box as wide as it has
				// been until a new box opens or Clear resets it.
				if(nWidthPad > m_rcMaxTextBox.Width)
					m_rcMaxTextBox.Width = nWidthPad;
			}
			
			// Height follows the text but stops at the window's bottom edge.
			if (m_rcMaxTextBox.Y + nHeightPad > m_rcWin.Height)
				m_rcMaxTextBox.Height = m_rcWin.Height - m_rcMaxTextBox.Y;
			else
				m_rcMaxTextBox.Height = nHeightPad;

			m_cTextBox.Width = m_rcMaxTextBox.Width;
			m_cTextBox.Height = m_rcMaxTextBox.Height;
		}

		/// <summary>
		/// Commits an open, non-empty box as a recorded text stroke, then hides and empties it; an
		/// empty box is only hidden. Type and color are swapped just for the stroke and restored
		/// after, so the current tool is unchanged. Runs before tool changes, Lock, Undo, Redo and
		/// Clear.
		/// </summary>
		private void OnTextBoxLostKeyboardFocus()
		{
			if (IsVisibleBoolean == true)
			{
				if (this.m_cTextBox.Text.Length != 0)
				{
					System.Windows.Media.Color sColor = m_sDrawAtt.m_sColor;
					CLPType.EDRAW_TYPE nType = m_sDrawAtt.m_nType;
					m_sDrawAtt.m_nType = CLPType.EDRAW_TYPE.eDRAW_TEXT;
					// With the highlighter selected, text takes the last non-highlighter color.
					if (nType == CLPType.EDRAW_TYPE.eDRAW_HIGHLIGHTPEN)
						m_sDrawAtt.m_sColor = m_sPrevColor;

					StylusPointCollection sStrokePointCollection = new StylusPointCollection();
					sStrokePointCollection.Add(new StylusPoint(m_sObjPos.X, m_sObjPos.Y));
					sStrokePointCollection.Add(new StylusPoint(m_sObjPos.X, m_sObjPos.Y + m_rcMaxTextBox.Height));
					sStrokePointCollection.Add(new StylusPoint(m_sObjPos.X + m_rcMaxTextBox.Width, m_sObjPos.Y + m_rcMaxTextBox.Height));
					sStrokePointCollection.Add(new StylusPoint(m_sObjPos.X + m_rcMaxTextBox.Width, m_sObjPos.Y));
					sStrokePointCollection.Add(new StylusPoint(m_sObjPos.X, m_sObjPos.Y));


					m_sDrawAtt.m_strText = this.m_cTextBox.Text;
					if (String.IsNullOrEmpty(m_sDrawAtt.m_strFont))
					{
						m_sDrawAtt.m_strFont = this.m_cTextBox.FontFamily.Source;
					}

					m_cCurStroke = new CLPStroke(sStrokePointCollection, m_sDrawAtt);

					if (m_cCurStroke != null)
					{
					    SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_ADD_CMDSTACK, true);
					    m_cInkCanvas.Strokes.Add(m_cCurStroke.Clone());
					    SetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_ADD_CMDSTACK, false);
					    m_cCurStroke = null;
					}

					m_sDrawAtt.m_nType = nType;
					m_sDrawAtt.m_sColor = sColor;
				}
				

				IsVisibleBoolean = false;
				this.m_cTextBox.Text = String.Empty;
			}
		}
		#endregion
		#region UIWindow

		private void Window_KeyDown(object sender, KeyEventArgs e)
		{
			if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftShift) || System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightShift))
			{
				// Only the first KeyDown of a Shift press redraws, since key repeat finds the flag
				// already set; the preview is redrawn at once from the last drag point.
				if (IsShiftKey == false)
				{
					IsShiftKey = true;
					if (m_cCurStroke != null)
						OnShapeDrawing(m_sMovePos);
				}
			}

			// Alt+F4 arrives as Key.System with SystemKey F4 and is marked handled.
			if (e.Key == Key.System && e.SystemKey == Key.F4)
			{
				e.Handled = true;
			}
		}

		private void Window_KeyUp(object sender, KeyEventArgs e)
		{
			// Any key release clears the flag, not only Shift, and redraws an in-progress shape
			// without snapping.
			if (IsShiftKey == true)
			{
				IsShiftKey = false;
				if (m_cCurStroke != null)
					OnShapeDrawing(m_sMovePos);
			}
		}

		/// <summary>
		/// Atan2 is given (x, y), not (y, x), so the angle is measured from straight down toward
		/// +X: down 0, right 90, left -90, up 180, always within -180 to 180.
		/// </summary>
		public static double GetAngle(System.Windows.Point ptSrc, System.Windows.Point ptDst)
		{
			double xDiff = ptDst.X - ptSrc.X;
			double yDiff = ptDst.Y - ptSrc.Y;

			return Math.Atan2(xDiff, yDiff) * 180.0 / Math.PI;
		}

		/// <summary>
		/// Maps the drag direction to an angle in the Cos/Sin frame used by GetRotatePoint, where y
		/// grows downward. Each of the eight directions takes the 45° centred on it. For example, a
		/// drag of (100, 10) gives 84.3°, which maps to 360, a horizontal line to the right.
		/// </summary>
		public static double GetCalcAngle(System.Windows.Point ptSrc, System.Windows.Point ptDst)
		{
			double nAngle = GetAngle(ptSrc, ptDst);

			// The first test starts at 112.5, so values from 157.5 up and below -157.5 fall
			// through to 270, straight up.
			if (nAngle >= 157.5 - 45.0 && nAngle < 157.5)
				nAngle = 315.0f;
			else if (nAngle >= 112.5 - 45.0 && nAngle < 112.5)
				nAngle = 360.0f;
			else if (nAngle >= 67.5 - 45.0 && nAngle < 67.5)
				nAngle = 45.0f;
			else if (nAngle >= 22.5 - 45.0 && nAngle < 22.5)
				nAngle = 90.0f;
			else if (nAngle >= -22.5 - 45.0 && nAngle < -22.5)
				nAngle = 135.0f;
			else if (nAngle >= -67.5 - 45.0 && nAngle < -67.5)
				nAngle = 180.0f;
			else if (nAngle >= -112.5 - 45.0 && nAngle < -112.5)
				nAngle = 225.0f;
			else
				nAngle = 270.0f;

			return nAngle;
		}

		/// <summary>
		/// Folds the drag into a quadrant named in the Cos/Sin frame: down-right 45, down-left 135,
		/// up-left 225, up-right 315. A drag straight left gives -90 and so 135; no drag gives 0
		/// and so 45.
		/// </summary>
		public static double GetShapeCalcAngle(System.Windows.Point ptSrc, System.Windows.Point ptDst)
		{
			double nAngle = GetAngle(ptSrc, ptDst);

			if (nAngle >= 0.0 && nAngle < 90.0)
				nAngle = 45.0f;
			else if (nAngle >= -90.0 && nAngle < 0.0)
				nAngle = 135.0f;
			else if (nAngle >= -180.0 && nAngle < -90.0)
				nAngle = 225.0f;
			else
				nAngle = 315.0f;

			return nAngle;
		}

		public static double GetDistance(System.Windows.Point ptSrc, System.Windows.Point ptDst)
		{
			double xDistance = ptDst.X - ptSrc.X;
			double yDistance = ptDst.Y - ptSrc.Y;

			return Math.Sqrt(Math.Pow(xDistance, 2.0) + Math.Pow(yDistance, 2.0));
		}

		/// <summary>
		/// Keeps the drag length and turns it to nAngle, with y growing downward. From (0,0) to
		/// (100,10) at 360 the end is about (100.5, 0).
		/// </summary>
		private System.Windows.Point GetRotatePoint(double nAngle, System.Windows.Point ptSrc, System.Windows.Point ptDst)
		{
			double nAngleArc = nAngle * Math.PI / 180.0f;
			double nLineDistance = GetDistance(ptSrc, ptDst);
			return new System.Windows.Point(ptSrc.X + nLineDistance * Math.Cos(nAngleArc), ptSrc.Y + nLineDistance *  Math.Sin(nAngleArc));
		}

		/// <summary>
		/// Selects all text only while a box is open in text mode.
		/// </summary>
		private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (IsSetFlag(CLPType.ELPEN_FLAG.eLPEN_FLAG_TEXT_DRAW) && IsVisibleBoolean == true)
			{
				this.m_cTextBox.SelectAll();
			}
		}

		/// <summary>
		/// Every close request is cancelled, so the window stays alive for the host to show or
		/// hide.
		/// </summary>
		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = true;
		}

		#endregion

        
	}
}
