/*
 * Checks Module1 through raw pointers and byte offsets. A memory row is read back field by field,
 * a block of bytes is echoed through a serial loopback port named by the LOOPBACK_PORT environment
 * variable, and a string is copied into a native buffer.
 */
using System;
using System.IO.Ports;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class Module1Tests
{
	/// <summary>
	/// Reports how many bytes the C allocator set aside for the row's buffer, so this test needs
	/// libc.so.6 to load.
	/// </summary>
	[DllImport("libc.so.6")]
	static extern UIntPtr malloc_usable_size(IntPtr buffer);

	[Theory]
	[InlineData(0, 0, 32, 96, 64)]
	[InlineData(0, 2, 512, 1536, 1024)]
	[InlineData(1, 1, 16, 32, 32)]
	[InlineData(2, 3, 16, 3, 2)]
	public void InitializeMemRowSetsUpOneRow(int type, int family, int rowSize, int bufferBytes, int step)
	{
		mem_cMemRow row;
		byte* p = (byte*)Module1.InitializeMemRow(&row, (mem_cMemRow.eType)type, 0x100, 3, (eFamily)family);
		IntPtr buffer = *(IntPtr*)(p + 2080);
		Assert.True((ulong)malloc_usable_size(buffer) >= (ulong)bufferBytes);
		Marshal.FreeHGlobal(buffer);
		// In the first case, offset 4 must hold 0x100 + 3 * 64 = 448.
		Assert.Equal(new[] { 0x100 + 3 * step, 1, type, 3, family, rowSize },
			new[] { *(int*)(p + 4), p[8], *(int*)(p + 12), *(int*)(p + 2064), *(int*)(p + 2068), *(int*)(p + 2072) });
		// Every byte from 16 to 2063 must read 0xFF.
		for (int i = 16; i < 2064; i++)
			Assert.Equal(0xFF, p[i]);
	}

	[Fact]
	public void WriteCommBlockSendsWhatReceiveDataReadsBack()
	{
		sbyte[] sent = { 0x55, -0x7F, 0, 0x0A };
		sbyte[] received = new sbyte[4];
		// A five-second ReadTimeout makes the read fail rather than hang when nothing is echoed
		// back.
		using (var port = new SerialPort(Environment.GetEnvironmentVariable("LOOPBACK_PORT")) { ReadTimeout = 5000 })
		fixed (sbyte* output = sent, input = received)
		{
			port.Open();
			Assert.True(Module1.WriteCommBlock(port, output, sent.Length));
			Module1.ReceiveData(port, input, received.Length);
		}
		Assert.Equal(sent, received);
	}

	[Fact]
	public void StringToCharArrayEndsWithZero()
	{
		sbyte* buffer = stackalloc sbyte[4];
		// Seeding the last byte with 9 shows that stringToCharArray itself writes the closing
		// zero.
		buffer[3] = 9;
		Module1.stringToCharArray(buffer, "PIC");
		Assert.Equal(new sbyte[] { 0x50, 0x49, 0x43, 0 }, new[] { buffer[0], buffer[1], buffer[2], buffer[3] });
	}
}
