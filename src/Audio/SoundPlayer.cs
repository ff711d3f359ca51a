using System;
using System.Runtime.InteropServices;
using System.IO;

namespace Audio;
public partial class SoundPlayer
{
	partial void my(SoundPlayer player);
	private byte[] soundData;

	private string fileName;

	[DllImport("CoreDll.DLL", EntryPoint = "PlaySound", SetLastError = true)]
	private extern static int PlaySoundData(byte[] sound, IntPtr module, int flags);
	[DllImport("CoreDll.DLL", EntryPoint = "PlaySound", SetLastError = true)]
	private extern static int PlaySoundFile(string sound, IntPtr module, int flags);
	public SoundPlayer(string file)
	{
		my(this);
		fileName = file;
	}
	public SoundPlayer(Stream stream)
	{
		my(this);
		// The stream must report its Length.
		soundData = new byte[GetStreamLength(stream)];
		ReadStream(stream, soundData, 0, (int)GetStreamLength(stream));
	}
	public SoundPlayer(byte[] data)
	{
		my(this);
		soundData = data;
	}
	public void Play()
	{
		if (fileName == null)
		{
			// 5 is SND_ASYNC | SND_MEMORY, so this returns at once and plays soundData as an
			// in-memory image.
			PlaySoundData(soundData, IntPtr.Zero, 5);
			return;
		}
		// 131073 is SND_FILENAME | SND_ASYNC: play the named file without waiting.
		PlaySoundFile(fileName, IntPtr.Zero, 131073);
	}
	internal static long GetStreamLength(object stream) { return ((Stream)stream).Length; }
	internal static int ReadStream(object stream, object buffer, int offset, int count) { return ((Stream)stream).Read((byte[])buffer, offset, count); }
}
