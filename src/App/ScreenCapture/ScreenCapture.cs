/*
 * Captures a Windows Forms control, or the primary screen, as a 24-bit uncompressed BMP held in a
 * byte array, using native GDI calls imported from coredll.dll. The capture methods draw the
 * source device context into a DIB section through a memory device context and copy the pixels
 * out. They then put a 14-byte file header and a 40-byte info header in front of the pixels.
 * ToBitmap decodes that array into a Bitmap, and SaveToFile writes it to a file. The internal
 * helpers take object arguments and cast them to Control, Stream, Screen or byte[] before the
 * framework call, so a wrong type fails at the cast.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace App.ScreenCapture
{

	public partial class ScreenCapture
	{
		/// <summary>
		/// Partial method called by the constructor; when no other part of the class implements it,
		/// the call has no effect.
		/// </summary>
		partial void Initialize(ScreenCapture capture);
		/// <summary>
		/// Written into both pixels-per-meter fields of every captured header.
		/// </summary>
		const int RESOLUTION = 2834;
		const int TITLEBARHEIGHT = 64;
		//Arguments for BitBlt
		const int SRCCOPY = 0x00CC0020;
	
		private struct ImageDataHeader
		{
			public int X;
			public int Y;
			public int Width;
			public int Height;
			public ushort Planes;
			public ushort BitCount;
			public byte[] Data;
		};
		private struct BitmapInfo
		{
			public BitmapInfoHeader Header;
			public RgbQuad[] Colors;
		};
		private struct RgbQuad
		{		
			public byte Blue;
			public byte Green;
			public byte Red;
			public byte Reserved;
		};
		/// <summary>
		/// Sequential layout makes Marshal.SizeOf give 40 bytes (nine 4-byte fields plus two 2-byte
		/// fields), so the pixel offset of 14 + 40 lands right after this header.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct BitmapInfoHeader
		{  
			public int  HeaderSize; 
			public int  Width; 
			public int  Height; 
			public ushort  Planes; 
			public ushort  BitCount;
			public int  Compression; 
			public int ImageSize; 
			public int  XPixelsPerMeter; 
			public int  YPixelsPerMeter; 
			public uint ColorsUsed; 
			public uint ColorsImportant; 
		}
		/// <summary>
		/// Its fields are copied one by one into a 14-byte array at offsets 0, 2 and 10 rather than
		/// marshaled as a whole; with default packing this struct would be padded past 14 bytes.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct BitmapFileHeader
		{
			public ushort   Type; 
			public uint  Size; 
			public ushort   Reserved1; 
			public ushort   Reserved2; 
			public uint OffBits; 
		} 
		[DllImport("coredll.dll")]
		static extern IntPtr GetCapture();
		[DllImport("coredll.dll")]
		static extern IntPtr LocalAlloc(UInt32 uFlags , int ubytes);
		[DllImport("coredll.dll")]
		static extern IntPtr LocalFree(IntPtr p);
		//Creates a new drawing surface in memory
		[DllImport("coredll.dll")]
		static extern IntPtr CreateDIBSection(
			IntPtr hdc, 
			IntPtr pbmi, 
			UInt32 pal,
			ref IntPtr ppv,
			IntPtr hSection, 
			UInt32 offset);
		//Gets the device context
		[DllImport("coredll.dll")]
		static extern IntPtr GetDC(
			IntPtr hwnd
			);
		//Releases control over the device context
		[DllImport("coredll.dll")]
		static extern void ReleaseDC(
			IntPtr hwnd,
			IntPtr hdc);
		//Frees the device context
		[DllImport("coredll.dll")]
		static extern void DeleteDC(
			IntPtr hwnd);
		//Blits a bitmap/screen shot
		[DllImport("coredll.dll")]
		static extern int BitBlt(
			IntPtr hdcDest,
			int nXDest,
			int nYDest,
			int nWidth,
			int nHeight,
			IntPtr hdcSrc,
			int nXSrc,
			int nYSrc,
			uint dwRop);
		//Creates a compatible device context between two contexts
		[DllImport("coredll.dll")]
		static extern IntPtr CreateCompatibleDC(
			IntPtr hdc
			);
		//Sends drawing into a drawing surface
		[DllImport("coredll.dll")]
		static extern IntPtr SelectObject(
			IntPtr hdc,
			IntPtr hgdiobj);
		//Destroys a drawing object
		[DllImport("coredll.dll")]
		static extern void DeleteObject(
			IntPtr hObject
			);


		///<summary>Captures a screen shot of a Windows Mobile control into a Bitmap</summary> 
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static System.Drawing.Bitmap ToBitmap(object c)
		{
			// CapturePicture returns a complete BMP file image, so Bitmap can decode it straight
			// from the stream.
			System.IO.MemoryStream ms = new System.IO.MemoryStream(CapturePicture(c));
			return new System.Drawing.Bitmap(ms);
		}
		


		///<summary>Filename to save image to as well as control to 
		///capture</summary> 
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SaveToFile(object c, object fn)
		{
			// The capture runs before the file is opened, so a failure there leaves any existing
			// file untouched.
			byte[] data = CapturePicture(c);
			// FileMode.Create replaces an existing file; fn must be a string or the cast throws.
			FileStream fs = new FileStream((string)fn, FileMode.Create);
			try
			{
				WriteToStream(fs, data, 0, data.Length);
				FlushStream(fs);
			}
			finally
			{
				// Closing in finally releases the file handle even when the write or flush throws.
				CloseStream(fs);
			}
		}

		///<summary>Captures the image of a control into a byte array.</summary>
		///<param name="c">Control to capture</param>
		///<returns>Returns byte array containing the Bitmap data</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static byte[] CapturePicture(object c)
		{
			// Taking mouse capture for a moment makes the control's window the capture window, so
			// GetCapture returns its handle; capture is released right after.
			SetCapture(c, true);
			IntPtr hwnd = GetCapture();
			SetCapture(c, false);
			IntPtr hdc = GetDC(hwnd);
			IntPtr memdc = CreateCompatibleDC(hdc);
			// Height is positive, so under the DIB format the rows are stored bottom-up, the same
			// order a BMP file expects.
			BitmapInfoHeader bi = new BitmapInfoHeader();
			bi.HeaderSize = GetStructSize(bi);
			bi.BitCount = 24;
			bi.ColorsUsed = 0;
			bi.ColorsImportant = 0;
			bi.Compression = 0;
			bi.Height = GetControlHeight(c);
			bi.Width = GetControlWidth(c);
			bi.Planes = 1;
			// Three bytes per pixel, each row padded to a multiple of four bytes. For example,
			// 240 x 320 gives 230400 bytes, and 241 x 320 gives 724 x 320 = 231680.
			int rl = bi.Height * ((bi.Width * bi.BitCount + 31) / 32 * 4);
			bi.ImageSize = rl;
			bi.XPixelsPerMeter = RESOLUTION;
			bi.YPixelsPerMeter = RESOLUTION;
			IntPtr pixd = IntPtr.Zero;
			// Native copy of the header for CreateDIBSection; freed at the end of the method.
			IntPtr pbi = LocalAlloc(64, bi.HeaderSize);
			WriteStructure(bi, pbi, false);
			// Creates a bitmap of the header's size whose pixel memory the system allocates and
			// returns in pixd; those bytes are read directly after the blit.
			IntPtr hbmp = CreateDIBSection(hdc, pbi, 0, ref pixd, System.IntPtr.Zero, 0);
			// mr is the header read back from native memory after CreateDIBSection, and it is the
			// copy written into the file.
			BitmapInfoHeader mr = (BitmapInfoHeader)ReadStructure(pbi, typeof(BitmapInfoHeader));
			IntPtr objd = SelectObject(memdc, hbmp);
			// Copies the control's area, from its own origin, into the DIB selected into the
			// memory DC.
			BitBlt(memdc, 0, 0, bi.Width, bi.Height, hdc, 0, 0, SRCCOPY);
			byte[] pic = new byte[rl];
			CopyFromPointer(pixd, pic, 0, rl);
			BitmapFileHeader bmphdr = new BitmapFileHeader();
			// 54 is the 14-byte file header plus the 40-byte info header; for example, 230400
			// pixel bytes give a file size of 230454.
			bmphdr.Size = (uint)(rl + 54);
			// Bitmap file signature in the Type field.
			bmphdr.Type = 19778;
			bmphdr.OffBits = 14 + 40;
			int dataoffset = 14;
			byte[] hdrbytes = new byte[dataoffset];
			// Bytes 6 to 9 are the reserved fields and stay zero from array creation.
			CopyArray(BitConverter.GetBytes(bmphdr.Type), hdrbytes, 0);
			CopyArray(BitConverter.GetBytes(bmphdr.Size), hdrbytes, 2);
			CopyArray(BitConverter.GetBytes(bmphdr.OffBits), hdrbytes, 10);
			// Final layout: file header at 0, info header at 14, pixels at 54.
			byte[] picbytes = new byte[rl + bmphdr.OffBits];
			CopyArray(hdrbytes, picbytes, 0);
			hdrbytes = new byte[GetStructSize(bi)];
			IntPtr hdrptr = LocalAlloc(64, GetStructSize(bi));
			WriteStructure(mr, hdrptr, false);
			CopyFromPointer(hdrptr, hdrbytes, 0, GetStructSize(bi));
			LocalFree(hdrptr);
			CopyArray(hdrbytes, picbytes, dataoffset);
			CopyArray(pic, picbytes, (int) bmphdr.OffBits);
			// Selecting the previous object back detaches the DIB from the memory DC, and
			// SelectObject returns the DIB so it can be deleted; GDI does not delete an object
			// while it is still selected.
			DeleteObject(SelectObject(memdc, objd));
			DeleteDC(memdc);
			ReleaseDC(hwnd, hdc);
			LocalFree(pbi);
			return picbytes;
		}
		
		///<summary>Captures the screen image into a byte array. This is 
		///similar to <code>CapturePicture</code> except captures the entire
		///screen as well as the task bar</summary>
		///<returns>Returns byte array containing bitmap data</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static byte[] CaptureScreen()
		{
			// A null window handle gets the device context of the whole screen, so the primary
			// screen bounds below size the bitmap.
			IntPtr hdc = GetDC(IntPtr.Zero);
			IntPtr memdc = CreateCompatibleDC(hdc);
			BitmapInfoHeader bi = new BitmapInfoHeader();
			bi.HeaderSize = GetStructSize(bi);
			bi.BitCount = 24;
			bi.ColorsUsed = 0;
			bi.ColorsImportant = 0;
			bi.Compression = 0;
			bi.Height = GetScreenBounds(GetPrimaryScreen()).Height;
			bi.Width = GetScreenBounds(GetPrimaryScreen()).Width;
			bi.Planes = 1;
			// Same as the control capture: three bytes per pixel in rows padded to four bytes,
			// e.g. 240 x 320 gives 230400.
			int strlen = bi.Height * ((bi.Width * bi.BitCount + 31) / 32 * 4);
			bi.ImageSize = strlen;
			bi.XPixelsPerMeter = RESOLUTION;
			bi.YPixelsPerMeter = RESOLUTION;
			IntPtr pix = IntPtr.Zero;
			IntPtr pbi = LocalAlloc(64, bi.HeaderSize);
			WriteStructure(bi, pbi, false);
			// Same DIB setup as the control capture; the pixel pointer comes back through pix.
			IntPtr hbitmap = CreateDIBSection(hdc, pbi, 0, ref pix, System.IntPtr.Zero, 0);
			BitmapInfoHeader mr = (BitmapInfoHeader)ReadStructure(pbi, typeof(BitmapInfoHeader));
			IntPtr objdest = SelectObject(memdc, hbitmap);
			BitBlt(memdc, 0, 0, bi.Width, bi.Height, hdc, 0, 0, SRCCOPY);
			byte[] pic = new byte[strlen];
			CopyFromPointer(pix, pic, 0, strlen);
			BitmapFileHeader bmphdr = new BitmapFileHeader();
			// Header and buffer assembly match CapturePicture byte for byte; only the source DC
			// and the size differ.
			bmphdr.Size = (uint)(strlen + 54);
			bmphdr.Type = 19778;
			bmphdr.OffBits = 14 + 40;
			int dataoffset = 14;
			byte[] hdrbytes = new byte[dataoffset];
			CopyArray(BitConverter.GetBytes(bmphdr.Type), hdrbytes, 0);
			CopyArray(BitConverter.GetBytes(bmphdr.Size), hdrbytes, 2);
			CopyArray(BitConverter.GetBytes(bmphdr.OffBits), hdrbytes, 10);
			byte[] picbytes = new byte[strlen + bmphdr.OffBits];
			CopyArray(hdrbytes, picbytes, 0);
			hdrbytes = new byte[GetStructSize(bi)];
			IntPtr hdrptr = LocalAlloc(64, GetStructSize(bi));
			WriteStructure(mr, hdrptr, false);
			CopyFromPointer(hdrptr, hdrbytes, 0, GetStructSize(bi));
			LocalFree(hdrptr);
			CopyArray(hdrbytes, picbytes, dataoffset);
			CopyArray(pic, picbytes, (int) bmphdr.OffBits);
			DeleteObject(SelectObject(memdc, objdest));
			DeleteDC(memdc);
			// Released with the same null window handle used to get it.
			ReleaseDC(IntPtr.Zero, hdc);
			LocalFree(pbi);
			return picbytes;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ScreenCapture()
		{
			Initialize(this);
		}

		/// <summary>
		/// Writes count bytes of buffer starting at offset; stream must be a Stream and buffer a
		/// byte[].
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteToStream(object stream,object buffer,int offset,int count)
		{
			((System.IO.Stream)stream).Write((byte[]) buffer,offset,count);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void FlushStream(object stream)
		{
			((System.IO.Stream)stream).Flush();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CloseStream(object stream)
		{
			((System.IO.Stream)stream).Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCapture(object control,bool capture)
		{
			((System.Windows.Forms.Control)control).Capture = capture;
		}

		/// <summary>
		/// Returns the unmanaged size of the boxed struct, which for BitmapInfoHeader is 40.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetStructSize(object structure)
		{
			return System.Runtime.InteropServices.Marshal.SizeOf(structure);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetControlHeight(object control)
		{
			return ((System.Windows.Forms.Control)control).Height;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetControlWidth(object control)
		{
			return ((System.Windows.Forms.Control)control).Width;
		}

		/// <summary>
		/// deleteOld is false because the target block is freshly allocated; the header holds only
		/// numeric fields, so there is nothing to free.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteStructure(object structure,System.IntPtr ptr,bool deleteOld)
		{
			System.Runtime.InteropServices.Marshal.StructureToPtr(structure,ptr,deleteOld);
		}

		/// <summary>
		/// Returns a boxed copy of the native data as the given struct type; callers cast it back.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReadStructure(System.IntPtr ptr,System.Type structureType)
		{
			return System.Runtime.InteropServices.Marshal.PtrToStructure(ptr,structureType);
		}

		/// <summary>
		/// Copies length bytes from native memory into the byte array starting at startIndex; both
		/// ranges must exist.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CopyFromPointer(System.IntPtr source,object destination,int startIndex,int length)
		{
			System.Runtime.InteropServices.Marshal.Copy(source,(byte[]) destination,startIndex,length);
		}

		/// <summary>
		/// Array.CopyTo throws if destination has fewer than source.Length slots from index onward.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CopyArray(object source,object destination,int index)
		{
			((System.Array)source).CopyTo((System.Array)destination,index);
		}

		/// <summary>
		/// The bounds of this screen set the size of a full-screen capture.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPrimaryScreen()
		{
			return System.Windows.Forms.Screen.PrimaryScreen;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Drawing.Rectangle GetScreenBounds(object screen)
		{
			return ((System.Windows.Forms.Screen)screen).Bounds;
		}
	}
}
