using System.Runtime.InteropServices;

// One memory row, filled by Module1.InitializeMemRow at byte offsets up to 2075, and its
// buffer pointer in an 8-byte slot at 2080.
[StructLayout(LayoutKind.Sequential, Size = 2088)]
internal struct mem_cMemRow
{
	internal enum eType
	{
		ProgramMemory,
		EEPROM,
		Configuration
	}
}
