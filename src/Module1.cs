/*
 * Helpers for a serial-port bootloader program and its entry point. InitializeMemRow fills a
 * caller-supplied raw row block at fixed byte offsets and attaches unmanaged memory to it.
 * stringToCharArray copies text into a zero-terminated byte buffer. ReceiveData and WriteCommBlock
 * move bytes over a SerialPort one at a time. Main starts the form.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;


	internal class Module1
	{
		[DllImport("MSVCR90.dll", EntryPoint = "memset", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void* memset(void* buffer, int value, uint count);

		/// <summary>
		/// Example with Type 0, nonzero Family, StartAddr 0 and RowNumber 2: size 512, address 0 +
		/// 2*512*2 = 2048, buffer 1536 bytes.
		/// </summary>
		internal unsafe static mem_cMemRow* InitializeMemRow(mem_cMemRow* e, mem_cMemRow.eType Type, uint StartAddr, int RowNumber, eFamily Family)
		{
			byte* row = (byte*)e;
			*((int*)(row + 2064)) = RowNumber;
			*((int*)(row + 2068)) = (int)Family;
			*((int*)(row + 12)) = (int)Type;
			*(sbyte*)(row + 8) = 1;
			// The per-row size at offset 2072 is 32 or 512 for type 0, depending on family, and 16
			// otherwise.
			if (*((int*)(row + 12)) == 0)
			{
				if (*((int*)(row + 2068)) == 0)
				{
					*((int*)(row + 2072)) = 32;
				}
				else
				{
					*((int*)(row + 2072)) = 512;
				}
			}
			else
			{
				*((int*)(row + 2072)) = 16;
			}
			int num = 0;
			if (*((int*)(row + 12)) == 0)
			{
				num = *((int*)(row + 2072)) * 3;
				*((int*)(row + 4)) = (int)StartAddr + RowNumber * *((int*)(row + 2072)) * 2;
			}
			if (*((int*)(row + 12)) == 1)
			{
				num = *((int*)(row + 2072)) * 2;
				*((int*)(row + 4)) = (int)StartAddr + RowNumber * *((int*)(row + 2072)) * 2;
			}
			if (*((int*)(row + 12)) == 2)
			{
				num = 3;
				*((int*)(row + 4)) = (int)StartAddr + RowNumber * 2;
			}
			// This unmanaged memory is not released here.
			sbyte* ptr = (sbyte*)Marshal.AllocHGlobal(num).ToPointer();
			*((sbyte**)(row + 2080)) = ptr;
			// memset stores its value as an unsigned char, so 65535 fills 2048 bytes with 0xFF.
			memset((void*)(row + 16), 65535, 2048u);
			return e;
		}

		/// <summary>
		/// Each char keeps only its low byte, and the buffer needs Length + 1 bytes for the
		/// terminator.
		/// </summary>
		internal unsafe static void stringToCharArray(sbyte* resultString, string inputString)
		{
			char[] array = inputString.ToCharArray();
			int num = 0;
			while (num < array.Length)
			{
				*resultString = (sbyte)array[num];
				num = num + 1;
				resultString = resultString + 1;
			}
			*resultString = 0;
		}

		internal unsafe static void ReceiveData(SerialPort pComDev, sbyte* pBuffer, int BytesToReceive)
		{
			for (int i = 0; i != BytesToReceive; i = i + 1)
			{
				// ReadByte blocks until a byte arrives.
				pBuffer[i] = (sbyte)pComDev.ReadByte();
			}
		}

		internal unsafe static bool WriteCommBlock(SerialPort pComDev, sbyte* pBuffer, int BytesToWrite)
		{
			byte[] array = new byte[32];
			// Waits 250 ms, then sends each byte with its own Write call.
			Thread.Sleep(250);
			int num = 0;
			while (num < BytesToWrite)
			{
				array[0] = (byte)pBuffer[num];
				pComDev.Write(array, 0, 1);
				num++;
			}
			return true;
		}

		[STAThread]
		internal static int Main(string[] args)
		{
			System.Windows.Forms.Application.EnableVisualStyles();
			System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
			// Run returns only after the form closes.
			System.Windows.Forms.Application.Run(new PICbootloader.Form1());
			return 0;
		}
	}
