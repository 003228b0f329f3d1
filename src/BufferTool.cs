using System;

/// <summary>
/// Byte copy helper for the fixed-size records.
/// </summary>
public class BufferTool
{
	public static void CopyMemory(byte[] dst, int dstOffset, byte[] src, int srcOffset, int count)
	{
		Array.Copy(src, srcOffset, dst, dstOffset, count);
	}
}
