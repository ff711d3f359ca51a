using System;
using System.Runtime.InteropServices;
using System.IO;

namespace Audio;
public partial class SoundPlayer
{
	partial void InitializePlayer(SoundPlayer player);
	private byte[] soundData;

	private string fileName;

	// The sound being played from memory stays pinned until the next one starts, since
	// asynchronous playback reads it after PlaySound returns.
	private static GCHandle playing;

	[DllImport("coredll.dll", EntryPoint = "PlaySound", SetLastError = true)]
	private extern static int PlaySoundData(IntPtr sound, IntPtr module, int flags);
	[DllImport("coredll.dll", EntryPoint = "PlaySound", SetLastError = true)]
	private extern static int PlaySoundFile(string sound, IntPtr module, int flags);
	public SoundPlayer(string file)
	{
		InitializePlayer(this);
		fileName = file;
	}
	public SoundPlayer(Stream stream)
	{
		InitializePlayer(this);
		// The stream must report its Length.
		soundData = new byte[GetStreamLength(stream)];
		int read = 0;
		int count;
		while (read < soundData.Length && (count = ReadStream(stream, soundData, read, soundData.Length - read)) > 0)
			read += count;
	}
	public SoundPlayer(byte[] data)
	{
		InitializePlayer(this);
		soundData = data;
	}
	public void Play()
	{
		if (fileName == null)
		{
			// 5 is SND_ASYNC | SND_MEMORY, so this returns at once and plays soundData as an
			// in-memory image. A new sound stops the one before, whose data is then unpinned.
			GCHandle previous = playing;
			playing = GCHandle.Alloc(soundData, GCHandleType.Pinned);
			PlaySoundData(playing.AddrOfPinnedObject(), IntPtr.Zero, 5);
			if (previous.IsAllocated)
				previous.Free();
			return;
		}
		// 131073 is SND_FILENAME | SND_ASYNC: play the named file without waiting.
		PlaySoundFile(fileName, IntPtr.Zero, 131073);
	}
	internal static long GetStreamLength(object stream) { return ((Stream)stream).Length; }
	internal static int ReadStream(object stream, object buffer, int offset, int count) { return ((Stream)stream).Read((byte[])buffer, offset, count); }
}
